// Stand-in for Photon PUN (not the real library): players, rooms, options, enums and the property table of the in-process game server.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class Hashtable : Dictionary<object, object>
    {
        public new object this[object key]
        {
            get => TryGetValue(key, out var v) ? v : null;
            set => base[key] = value;
        }
    }
}

public enum CloudRegionCode { asia, au, cae, eu, jp, sa, us, none }

public enum PhotonTargets { All, Others, MasterClient, OthersBuffered }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public class PhotonPlayer
{
    public readonly bool isLocal;
    public int ID { get; internal set; }
    public string name;

    internal PhotonPlayer(bool local, int id, string name) { isLocal = local; ID = id; this.name = name; }
}

public class RoomInfo
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer master;
    internal int nextActor = 1;
    public string name { get; }
    public int maxPlayers { get; }
    public ExitGames.Client.Photon.Hashtable customProperties { get; } = new ExitGames.Client.Photon.Hashtable();
    public int playerCount => players.Count;

    internal RoomInfo(string name, int maxPlayers, ExitGames.Client.Photon.Hashtable props)
    {
        this.name = name;
        this.maxPlayers = maxPlayers;
        if (props != null) foreach (var kv in props) customProperties[kv.Key] = kv.Value;
    }

    internal PhotonPlayer Join(PhotonPlayer p)
    {
        p.ID = nextActor++;
        players.Add(p);
        master ??= p;
        return p;
    }
}

public class Room : RoomInfo
{
    internal Room(string name, int maxPlayers, ExitGames.Client.Photon.Hashtable props) : base(name, maxPlayers, props) { }

    public void SetCustomProperties(ExitGames.Client.Photon.Hashtable props)
    {
        foreach (var kv in props)
            if (kv.Value == null) customProperties.Remove(kv.Key);
            else customProperties[kv.Key] = kv.Value;
        PhotonNetwork.Later(() => PhotonNetwork.SendToAll("OnPhotonCustomRoomPropertiesChanged", props));
    }
}

public class RoomOptions
{
    public byte maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();
}

public class NetworkingPeer
{
    /// <summary>
    /// The lobby argument is ignored here, so every call joins the one lobby, whereas PUN's
    /// OpJoinLobby joins the typed lobby it is given.
    /// </summary>
    public bool OpJoinLobby(TypedLobby lobby) => PhotonNetwork.JoinLobby();
}
