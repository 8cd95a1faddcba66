/*
 * Toggles a networked shield mesh. Only the client that owns the PhotonView runs the loop, which
 * sends an RPC so every client plays the shield sounds, then flips the mesh and isActive six
 * seconds later. isActive is streamed from the owner, and other clients apply it through
 * ChektSerialise. The loop restarts on Start, on joining a room and on a master client switch
 * whenever this client owns the view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SheldField : Photon.MonoBehaviour
{
    public bool isActive = false;

    public AudioSource[] audioSource;

    public GameObject MeshGameObject;

    void Start()
    {
        if (photonView.isMine)
        {
            // Stopping by name first keeps a single loop running when more than one of these entry
            // points fires.
            StopCoroutine("Shield");
            StartCoroutine("Shield");
        }

        ChektSerialise(); 
    }

    void OnJoinedRoom()
    {
        if (photonView.isMine)
        {
            StopCoroutine("Shield");
            StartCoroutine("Shield");
        }
        ChektSerialise(); 
    }

    IEnumerator Shield()
    {
        while (true)
        {
            yield return new WaitForSeconds(12f);
            // Each 18-second cycle plays the sound at 12 seconds and toggles the shield at 18, so
            // the sound gives every client a warning.
            photonView.RPC("Sound", PhotonTargets.All);
            yield return new WaitForSeconds(6f);
            MeshGameObject.SetActive(!MeshGameObject.activeSelf);
            isActive = !isActive;
        }
    }

    void PlaySound()
    {
        for (int i = 0; i < audioSource.Length; i++)
        {
            audioSource[i].Play();
        }
    }

    void OnMasterClientSwitched()
    {
        // The new master client starts its own loop when the shield passes to it.
        if (photonView.isMine)
        {
            StopCoroutine("Shield");
            StartCoroutine("Shield");
        }
    }

    [PunRPC]
    void Sound()
    {
        PlaySound();
    }

    public void ChektSerialise()
    {

        if (!isActive)
        {
            MeshGameObject.SetActive(false);
        }
        else
        {
            MeshGameObject.SetActive(true);
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            stream.SendNext(isActive);
        }
        else
        {
            // Remote copies only mirror the received flag onto the mesh, because their own loop
            // does not run.
            isActive = (bool)stream.ReceiveNext();
            ChektSerialise();
        }
    }
}
