/*
 * When build mode is on and the player is ready to spawn, BuilldGun casts a ray up to 30 units
 * from the player camera. If the ray hits a buildable object tagged "Item", the code finds which
 * of that object's six local axes points closest to the hit point. It then asks for a copy of the
 * same item, offset along that axis by the item's size. ManagerSpawnObject sends that request down
 * a path chosen by single or multiplayer and by game mode. Start must run first, because every
 * step goes through the cached s_PlayerSetup, and the empty hitObject copies the hit pose so
 * ShowRay can draw its axes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BuildGun : Photon.MonoBehaviour {

    private PlayerSetup s_PlayerSetup;
    public GameObject hitObject;
    void Start() {
        s_PlayerSetup = Manager.Instance.PlayerSetup;
        // An empty object whose only job is to hold the last hit object's position and rotation
        // for ShowRay.
        hitObject = new GameObject();
    }

    public void BuilldGun() {
        
        if (!s_PlayerSetup.s_PlayerAdminConsole.b_build) {
            return;
        }
        if (s_PlayerSetup.b_ReadyToSpawn) {
            var ray = new Ray(s_PlayerSetup.m_Camera.transform.position, s_PlayerSetup.m_Camera.transform.forward);
            RaycastHit hit;

            const float RaycastDistance = 30;
            Debug.Log("LOX");
            if (Physics.Raycast(ray, out hit, RaycastDistance) && hit.transform.tag == "Item") {
                var item = hit.transform.gameObject.GetComponent<ItemFunctions>();

                if (!item.isBuild) { return; }
                {


                    Debug.Log("Да, ударился об:" + hit.collider.gameObject.name);
                    var hitItemName = item.m_NameObject;
                    // The reference point is the hit object's pivot raised along its up axis by
                    // item.deltaY; with a pivot at y 0 and deltaY 0.5, it sits at y 0.5.
                    var hitPosition = hit.transform.position + hit.transform.up * (item.deltaY);
                    var hitDir = hit.point - hitPosition;
                    hitDir.Normalize();


                    hitObject.transform.position = hit.transform.position;
                    hitObject.transform.rotation = hit.transform.rotation;
                    
                    List<Vector3> distDir = new List<Vector3>();
                    distDir.Add(hit.transform.forward);
                    distDir.Add(-hit.transform.forward);
                    distDir.Add(hit.transform.right);
                    distDir.Add(-hit.transform.right);
                    distDir.Add(hit.transform.up);
                    distDir.Add(-hit.transform.up);
                    // Stopping the coroutine by name before starting it keeps a single ShowRay
                    // loop running.
                    StopCoroutine("ShowRay");
                    StartCoroutine("ShowRay");

                    // Maps each axis to its angle with hitDir and keeps the smallest; a hit on the
                    // top face gives an angle near 0 for up, so dirMin becomes up.
                    var dirMin = distDir.ToDictionary(v => v, v => Vector3.Angle(v, hitDir)).Aggregate
                        ((l, r) => l.Value < r.Value ? l : r).Key;



                    // Tests dirMin's x, then y, then z. For dirMin (0,1,0), x is 0, which is not
                    // above 0.01, and y is 1, so sizeSpawn.y is used.
                    float deltaminus = Mathf.Abs(dirMin.x) > 0.01 ? item.sizeSpawn.x : Mathf.Abs(dirMin.y) > 0.01 ? item.sizeSpawn.y : item.sizeSpawn.z;
                    if (deltaminus == 0) { return; }
                    // The new item goes at the hit pivot plus dirMin times the size, with the same
                    // rotation; pivot (0,0,0), up and size 2 give (0,2,0).
                    ManagerSpawnObject(hitItemName, hit.transform.position + dirMin * (deltaminus), hit.transform.rotation);

                }
            }
        }
    }


    public void GetObject() {
    }


    /// <summary>
    /// Loops until stopped, drawing hitObject's six axes 10 units long about every 0.1 seconds;
    /// each ray stays visible for 15 seconds.
    /// </summary>
    IEnumerator ShowRay() {
        while (true) {
            yield return new WaitForSeconds(0.1f);
            Debug.DrawRay(hitObject.transform.position, (hitObject.transform.forward * 10), Color.red, 15);
            Debug.DrawRay(hitObject.transform.position, -(hitObject.transform.forward * 10), Color.red, 15);
            Debug.DrawRay(hitObject.transform.position, (hitObject.transform.right * 10), Color.blue, 15);
            Debug.DrawRay(hitObject.transform.position, -(hitObject.transform.right * 10), Color.blue, 15);
            Debug.DrawRay(hitObject.transform.position, (hitObject.transform.up * 10), Color.green, 15);
            Debug.DrawRay(hitObject.transform.position, -(hitObject.transform.up * 10), Color.green, 15);
            yield return null;

        }
    }

    public void ManagerSpawnObject(string nameObject, Vector3 spawnSpot, Quaternion rotate) {
        if (!Manager.Instance.single) {
            // In multiplayer, any game mode other than 1 or 4 spawns nothing.
            switch ((Manager.Instance.GameMode)) {
                case 1:
                    if (PhotonNetwork.isMasterClient) {
                        s_PlayerSetup.SpawnObjectMasterClient(nameObject, spawnSpot, rotate);
                        s_PlayerSetup.StartToNextSpawn();
                    }
                    else {
                        // A client that is not the master sends the same arguments to the master
                        // client by RPC.
                        s_PlayerSetup.photonView.RPC("MessageToSpawnObject", PhotonTargets.MasterClient, nameObject, spawnSpot, rotate);
                        s_PlayerSetup.StartToNextSpawn();
                    }
                    break;
                case 4:
                    s_PlayerSetup.SpawnObjectPrivate(nameObject, spawnSpot, rotate);
                    s_PlayerSetup.StartToNextSpawn(); break;
            }

        }
        else {
            // Single player uses the master-client spawn path but does not call StartToNextSpawn.
            s_PlayerSetup.SpawnObjectMasterClient(nameObject, spawnSpot, rotate);
        }
    }
}
