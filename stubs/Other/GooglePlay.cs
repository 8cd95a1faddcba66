// Stand-in for Stan's Assets Google Play connection (not the real library): Connect/Disconnect change the state at once and raise the events.
using System;
using UnityEngine;

namespace SA.Common.Models
{
    public class Result
    {
        public bool IsSuccess { get; protected set; }
    }
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_CONNECTED, STATE_DISCONNECTED }

public enum GP_ConnectionResultCode { SUCCESS }

public class GooglePlayConnectionResult : SA.Common.Models.Result
{
    public GP_ConnectionResultCode code;
    public GooglePlayConnectionResult(GP_ConnectionResultCode code) { this.code = code; IsSuccess = code == GP_ConnectionResultCode.SUCCESS; }
}

public class GooglePlayConnection : MonoBehaviour
{
    public static event Action ActionPlayerConnected;
    public static event Action ActionPlayerDisconnected;
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
    public static GPConnectionState State { get; private set; }
    static GooglePlayConnection instance;
    static bool created;

    static GooglePlayConnection()
    {
        Host.Resetting += () =>
        {
            ActionPlayerConnected = null; ActionPlayerDisconnected = null; ActionConnectionResultReceived = null;
            State = GPConnectionState.STATE_UNCONFIGURED; instance = null; created = false;
        };
    }

    public static bool IsDestroyed { get { return created && instance == null; } }

    public static GooglePlayConnection Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("GooglePlayConnection").AddComponent<GooglePlayConnection>();
                DontDestroyOnLoad(instance.gameObject);
                created = true;
            }
            return instance;
        }
    }

    /// <summary>
    /// Connecting succeeds at once here and raises the result and connected events synchronously,
    /// unlike the real plugin, which signs in asynchronously and can fail.
    /// </summary>
    public void Connect()
    {
        if (State == GPConnectionState.STATE_CONNECTED) return;
        State = GPConnectionState.STATE_CONNECTED;
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult(GP_ConnectionResultCode.SUCCESS));
        ActionPlayerConnected?.Invoke();
    }

    public void Disconnect()
    {
        State = GPConnectionState.STATE_DISCONNECTED;
        ActionPlayerDisconnected?.Invoke();
    }
}

public static class SA_StatusBar
{
    static string statusText;
    public static string text { get { return statusText; } set { statusText = value; Console.Out.WriteLine("StatusBar: " + value); } }
}
