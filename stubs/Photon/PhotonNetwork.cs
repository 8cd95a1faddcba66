// Stand-in for Photon PUN (not the real library): connection, lobby, rooms and network objects, all served in this process; callbacks come on later frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class PhotonNetwork
{
    enum State { Disconnected, Connecting, Connected }

    static State state;
    static bool offline;
    static Room current;
    internal static PhotonPlayer local;
    internal static CloudRegionCode region;
    internal static readonly List<Room> rooms = new List<Room>();
    internal static readonly List<PhotonServer.SentRpc> sentRpcs = new List<PhotonServer.SentRpc>();
    internal static readonly Dictionary<PhotonView, PhotonView.State> views = new Dictionary<PhotonView, PhotonView.State>();
    internal static readonly Dictionary<int, int> lastViewId = new Dictionary<int, int>();
    internal static (int creator, object[] data)? pending;
    static readonly List<Action> queue = new List<Action>();
    static PhotonHandler handler;

    public static bool autoJoinLobby;
    public static bool insideLobby { get; private set; }
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    static PhotonNetwork()
    {
        Host.Resetting += Clear;
        Clear();
    }

    static void Clear()
    {
        state = State.Disconnected;
        offline = insideLobby = false;
        autoJoinLobby = true;
        current = null;
        local = new PhotonPlayer(true, -1, "");
        region = CloudRegionCode.none;
        rooms.Clear(); sentRpcs.Clear(); views.Clear(); lastViewId.Clear(); queue.Clear();
        pending = null;
        handler = null;
    }

    public static bool offlineMode
    {
        get => offline;
        // Switching on while connected online drops any room without an OnLeftRoom callback and
        // then reports OnConnectedToMaster, whereas PUN logs an error and stays online.
        set
        {
            if (value == offline) return;
            if (current != null) LeaveNow();
            offline = value;
            insideLobby = false;
            state = value ? State.Connected : State.Disconnected;
            if (value) Later(() => SendToAll("OnConnectedToMaster"));
        }
    }

    public static bool connected => offline || state == State.Connected;
    public static PhotonPlayer player => local;
    public static string playerName { get => local.name; set => local.name = value; }
    public static Room room => current;
    public static PhotonPlayer masterClient => offline ? local : current?.master;
    public static bool isMasterClient => offline || current != null && current.master == local;
    public static PhotonPlayer[] playerList => current?.players.ToArray() ?? new[] { local };
    public static int countOfPlayers => rooms.Sum(r => r.playerCount) + (connected && current == null ? 1 : 0);

    public static bool ConnectToRegion(CloudRegionCode code, string gameVersion)
    {
        if (offline || state != State.Disconnected) { Debug.LogError("ConnectToRegion() failed: only possible while disconnected."); return false; }
        region = code;
        state = State.Connecting;
        Later(() =>
        {
            if (state != State.Connecting) return;
            state = State.Connected;
            if (autoJoinLobby) EnterLobby();
            else SendToAll("OnConnectedToMaster");
        });
        return true;
    }

    internal static bool JoinLobby()
    {
        if (offline || state != State.Connected || current != null) return false;
        Later(() => { if (state == State.Connected && current == null) EnterLobby(); });
        return true;
    }

    static void EnterLobby()
    {
        insideLobby = true;
        SendToAll("OnJoinedLobby");
        SendToAll("OnReceivedRoomListUpdate");
    }

    public static void Disconnect()
    {
        if (!offline && state == State.Disconnected) return;
        bool inRoom = current != null;
        if (inRoom) LeaveNow();
        offline = false;
        state = State.Disconnected;
        insideLobby = false;
        Later(() =>
        {
            if (inRoom) SendToAll("OnLeftRoom");
            SendToAll("OnDisconnectedFromPhoton");
        });
    }

    public static RoomInfo[] GetRoomList() => insideLobby ? rooms.ToArray() : new RoomInfo[0];

    static bool CanEnterRoom(string what)
    {
        if (connected && current == null) return true;
        Debug.LogError(what + " failed: the client must be connected and not in a room.");
        return false;
    }

    public static bool CreateRoom(string roomName, RoomOptions options, TypedLobby typedLobby)
    {
        if (!CanEnterRoom("CreateRoom")) return false;
        if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
        Later(() =>
        {
            if (!connected || current != null) return;
            if (!offline && rooms.Any(r => r.name == roomName))
            {
                SendToAll("OnPhotonCreateRoomFailed", (object)new object[] { (short)32766, "A game with the specified id already exist." });
                return;
            }
            var r = new Room(roomName, options?.maxPlayers ?? 0, options?.customRoomProperties);
            if (!offline) rooms.Add(r);
            Enter(r);
            SendToAll("OnCreatedRoom");
            SendToAll("OnJoinedRoom");
        });
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!CanEnterRoom("JoinRoom")) return false;
        Later(() =>
        {
            if (!connected || current != null) return;
            var r = offline ? new Room(roomName, 0, null) : rooms.FirstOrDefault(x => x.name == roomName);
            if (r == null || r.maxPlayers > 0 && r.playerCount >= r.maxPlayers)
            {
                SendToAll("OnPhotonJoinRoomFailed", (object)new object[] { r == null ? (short)32758 : (short)32765, r == null ? "Game does not exist" : "Game full" });
                return;
            }
            Enter(r);
            SendToAll("OnJoinedRoom");
        });
        return true;
    }

    static void Enter(Room r)
    {
        insideLobby = false;
        current = r;
        r.Join(local);
    }

    public static bool LeaveRoom()
    {
        if (current == null) return false;
        Later(() =>
        {
            if (current == null) return;
            LeaveNow();
            SendToAll("OnLeftRoom");
            if (offline) return;
            if (autoJoinLobby) EnterLobby();
            else SendToAll("OnConnectedToMaster");
        });
        return true;
    }

    static void LeaveNow()
    {
        Drop(current, local);
        foreach (var kv in views.ToArray())
            if (kv.Value.creator != 0 && kv.Key != null) Object.Destroy(kv.Key.gameObject);
        current = null;
        local.ID = -1;
    }

    internal static PhotonPlayer Drop(Room r, PhotonPlayer p)
    {
        r.players.Remove(p);
        if (r.players.Count == 0) rooms.Remove(r);
        if (r.master != p) return null;
        return r.master = r.players.OrderBy(x => x.ID).FirstOrDefault();
    }

    /// <summary>
    /// The group goes unused here, whereas in PUN it is the interest group the instantiation is
    /// sent to.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
    {
        if (current == null) { Debug.LogError("PhotonNetwork.Instantiate of " + prefabName + " failed: not in a room."); return null; }
        // Nothing is sent or recorded for other clients here, unlike PUN, which raises a cached
        // instantiation event for them.
        return Spawn(local, prefabName, position, rotation, data);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
    {
        if (current == null || !isMasterClient) { Debug.LogError("PhotonNetwork.InstantiateSceneObject of " + prefabName + " failed: only the master client in a room can."); return null; }
        return Spawn(null, prefabName, position, rotation, data);
    }

    internal static GameObject Spawn(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data)
    {
        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) { Debug.LogError("PhotonNetwork: no prefab \"" + prefabName + "\" in Resources."); return null; }
        var before = pending;
        pending = (owner?.ID ?? 0, data);
        GameObject go;
        try
        {
            go = Object.Instantiate(prefab, position, rotation);
            foreach (var v in go.GetComponentsInChildren<PhotonView>(true)) _ = v.viewID;
        }
        finally { pending = before; }
        var info = new PhotonMessageInfo(owner ?? masterClient, Time.time, go.GetComponent<PhotonView>());
        foreach (var mb in go.GetComponents<MonoBehaviour>()) Call(mb, "OnPhotonInstantiate", new object[] { info }, false);
        return go;
    }

    public static void Destroy(GameObject go)
    {
        if (go == null) return;
        var v = go.GetComponent<PhotonView>();
        if (current != null && !offline && v != null && !v.isMine && !isMasterClient)
        {
            Debug.LogError("PhotonNetwork.Destroy of " + go.name + " failed: neither its owner nor the master client.");
            return;
        }
        // Only the local copy is destroyed here, whereas PUN also tells the other clients and
        // removes the object's cached instantiation.
        Object.Destroy(go);
    }

    /// <summary>
    /// Only loads the scene, whereas PUN's LoadLevel also pauses the message queue and, with
    /// automaticallySyncScene, sets the level for the room so other clients follow.
    /// </summary>
    public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

    internal static void Later(Action a)
    {
        if (handler == null)
        {
            var go = new GameObject("PhotonMono");
            Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        queue.Add(a);
    }

    internal static void Drain()
    {
        var batch = queue.ToArray();
        queue.Clear();
        foreach (var a in batch) a();
    }

    internal static void SendToAll(string method, params object[] args)
    {
        foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>())
            if (mb != null) Call(mb, method, args, false);
    }

    // By name through the engine's message lookup. Callbacks may omit the arguments; RPCs must be
    // [PunRPC], match the argument types and may take a trailing PhotonMessageInfo.
    internal static bool Call(MonoBehaviour target, string method, object[] args, bool rpc, PhotonMessageInfo info = default)
    {
        if (!rpc) return Host.Message(target, method, args) || args.Length > 0 && Host.Message(target, method);
        var withInfo = args.Append(info).ToArray();
        var m = Host.FindMethod(target.GetType(), method, withInfo);
        if (m == null) m = Host.FindMethod(target.GetType(), method, withInfo = args);
        return m != null && Attribute.IsDefined(m, typeof(PunRPC), true) && Host.Message(target, method, withInfo);
    }
}

