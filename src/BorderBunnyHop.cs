/*
 * A trigger volume that respawns a player who enters it. In a networked room it may also show an
 * interstitial ad, at most once every 150 seconds: the reklama flag gates the ad, and Reklama, run
 * by Invoke, sets the flag again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BorderBunnyHop : MonoBehaviour
{
    public List<GameObject> collidersInside = new List<GameObject>();

    void Start()
    {
    }

    void Update()
    {
    }

    private bool reklama = true;
    void OnTriggerStay(Collider collider)
    {
        // The list stops the same player from being handled twice while its entry is present; the
        // entry is removed before the method returns, so each later stay event is handled again.
        if (!collidersInside.Contains(collider.gameObject) && collider.gameObject.tag == "Player")
        {
            collidersInside.Add(collider.gameObject);


            if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
            {
                // Online, the respawn runs only on the client that owns the player who entered.
                if (collider.GetComponent<PlayerSetup>().photonView.isMine)
                {

                    if (reklama)
                    {
                        if (Manager.Instance.PlayerSetup.photonView.isMine || Manager.Instance.single)
                        {
                            AppodelReklama.showInterstetial10();
                            reklama = false;
                            // Cancelling first leaves a single pending Reklama call, so the
                            // 150-second wait starts again from this ad.
                            CancelInvoke();
                            Invoke("Reklama", 150);
                        }
                    }
                        


                    Manager.Instance.PlayerSetup.RespawnPlayer();
                    collidersInside.Remove(collider.gameObject);

                }
            }
            else
            {
                Manager.Instance.PlayerSetup.RespawnPlayer();
            }


                collidersInside.Remove (collider.gameObject);

        }
    }

    void Reklama()
    {
        reklama = true;
    }

}
