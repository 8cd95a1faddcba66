// Stand-in for Photon PUN (not the real library): network views with ids, owners and RPCs delivered in this process, and the serialization stream.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView => GetComponent<PhotonView>();
    }
}

public class PhotonView : Photon.MonoBehaviour
{
    internal sealed class State { public int id, owner, creator; public object[] data; }

    // Kept outside the component, so a copied view registers anew. An instantiation in progress
    // (PhotonNetwork.pending) gives the owner and data; otherwise it is a scene view of the master.
    State S
    {
        get
        {
            if (PhotonNetwork.views.TryGetValue(this, out var s)) return s;
            var p = PhotonNetwork.pending;
            int creator = p?.creator ?? 0;
            PhotonNetwork.lastViewId.TryGetValue(creator, out int n);
            PhotonNetwork.lastViewId[creator] = ++n;
            return PhotonNetwork.views[this] = new State { id = creator * 1000 + n, owner = creator, creator = creator, data = p?.data };
        }
    }

    void Awake() { _ = S; }
    void OnDestroy() => PhotonNetwork.views.Remove(this);

    public int viewID { get => S.id; set => S.id = value; }
    public PhotonPlayer owner => PhotonNetwork.playerList.FirstOrDefault(p => p.ID == S.owner && S.owner != 0);
    public object[] instantiationData => S.data;
    public bool isMine => PhotonNetwork.offlineMode || PhotonNetwork.room == null
        || (S.owner == 0 ? PhotonNetwork.isMasterClient : S.owner == PhotonNetwork.player.ID);

    /// <summary>
    /// Takes ownership at once here, whereas PUN only sends a request that takes effect according
    /// to the view's ownershipTransfer option.
    /// </summary>
    public void RequestOwnership() { if (PhotonNetwork.room != null) S.owner = PhotonNetwork.player.ID; }
    public void TransferOwnership(PhotonPlayer newOwner) => S.owner = newOwner?.ID ?? 0;

    // Other clients are simulated by the start and tests: what is meant for them is only recorded.
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        PhotonNetwork.sentRpcs.Add(new PhotonServer.SentRpc(this, methodName, target, parameters));
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        if (target != PhotonTargets.MasterClient || PhotonNetwork.room == null || PhotonNetwork.isMasterClient)
            Deliver(methodName, parameters, PhotonNetwork.player);
    }


    internal void Deliver(string method, object[] args, PhotonPlayer sender)
    {
        var info = new PhotonMessageInfo(sender, Time.time, this);
        bool found = false;
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>()) found |= PhotonNetwork.Call(mb, method, args, true, info);
        if (!found) Debug.LogError($"PhotonView with ID {viewID} has no [PunRPC] method \"{method}\" for these arguments.");
    }

    internal void Serialize(PhotonStream stream)
    {
        var info = new PhotonMessageInfo(owner, Time.time, this);
        foreach (var mb in GetComponents<UnityEngine.MonoBehaviour>()) PhotonNetwork.Call(mb, "OnPhotonSerializeView", new object[] { stream, info }, false);
    }
}

public struct PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        photonView = view;
    }
}

public class PhotonStream
{
    readonly List<object> data;
    int next;

    public PhotonStream(bool write, object[] incomingData)
    {
        isWriting = write;
        data = new List<object>(incomingData ?? new object[0]);
    }

    public bool isWriting { get; }
    /// <summary>
    /// Writes even to a reading stream, and ReceiveNext reads from a writing one, whereas PUN logs
    /// an error for either and its ReceiveNext then gives null.
    /// </summary>
    public void SendNext(object obj) => data.Add(obj);
    public object ReceiveNext() => data[next++];
    public object[] ToArray() => data.ToArray();
}