class PhotonHandler : MonoBehaviour
{
    void Update() => PhotonNetwork.Drain();
}

// Stand-in host API (not PUN): the in-process server's other clients, driven by the start and tests.
public static class PhotonServer
{
    public record SentRpc(PhotonView View, string Method, object Target, object[] Args);

    public static List<SentRpc> SentRpcs => PhotonNetwork.sentRpcs;
    public static List<Room> Rooms => PhotonNetwork.rooms;
    public static CloudRegionCode Region => PhotonNetwork.region;

    public static Room AddRoom(string name, int maxPlayers, ExitGames.Client.Photon.Hashtable props, int otherPlayers)
    {
        var r = new Room(name, maxPlayers, props);
        for (int i = 0; i < otherPlayers; i++) r.Join(new PhotonPlayer(false, 0, "Remote" + r.nextActor));
        Rooms.Add(r);
        if (PhotonNetwork.insideLobby) PhotonNetwork.Later(() => PhotonNetwork.SendToAll("OnReceivedRoomListUpdate"));
        return r;
    }

    public static PhotonPlayer AddPlayer(string nick)
    {
        var r = PhotonNetwork.room ?? throw new InvalidOperationException("AddPlayer needs the local player in a room.");
        var p = r.Join(new PhotonPlayer(false, 0, nick));
        PhotonNetwork.Later(() => PhotonNetwork.SendToAll("OnPhotonPlayerConnected", p));
        return p;
    }

