/*
 * Acts as a kill zone. A player touching this trigger is respawned, and a root object tagged as a
 * car, item or helicopter is destroyed. In a networked room only the owner's client acts, so each
 * object is handled once across clients; offline the local game acts directly. Destroyed objects
 * stay in collidersInside, so later stay events for them are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class Border : Photon.MonoBehaviour
{

    public List<GameObject> collidersInside = new List<GameObject>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerStay(Collider collider)
    {

        if (!collidersInside.Contains(collider.gameObject))
        {
            Debug.Log("COllider  " + collider.gameObject.tag + " " + collider.gameObject.name);
            // Players are taken out of the list again right after respawning, so a player who
            // re-enters is handled again.
            if (collider.gameObject.tag == "Player")
            {
                Debug.Log("COllider PLayer " + collider.gameObject.tag + " " + collider.gameObject.name);

                collidersInside.Add(collider.gameObject);
                if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
                {
                    if (collider.GetComponent<PlayerSetup>().photonView.isMine == true)
                    {
                        Manager.Instance.PlayerSetup.RespawnPlayer();
                        collidersInside.Remove(collider.gameObject);
                    }
                }
                else
                {
                    Manager.Instance.PlayerSetup.RespawnPlayer();
                }
                collidersInside.Remove(collider.gameObject);


            }
            else if (GetPerent(collider.transform).tag == "Car" || GetPerent(collider.transform).tag == "Item" || GetPerent(collider.transform).tag == "Helicopter")
            {
                GameObject go = GetPerent(collider.transform).gameObject;
                collidersInside.Add(go);
                if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
                {
                    if (go.GetComponent<ItemFunctions>().photonView.isMine == true)
                    {
                        PhotonNetwork.Destroy(go);
                    }
                }
                else
                {
                    Destroy(go);
                }
            }

        }
    }

    /// <summary>
    /// Walks up the parent links recursively and returns the topmost transform, or tr itself when
    /// it has no parent.
    /// </summary>
    Transform GetPerent(Transform tr)
    {
        if (tr.parent == null)
        {
            return tr;
        }
        else
        {
            return GetPerent(tr.parent);
        }
    }
}
