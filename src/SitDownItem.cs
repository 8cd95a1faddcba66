/*
 * Tracks which player names occupy a fixed number of seats on an item and keeps that list in step
 * across Photon clients. m_playerSitDownNow holds one entry per seat, with an empty string marking
 * a free seat; the RPCs, the serialize callback and the disconnect handler edit it by index. Awake
 * builds one child point per seat and registers this component with the ItemFunctions on the same
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using JetBrains.Annotations;

public class SitDownItem : Photon.MonoBehaviour
{
    public int m_maxPlayersSitDown;
    public List<string> m_playerSitDownNow;
    ItemFunctions s_ItemFunctions;
    public GameObject[] sitDownPoints;
    public Vector3[] sitDownPointPosition;
    public Quaternion[] sitDownPoinRotation;
    public GameObject playerOwner;

    public int myPlace;
    public int AnimmationNumber = 0;

    protected virtual void Awake()
    {
        s_ItemFunctions = GetComponent<ItemFunctions>();
        s_ItemFunctions.s_SitDownItem = this;
        // sitDownPointPosition and sitDownPoinRotation need at least m_maxPlayersSitDown entries,
        // and m_playerSitDownNow must be non-null; one empty entry is appended per seat.
        sitDownPoints = new GameObject[m_maxPlayersSitDown];
        for (int i = 0; i < m_maxPlayersSitDown; i++)
        {
            m_playerSitDownNow.Add(string.Empty);
            sitDownPoints[i] = new GameObject();
            sitDownPoints[i].transform.SetParent(gameObject.transform);
            sitDownPoints[i].transform.localPosition = new Vector3(sitDownPointPosition[i].x, sitDownPointPosition[i].y,
                sitDownPointPosition[i].z);
            sitDownPoints[i].transform.localRotation = sitDownPoinRotation[i];
        }
    }

    [PunRPC]
    [UsedImplicitly]
    private void SitDownObjectRPC(string playerName)
    {
        SitDownObject(playerName);
    }


    [UsedImplicitly, PunRPC]
    private void ExitObjectRPC(string playerName)
    {
        ExitObject(playerName);
    }

    public void SitDownObject(string playerName)
    {
        // A name already seated is ignored; otherwise it takes the first free seat, so seats A,
        // empty, empty plus B become A, B, empty, and with no free seat nothing changes.
        if (m_playerSitDownNow.Contains(playerName) == false)
        {
            for (int i = 0; i < m_maxPlayersSitDown; i++)
            {
                if (m_playerSitDownNow[i] == string.Empty)
                {
                    m_playerSitDownNow[i] = playerName;
                    break;
                }
            }
        }
    }

    public void ExitObject(string playerName)
    {
        if (m_playerSitDownNow.Contains(playerName))
        {
            // Only the first seat holding the name is cleared.
            for (int i = 0; i < m_maxPlayersSitDown; i++)
            {
                if (m_playerSitDownNow[i] == playerName)
                {
                    m_playerSitDownNow[i] = string.Empty;
                    break;
                }
            }
        }
    }

    public void PlayerSitDown(GameObject player)
    {
        playerOwner = player;
    }

    [UsedImplicitly]
    public void OnDisable()
    {
        // On disable, a recorded owner is released through its PlayerSetup, which that object must
        // have.
        if (playerOwner != null)
        {
            playerOwner.GetComponent<PlayerSetup>().OutWithObject2();
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
            foreach (var id in m_playerSitDownNow)
            {
                stream.SendNext(id);
            }
        }
        else
        {
            // Reads exactly Count values into existing slots, so both ends need lists of the same
            // length in the same seat order.
            for (int i = 0; i < m_playerSitDownNow.Count; i++)
            {
                m_playerSitDownNow[i] = (string) stream.ReceiveNext();
            }
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (m_playerSitDownNow.Contains(otherPlayer.name))
        {
            for (int i = 0; i < m_maxPlayersSitDown; i++)
            {
                if (m_playerSitDownNow[i] == otherPlayer.name)
                {
                    m_playerSitDownNow[i] = string.Empty;
                    break;
                }
            }
        }
    }
}
