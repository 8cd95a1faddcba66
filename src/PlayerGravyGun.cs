/*
 * Lets the local player grab physics objects with a centre-screen raycast, carry them on a hidden
 * gravity-free anchor, rotate them, charge and throw them, freeze them in place, or delete them by
 * aiming at them for three checks in a row. Start builds the anchor and finds the laser for the
 * owning client, and UpdateGravyGun must be called from outside each frame to read input and
 * advance the throw charge. FixedUpdate moves the anchor toward a point in front of the camera,
 * and the held object moves with it because it is parented to the anchor. GetObj, objectGet,
 * objectRig, objectItemFunction, Fired and GetButton are shared by the grab, drop, throw and
 * delete paths, and each of these paths resets them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;

public class PlayerGravyGun : Photon.MonoBehaviour
{
    private Camera m_Camera;
    /// <summary>
    /// True while an object is held, and also while a delete is running (DeleteObject sets it).
    /// GetObject and DeleteObject only start their work when it is false, so grabbing and deleting
    /// block each other.
    /// </summary>
    private bool GetObj;
    /// <summary>
    /// True while rotate mode is on. RotateObjectDown sets it and zeroes mouse-look sensitivity.
    /// LeftCtrl and the drop and throw paths clear it.
    /// </summary>
    private bool LeftCtrlb;
    private GameObject objectGet;
    private Rigidbody objectRig;
    private ItemFunctions objectItemFunction;
    private float LookAngle;
    /// <summary>
    /// Target distance from the camera along its forward axis. It is clamped to 1..100 wherever
    /// input changes it.
    /// </summary>
    private float distObject;
    public UnityEngine.UI.Image CanvasDelObj;
    private PlayerSetup PlayerSetup;
    public AudioSource AudioSource;
    public AudioClip[] GravyAudioClips;
    public Transform PointTransform;
    Rigidbody PointTransformRig;

    /// <summary>
    /// These values give ChargeSpeed = (30 - 15) / 0.75 = 20 per second, so a charge that starts at
    /// 15 reaches the 30 cap after 0.75 s of holding.
    /// </summary>
    private float MinLaunchForce = 15f;
    private float MaxLaunchForce = 30f;
    private float MaxChargeTime = 0.75f;
    float CurrentLaunchForce;
    float ChargeSpeed;
    /// <summary>
    /// False only while a charge is running. Setting it to true ends the charge, so each charge
    /// throws at most once.
    /// </summary>
    bool Fired;
    bool GetButton;

    private bool ScrolMinus;
    private bool ScrolPlus;
   [HideInInspector]
    public bool m_delObject;    
    public Transform gunEnd;   
    LineRenderer laserLine;
    /// <summary>
    /// Only the owner, or a single-player session, gets a camera, an anchor and a laser. On other
    /// clients these stay null, which is why Update, LeftCtrl and FixedUpdate return early for
    /// views they don't own.
    /// </summary>
    void Start ()
    {          
        PlayerSetup = GetComponent<PlayerSetup>();
        if (photonView.isMine || Manager.Instance.single)
        {
            m_Camera = PlayerSetup.s_RigidibodyFPSController.cam;
            // The anchor is a new GameObject that is not parented to the player. Its Rigidbody has
            // gravity off so FixedUpdate can move it by velocity alone.
            PointTransform = new GameObject().transform;
            PointTransform.name = "BuldingTranform";
            PointTransform.gameObject.AddComponent<Rigidbody>();
            PointTransformRig = PointTransform.gameObject.GetComponent<Rigidbody>();
            PointTransformRig.useGravity = false;
            ChargeSpeed = (MaxLaunchForce - MinLaunchForce) / MaxChargeTime;
            laserLine = gunEnd.GetComponent<LineRenderer>();
        }       
    }


    /// <summary>
    /// In a networked room this runs only for the owner. L locks and hides the cursor, and J frees
    /// it and shows it.
    /// </summary>
    void Update()
    {
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && photonView.isMine == false)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.L))
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
    }
   
    public void UpdateGravyGun()
    {
        // The charge advances first, so a release at full force happens before any other input is
        // read this frame.
        LauchForceUpdate();       

        // While Q is held, DeleteObject is called every frame, but it only starts a delete when
        // GetObj is false, so the extra calls during a delete do nothing. Releasing Q cancels the
        // delete.
        if (Input.GetKey(KeyCode.Q))
        {
            DeleteObject();
        }
        if (Input.GetKeyUp(KeyCode.Q))
        {
            StopDeleteObject();           
        }
        if (LeftCtrlb)
        {
            if (objectGet)
            {               
                RotateObject();              
            }            
        }
        if (objectGet != null && GetObj)
        {
            if (objectGet.tag == "Item")
            {
                // Outside rotate mode, mouse X turns a held Item around world Y. The slerp factor
                // 1000 / 100 is integer division and gives 10, so each frame covers 10 × deltaTime
                // of the gap (about 0.17 at 60 fps).
                if (!LeftCtrlb)
                {                  
                        float mouseX = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X");                        
                        LookAngle += mouseX * PlayerSetup.s_RigidibodyFPSController.mouseLook.XSensitivity;
                        PointTransform.rotation = Quaternion.Slerp(PointTransform.rotation, Quaternion.Euler(PointTransform.eulerAngles.x, LookAngle, PointTransform.eulerAngles.z), 1000 / 100 * Time.deltaTime);                   
                }
            }
        }
        if (objectGet != null && GetObj)
        {
            laserLine.SetPosition(0, gunEnd.position);
            laserLine.SetPosition(1, PointTransform.position);
            // The scroll wheel changes the distance by its raw delta, so one notch moves the
            // object about one unit.
            distObject += Input.mouseScrollDelta.y;
            distObject = Mathf.Clamp(distObject, 1, 100);
        }
        // F drops the object with isKinematick true, which skips the release to physics. The call
        // after it then makes the object kinematic, leaving it frozen where it was dropped.
        if (Input.GetKeyDown(KeyCode.F) && GetObj && objectGet != null)
        {
            DropObject(true);
            objectItemFunction.SetObjectKinematick(true);
        }

        // Flags set by the Scroll*Down/Up methods move the object at 10 units per second for as
        // long as they stay set.
        if (ScrolPlus && GetObj && objectGet != null)
        {
            distObject += 10 * Time.deltaTime;
            distObject = Mathf.Clamp(distObject, 1, 100);
        }
        if (ScrolMinus && GetObj && objectGet != null)
        {
            distObject -= 10 * Time.deltaTime;
            distObject = Mathf.Clamp(distObject, 1, 100);
        }     
       
        // Delete raycasts through FindObject and calls Explode on the hit object's IExplodable, if
        // it has one. It does not need the build-mode check.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            GameObject ThisObj = FindObject();
            if (ThisObj == null)
            {
                return;
            }

            var explode = ThisObj.GetComponent2<IExplodable>();
            if (explode != null)
            {
                explode.Explode();
            }
        }
    }
    /// <summary>
    /// Mouse Y turns the anchor about the camera's right axis and mouse X about its up axis. Each
    /// axis is converted into the anchor's local space because Transform.Rotate uses local space by
    /// default, which keeps the turning relative to the view. Angular velocity is zeroed first so
    /// that only this rotation turns the held body.
    /// </summary>
    void RotateObject()
    {   
        objectRig.angularVelocity = Vector3.zero;
        Vector3 VectorX = PointTransform.transform.InverseTransformDirection(m_Camera.transform.TransformDirection(Vector3.right)).normalized;
        PointTransform.transform.Rotate(VectorX, UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Mouse Y"));
        Vector3 VectorY = PointTransform.transform.InverseTransformDirection(m_Camera.transform.TransformDirection(Vector3.up)).normalized;
        PointTransform.transform.Rotate(VectorY, -UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxisRaw("Mouse X"));
    }

    /// <summary>
    /// Ends rotate mode and restores both look sensitivities from PlayerSetup.currentSensivity.
    /// Every drop calls it, so the view is never left with zero sensitivity.
    /// </summary>
    public void LeftCtrl()
    {
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && photonView.isMine == false)
        {
            return;
        }
        LeftCtrlb = false;
        if (objectGet)
        {            
                // The yaw is resynced so the mouse-X turning in UpdateGravyGun continues from the
                // new orientation instead of slerping back to the old one.
                LookAngle = PointTransform.transform.eulerAngles.y;              
        }        
        PlayerSetup.s_RigidibodyFPSController.mouseLook.XSensitivity = PlayerSetup.currentSensivity;
        PlayerSetup.s_RigidibodyFPSController.mouseLook.YSensitivity = PlayerSetup.currentSensivity;
    }

    void FixedUpdate()
    {
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && photonView.isMine == false)
        {
            return;
        }
        if (objectGet != null && GetObj)
        {
            // The target is the camera position plus forward × distObject. For an offset e, speed
            // is 2e + e², where CompareTo gives 1 when e > 0 and 0 when e is zero. An offset of
            // 0.5 gives 1.25 and an offset of 3 gives 15, so far objects catch up quickly and near
            // ones settle.
            Vector3 objectScreenPos = m_Camera.transform.position + m_Camera.transform.forward * distObject;
            Vector3 Locpos = (objectScreenPos - PointTransform.position);
            Vector3 Normlocpos = Locpos.normalized;
            float pos = Locpos.magnitude;
            pos = 2 * pos + Mathf.Pow(pos, 2) * pos.CompareTo(0);
            Locpos =  Normlocpos * pos;
            

            float dist = Vector3.Distance(m_Camera.transform.position, PointTransform.position);
            Vector3 Normpos = (PointTransform.position - m_Camera.transform.position).normalized;
            // This second term acts along the camera-to-anchor line and can be negative, and then
            // CompareTo gives -1. With dis = -2 the result is -4 - 4 = -8, which pulls the anchor
            // back toward the camera. With dis = 1 the result is 3, which pushes it outward.
            float dis = distObject - dist;           
            dis = 2 * dis + Mathf.Pow(dis, 2) * dis.CompareTo(0);
            Vector3 distanceCorrection =  Normpos * dis;
            Locpos += distanceCorrection ;            
            PointTransformRig.velocity = Locpos;
        }
    }

    /// <summary>
    /// Returns whatever the 50-unit centre ray hits, or null when it hits nothing. It also flashes
    /// the laser, setting only its start point.
    /// </summary>
    public GameObject FindObject()
    {
        GameObject delObject = null;
        Vector3 rayOrigin = m_Camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
        RaycastHit hitInfo;
        StartCoroutine(ShotEffect());
        laserLine.SetPosition(0, gunEnd.position);
        if (Physics.Raycast(rayOrigin, m_Camera.transform.forward, out hitInfo, 50f))
        {
            delObject = hitInfo.transform.gameObject;
        }    
        
        return delObject;
    }
   
    /// <summary>
    /// Used when another client owns the object. After ownership is requested, it waits 0.125 s
    /// before telling ItemFunctions that this player holds the object and making it kinematic.
    /// </summary>
    IEnumerator IEGetObject(ItemFunctions itemFunctions)
    {
        yield return new WaitForSeconds(0.125f);
        itemFunctions.GetObject(this.gameObject);
        itemFunctions.SetObjectKinematick(true);
    }
    /// <summary>
    /// Toggles between grab and drop, and only in build mode. The grab needs an empty hand and a
    /// living player. The drop branch also runs when GetObj is set by a delete in progress.
    /// </summary>
    public void GetObject()
    {
        if (PlayerSetup.s_PlayerAdminConsole.b_build == false)
        {
            return;
        }
        if (!GetObj && !PlayerSetup.s_PlayerHealth.isDead)
        {
            RaycastHit hitInfo;
            Vector3 rayOrigin = m_Camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f));
            StartCoroutine(ShotEffect());
            laserLine.SetPosition(0, gunEnd.position);
            
            if (Physics.Raycast(rayOrigin, m_Camera.transform.forward, out hitInfo, 50f))
            {
                laserLine.SetPosition(1, hitInfo.point);
                // Only Item, Car and Helicopter can be grabbed. GetObjectOrNo then rejects taken
                // items and occupied vehicles.
                if (hitInfo.transform.tag == "Item" || hitInfo.transform.tag == "Car" || hitInfo.transform.tag == "Helicopter")

                {
                    ItemFunctions itemFunctions = hitInfo.transform.gameObject.GetComponent<ItemFunctions>();
                    if (GetObjectOrNo(hitInfo.transform.gameObject, itemFunctions))
                    {
                        // The anchor is moved to the hit point before parenting, so the object
                        // keeps its offset and is carried from the spot that was hit.
                        PointTransform.position = hitInfo.point;
                        PointTransform.rotation = transform.rotation;
                           
                        objectGet = hitInfo.transform.gameObject;                        
                        GetObj = true;
                        // The starting distance equals the hit distance, so FixedUpdate's error
                        // starts near zero and the object does not jump.
                        distObject = Vector3.Distance(m_Camera.transform.position, hitInfo.point);
                        objectRig = hitInfo.transform.GetComponent<Rigidbody>();
                        objectRig.isKinematic = true;
                        objectRig.transform.parent = PointTransform.transform;
                        LookAngle = PointTransform.transform.eulerAngles.y;
                        objectItemFunction = itemFunctions;
                        
                        // Only Items have their rotation frozen. Vehicles can still spin while
                        // carried.
                        if (hitInfo.transform.tag == "Item")
                        {
                            objectRig.freezeRotation = true;
                        }

                        // For an object owned by another client, ownership is requested and the
                        // ItemFunctions calls are delayed. Any pending delay is stopped by name
                        // first, and the return skips the immediate calls below.
                        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && itemFunctions.photonView.isMine == false)
                        {
                            itemFunctions.photonView.RequestOwnership();
                            StopCoroutine("IEGetObject");
                            StartCoroutine("IEGetObject", itemFunctions);
                            return;
                        }                                              

                        itemFunctions.GetObject(this.gameObject);
                        itemFunctions.SetObjectKinematick(true);
                    }                 
                }
            }
            else
            {
                // On a miss, the laser ends 30 units straight ahead.
                laserLine.SetPosition(1, rayOrigin + m_Camera.transform.forward * 30f);
            }
           
        }
        else if (GetObj)
        {
            DropObject(false);
        }
    }
    /// <summary>
    /// Shows the laser for 0.1 s. If a grab happened in the meantime, the laser stays on until a
    /// drop or throw turns it off.
    /// </summary>
    IEnumerator ShotEffect()
    {
        laserLine.enabled = true;
        yield return new WaitForSeconds(0.1f);
        if (!GetObj)
        {
            laserLine.enabled = false;
        }
    }
    /// <summary>
    /// Returns true when the tag matches and that object's occupancy or taken flag is clear. Any
    /// other tag gives false. Bike and Tank read Transport instead of ItemFunctions, and only
    /// DeleteObject passes those tags.
    /// </summary>
    bool GetObjectOrNo(GameObject obj, ItemFunctions itemFunct)
    {
        bool i = false;
        if (obj.tag == "Item" && !itemFunct.m_Take)
        {
            i = true;
        }
        if (obj.tag == "Car" && !itemFunct.s_CarFunct.b_PlayerInCar)
        {
            i = true;
        }
        if (obj.tag == "Helicopter" && !itemFunct.s_HellicopterFunct.b_PlayerInCar)
        {
            i = true;
        }
        if ((obj.tag == "Bike" || obj.tag == "Tank") && !obj.GetComponent<Transport>().b_PlayerInCar)
        {
            i = true;
        }

        return i;
    }   

    public void DropObject(bool isKinematick)
    {
        // The second branch covers GetObj being set with no held object. That happens during a
        // delete, or when the held GameObject was destroyed, because Unity then compares it equal
        // to null.
        if (GetObj && objectGet != null)
        {
            GetObj = false;
            objectRig.freezeRotation = false;
            objectRig.constraints = RigidbodyConstraints.None;
            // False hands the object back to physics through ItemFunctions. True leaves that step
            // to a caller that will set the object kinematic afterwards.
            if (isKinematick == false)
            {         
                objectItemFunction.SetObjectKinematick(false);                              
            }  
            objectItemFunction.DropObject();         
            objectRig.transform.parent = null;
            objectRig.GetComponent<Rigidbody>().isKinematic = false;
            objectRig.GetComponent<Rigidbody>().useGravity = true;                                                
            objectGet = null;
            objectRig = null;
            LeftCtrlb = false;
            laserLine.enabled = false;
            PointTransform.rotation = Quaternion.identity;
            // If a charge is running, it is ended here so LauchForceUpdate stops adding force.
            if (Fired == false)
            {
                GetButton = false;
                CurrentLaunchForce = MinLaunchForce;
                Fired = true;
            }
            
        }
        else if (GetObj && objectGet == null)
        {
            if (objectRig != null)
            {
                objectRig.transform.parent = null;
                objectRig.GetComponent<Rigidbody>().isKinematic = false;
                objectRig.GetComponent<Rigidbody>().useGravity = true;
            }

            GetObj = false;
            objectGet = null;
            objectRig = null;
            LeftCtrlb = false;
            if (Fired == false)
            {
                GetButton = false;
                CurrentLaunchForce = MinLaunchForce;
                Fired = true;
            }
        }
        // This runs on both branches and when nothing was held, so sensitivity is always restored.
        LeftCtrl();    
    }
    /// <summary>
    /// Starts a charge at 15 only while something is held. GetButtonUpFire throws it.
    /// </summary>
    public void GetButtonDownFire()
    {
        if (GetObj)
        {            
            Fired = false;
            GetButton = true;
            CurrentLaunchForce = MinLaunchForce;
        }
    }
    public void GetButtonUpFire()
    {
        if (GetObj)
        {
            ForceObjcet();
        }
    }

    /// <summary>
    /// At 60 fps each frame adds 20/60 ≈ 0.33. The cap check comes before the increment, so the
    /// throw happens on the frame after the force passes 30, with the force set to exactly 30.
    /// </summary>
    private void LauchForceUpdate()
    {
        if(CurrentLaunchForce >= MaxLaunchForce && !Fired)
        {
            CurrentLaunchForce = MaxLaunchForce;
            ForceObjcet();
        }
        else if(GetButton && !Fired)
        {
            CurrentLaunchForce += ChargeSpeed * Time.deltaTime;
        }
    }
    /// <summary>
    /// The parent is cleared before velocity is set so the body moves freely instead of following
    /// the anchor. The throw speed is forward × force × 1.5, which is 22.5 at the minimum force of
    /// 15 and 45 at the maximum of 30. It runs only while Fired is false.
    /// </summary>
    public void ForceObjcet()
    {
        if (Fired == false)
        {
            GetButton = false;
            if (GetObj)
            {                          
                objectRig.transform.parent = null;
                objectRig.useGravity = true;
                Fired = true;
                GetObj = false;
                objectRig.isKinematic = false;                
                objectRig.freezeRotation = false;
                objectRig.velocity = m_Camera.transform.forward * CurrentLaunchForce * 1.5f;
                objectItemFunction.DropObject();                
                objectItemFunction.SetObjectKinematick(false);                                         
                objectGet = null;
                objectRig = null;
                LeftCtrlb = false;
                laserLine.enabled = false;
                CurrentLaunchForce = MinLaunchForce;             
                PlayerSetup.s_RigidibodyFPSController.mouseLook.XSensitivity = PlayerSetup.currentSensivity;
                PlayerSetup.s_RigidibodyFPSController.mouseLook.YSensitivity = PlayerSetup.currentSensivity;
                AudioSource.PlayOneShot(GravyAudioClips[0]);
            }
        }
    }
        
       
    /// <summary>
    /// Starts a hold-to-delete, only in build mode with an empty hand and a living player. It uses
    /// a 20-unit ray from the camera and accepts five tags, including Bike and Tank. Ownership is
    /// requested in a networked room, and GetObj is set so grabbing is blocked until the delete
    /// ends.
    /// </summary>
    public void DeleteObject()
    {
        if (PlayerSetup.s_PlayerAdminConsole.b_build == false)
        {
            return;
        }
        if (!GetObj && !PlayerSetup.s_PlayerHealth.isDead)
        {
            Ray DelRay = new Ray(m_Camera.transform.position, m_Camera.transform.forward);
            RaycastHit hitObject;
            if (Physics.Raycast(DelRay, out hitObject, 20f) || Physics.Raycast(DelRay, out hitObject, 20f))
            {
               
                if (hitObject.transform.tag == "Item" || hitObject.transform.tag == "Car" || hitObject.transform.tag == "Helicopter" || hitObject.transform.tag == "Bike" || hitObject.transform.tag == "Tank")
                {
                   
                    ItemFunctions itemFun = hitObject.transform.gameObject.GetComponent<ItemFunctions>();
                    if (GetObjectOrNo(hitObject.transform.gameObject, itemFun))
                    {
                        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && itemFun.photonView.isMine == false)
                        {
                            itemFun.photonView.RequestOwnership();
                        }
                        GameObject delObject = hitObject.transform.gameObject;
                        m_delObject = true;
                        GetObj = true;
                        StartCoroutine("DeleteIE", delObject);
                    }
                }
            }          
        }
    }
    /// <summary>
    /// Checks every 0.25 s whether the ray still hits the same object with an allowed tag while the
    /// player is alive. The third hit in a row (about 0.75 s) destroys the object, through Photon
    /// in an online room and locally otherwise. A miss, a different object, a wrong tag or the
    /// player's death clears the flags and ends the loop.
    /// </summary>
    IEnumerator DeleteIE(GameObject delObject)
    {
        int _threeTimes = 0;
        while (delObject != null && m_delObject)
        {
            yield return new WaitForSeconds(0.25f);
            if (m_delObject == false)
            {
                yield break;
            }
            Ray DelRay = new Ray(m_Camera.transform.position, m_Camera.transform.forward);
            RaycastHit hitDel;
            if (Physics.Raycast(DelRay, out hitDel, 20f) || Physics.Raycast(DelRay, out hitDel, 20f))
            {
                
                if (hitDel.transform.gameObject == delObject)
                {
                    if (hitDel.transform.tag == "Item" || hitDel.transform.tag == "Car" || hitDel.transform.tag == "Helicopter" || hitDel.transform.tag == "Bike" || hitDel.transform.tag == "Tank")
                    {
                        if (!PlayerSetup.s_PlayerHealth.isDead)
                        {
                            _threeTimes++;
                            if (_threeTimes == 3)
                            {
                                if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode)
                                {
                                    PhotonNetwork.Destroy(hitDel.transform.gameObject);
                                }
                                else
                                {
                                    Destroy(hitDel.transform.gameObject);
                                }
                                AudioSource.PlayOneShot(GravyAudioClips[2]);
                                delObject = null;
                                m_delObject = false;
                                GetObj = false;
                                objectItemFunction = null;
                            }

                        }
                        else
                        {
                            delObject = null;
                            m_delObject = false;
                            GetObj = false;
                            objectItemFunction = null;
                        }
                    }
                    else
                    {
                        delObject = null;
                        m_delObject = false;
                        GetObj = false;
                        objectItemFunction = null;
                    }
                }
                else
                {
                    delObject = null;
                    m_delObject = false;
                    GetObj = false;
                    objectItemFunction = null;
                }
            }
            else
            {
                GetObj = false;
                m_delObject = false;
                delObject = null;
                objectItemFunction = null;
            }
        }
    }
    /// <summary>
    /// Called when Q is released. It stops the coroutine by name and clears the flags, and nothing
    /// is destroyed unless three hits were already counted.
    /// </summary>
    public void StopDeleteObject()
    {
        if (m_delObject)
        {
            StopCoroutine("DeleteIE");
            m_delObject = false;
            GetObj = false;
        }
    }

    /// <summary>
    /// This method and the three after it are press and release pairs that set the flags
    /// UpdateGravyGun reads to move the held object in or out.
    /// </summary>
    public void ScrollObjectMinusUp()
    {
        ScrolMinus = false;
    }
    public void ScrollObectMinusDown()
    {
        ScrolMinus = true;       
    }
    public void ScrollObjectPlusUp()
    {
        ScrolPlus = false;
    }
    public void ScrollObectPlusDown()
    {
        ScrolPlus = true;
    }
    /// <summary>
    /// The first call while holding an object zeroes mouse-look sensitivity, so the mouse turns the
    /// object instead of the view. The next call goes through LeftCtrl and restores it.
    /// </summary>
    public void RotateObjectDown()
    {
        if (!LeftCtrlb)
        {
            if (GetObj && objectGet != null)
            {
                PlayerSetup.s_RigidibodyFPSController.mouseLook.XSensitivity = 0;
                PlayerSetup.s_RigidibodyFPSController.mouseLook.YSensitivity = 0;
                LeftCtrlb = true;
            }      
        }
        else
        {
            LeftCtrl();
        }
    }
    /// <summary>
    /// Does the same as pressing F but plays clip 1. The component is read before DropObject
    /// because DropObject clears objectGet.
    /// </summary>
    public void KinematickObject()
    {
        if (GetObj && objectGet != null)
        {
            ItemFunctions itemFunctions = objectGet.GetComponent<ItemFunctions>();
            DropObject(true);
            itemFunctions.SetObjectKinematick(true);
            AudioSource.PlayOneShot(GravyAudioClips[1]);
        }
    }
}
