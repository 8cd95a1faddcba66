using SA.Common.Models;
using UnityEngine;

/// <summary>
/// On start, this connects to Play Games, or disconnects if the player is already connected.
/// </summary>
public class GooglePlayLogin : MonoBehaviour {
	// Use this for initialization
	void Start () {
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
        // Handlers are subscribed before the call so its result events are not missed.
        ConncetPress();
    }

    private void OnDestroy() {
        // Events are left untouched once the connection singleton has been destroyed.
        if (!GooglePlayConnection.IsDestroyed) {
            GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
            GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
            GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        }
    }

    private void OnPlayerConnected() {
        //Our processes after connect. From this point, we can interact with Google Services.
        SA_StatusBar.text = "Player Connected"; //Just for UI porpous
    }

    private void OnPlayerDisconnected() {
        //Our processes after disconnect
        SA_StatusBar.text = "Player Disconnected"; //Just for UI porpous
    }

    private void ActionConnectionResultReceived(GooglePlayConnectionResult result) {
        if (result.IsSuccess) {
            Debug.Log("Connected!");
        }
        else {
            Debug.Log("Cnnection failed with code: " + result.code.ToString());
        }
    }


    private void ConncetPress() {
        Debug.Log("GooglePlayManager State  -> " + GooglePlayConnection.State.ToString());
        //If player already connected, then we need to offer him to disconnect. 
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED) {
            SA_StatusBar.text = "Disconnecting from Play Service...";
            GooglePlayConnection.Instance.Disconnect();
        }
        else {
            //We are calling LogIn method. In result we will get ActionPlayerConnected or ActionConnectionResultReceived(false) event.
            SA_StatusBar.text = "Connecting to Play Service...";
            GooglePlayConnection.Instance.Connect();
        }
    }
    // Update is called once per frame
    void Update () {
	
	}
}