    public static GameObject Instantiate(PhotonPlayer owner, string prefab, Vector3 position, Quaternion rotation, object[] data) =>
        PhotonNetwork.Spawn(owner, prefab, position, rotation, data);

    public static void RemovePlayer(PhotonPlayer p)
    {
        var r = PhotonNetwork.room;
        if (r == null || !r.players.Contains(p)) return;
        var newMaster = PhotonNetwork.Drop(r, p);
        foreach (var kv in PhotonNetwork.views.ToArray())
            if (kv.Key == null) continue;
            else if (kv.Value.creator == p.ID) Object.Destroy(kv.Key.gameObject);
            else if (kv.Value.owner == p.ID) kv.Value.owner = kv.Value.creator;
        PhotonNetwork.Later(() =>
        {
            PhotonNetwork.SendToAll("OnPhotonPlayerDisconnected", p);
            if (newMaster != null) PhotonNetwork.SendToAll("OnMasterClientSwitched", newMaster);
        });
    }

    public static void Sync(PhotonView from, PhotonView to)
    {
        var written = new PhotonStream(true, null);
        from.Serialize(written);
        to.Serialize(new PhotonStream(false, written.ToArray()));
    }

    public static void Rpc(PhotonPlayer sender, PhotonView view, string method, params object[] args) => view.Deliver(method, args, sender);
}
