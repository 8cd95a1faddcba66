/*
 * Sets up and drives a networked player avatar. In Awake, the local or single-player instance gets
 * first-person parts, while a remote copy gets the third-person skin chosen by the skin index in
 * its Photon instantiation data. Each frame, the local instance raycasts to enter or leave
 * vehicles and seatable items, switches and updates weapons, and packs animator parameters into an
 * eight-digit integer. OnPhotonSerializeView sends that integer along with the weapon index, body
 * pitch and seated flags, and receivers unpack it in GetAnimation. The class also spawns building
 * props and vehicles, with scene props going through the master client, and handles death, respawn
 * and ads.
 */
using Photon;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.FirstPerson;

public class PlayerSetup : Photon.MonoBehaviour
{
	public ParticleSystem FireEffect;
	/// <summary>
	/// Skin objects indexed by the skin number from instantiation data or PlayerPrefs; a remote
	/// copy activates only the one at that index.
	/// </summary>
	public GameObject[] m_PlayerSkins;
	[Header("Control Players FPS / THIRD")]
	public FirstPersonCharacter c_FPSControl;
	public ThirdPersonCharacter c_ThirdControl;
	public EscapeMenu c_EscapeMenu;
	[Header("Curent Camera ObjectSitDown")]
	public FreeLookCam m_ObjectCameraFreeLock;
	//Description SitDown Item
	SitDownItem s_SitDownItem;
	[Header("Current Camera Car Component")]
	public GameObject m_CarCamera;
    public FollowTargetCamera m_HeliCamera;

    /// <summary>
    /// Fetched from m_CarCamera only in the local branch of Awake; WhenSitDownInCar uses it for
    /// cars.
    /// </summary>
    RCC_Camera s_CameraRCC;
	[Header("Current Object SitDoun")]
	public GameObject m_objectSitDown;
	[Header("Player Components")]
	[HideInInspector]
	public Camera m_Camera;
	[HideInInspector]
	public Rigidbody m_Rigidbody;
	[HideInInspector]
	public CapsuleCollider m_Capsule;
	[HideInInspector]
	public PlayerShooter s_PlayerShooter;
	[Header("Player Weapons")]
	public GameObject AllWeapons;
	/// <summary>
	/// Index into Weapons, written by WeaponSet and sent to remote copies in OnPhotonSerializeView.
	/// </summary>
	public int m_CurrentWeapon = 0;
	public WeaponFunction[] Weapons;
	[HideInInspector]
	public int currentSkinsPlayer;
	[HideInInspector]
	public PlayerHealth s_PlayerHealth;
	[HideInInspector]
	public RigidbodyFirstPersonController s_RigidibodyFPSController;
	[HideInInspector]
	public PlayerGravyGun s_PlayerGravyGun;
	[HideInInspector]
	public PlayerOthers s_PlayerOthers;
	[HideInInspector]
	public PlayerAdminConsole s_PlayerAdminConsole;
	[HideInInspector]
	public bool b_WeaponZoom;
	public Joystick m_Joystcik;
	public TouchPad m_TouchPad;
	[HideInInspector]
	public Animator anim;
	public WeaponState s_WeaponState;
	/// <summary>
	/// Animator state packed as decimal digits by SetAnimation and unpacked by GetAnimation; see
	/// SetAnimation for the digit layout.
	/// </summary>
	public int MyAnimationsSerialiseInt;
	[Header("Player Settings In Car")]
	public bool m_InCar = false;
	public bool b_InObject;
	public bool b_ImDriver = false;
	/// <summary>
	/// Static, so it is shared by every player instance and the virtual axes are registered once
	/// per process rather than once per spawned player.
	/// </summary>
	public static bool m_AxisRegister = false;
    int VechilesMask, SitDownObjectMask;
	/// <summary>
	/// Camera pitch mapped to a small range by SetAnimation and sent so remote copies can set
	/// Body_Vertical_f.
	/// </summary>
	float bodyVertical;
	[HideInInspector]
	public bool admin = false;

	/// <summary>
	/// GetAnimation does nothing until ReadyUseAnimator sets this, 1.5 s after Awake.
	/// </summary>
	bool b_ReadyToUseAnimator = false;

	int m_currentSkinPlayer;
	public Slider HpPlayerSlider;
	public Text TextHpPlayer;

	void Awake ()
	{
		s_RigidibodyFPSController = GetComponent<RigidbodyFirstPersonController> ();
		s_PlayerHealth = GetComponent<PlayerHealth> ();
		s_PlayerGravyGun = GetComponent<PlayerGravyGun> ();
		m_Rigidbody = GetComponent<Rigidbody> ();
		m_Capsule = GetComponent<CapsuleCollider> ();
		s_PlayerOthers = GetComponent<PlayerOthers> ();
		s_PlayerAdminConsole = GetComponent<PlayerAdminConsole> ();
		// Owned or single-player instance: uses first-person visuals, locks the cursor and reads
		// the skin and admin flag.
		if (photonView.isMine || Manager.Instance.single) {
			s_PlayerShooter = c_FPSControl.m_PlayerShooter;
			m_Camera = s_RigidibodyFPSController.cam; 

			c_FPSControl.FirstPersonChar.SetActive (true);
			c_ThirdControl.ThirdPersonChar.SetActive (false);

			anim = c_FPSControl.anim_First;
			AllWeapons.transform.SetParent (c_FPSControl.HandFirst.transform);

			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;

			//Separation Car camera from prefab Car
			m_CarCamera.transform.SetParent (null);

            m_HeliCamera.transform.SetParent (null);
			m_ObjectCameraFreeLock.transform.SetParent (null);
			//Separation Camerafollows Car
			s_CameraRCC = m_CarCamera.GetComponent<RCC_Camera> ();

			// Touchpad axes are created only when its static axes are still null; the joystick
			// axes are created on the first pass regardless.
			if (!m_AxisRegister) 
			{
				if ((TouchPad.m_HorizontalVirtualAxis == null) || (TouchPad.m_VerticalVirtualAxis == null)) 
				{
					m_TouchPad.CreateVirtualAxes ();
				}
				m_Joystcik.CreateVirtualAxes ();
				m_AxisRegister = true;
			}

			if (!Manager.Instance.single) 
			{
				// Instantiation data is read as [int skin, bool admin]; the casts throw if the
				// spawner sent a different layout.
				object[] obj = photonView.instantiationData;
				m_currentSkinPlayer = (int)obj [0];
				admin = (bool)obj [1];
			} 
			else 
			{
				// Single-player falls back to PlayerPrefs; missing keys leave skin 0 and admin
				// false.
				if (PlayerPrefs.HasKey ("CurrentPlayer")) 
				{
					m_currentSkinPlayer = PlayerPrefs.GetInt ("CurrentPlayer");
				}
				if (PlayerPrefs.HasKey ("ADMIN")) 
				{
					if (PlayerPrefs.GetInt ("ADMIN") == 1) 
					{
						admin = true;
					}
				}
			}
			currentSkinsPlayer = m_currentSkinPlayer;
		}
		else if (!photonView.isMine)
		{
			// A remote copy is frozen so local physics never moves it.
			m_Rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			StartCoroutine ("SerialiseTest");
			object[] obj = photonView.instantiationData;
			int m_currentSkinPlayer = (int)obj [0];
			admin = (bool)obj [1];
			Debug.Log ("CurrentSkinsPlayer : " + m_currentSkinPlayer);
			m_PlayerSkins [m_currentSkinPlayer].SetActive (true);
			c_ThirdControl.ThirdPersonChar = m_PlayerSkins [m_currentSkinPlayer].gameObject;
			c_ThirdControl.anim_Third = m_PlayerSkins [m_currentSkinPlayer].GetComponent<Animator> ();
			c_ThirdControl.m_PlayerShooter = m_PlayerSkins [m_currentSkinPlayer].GetComponent<PlayerShooter> ();
			// Searches the skin hierarchy by name; getChildGameObject returns null if no child
			// matches, and the SetParent below would then throw.
			c_ThirdControl.HandThird = getChildGameObject (m_PlayerSkins [m_currentSkinPlayer].gameObject, "Hand_Right_jnt");
			//Set all weapons on Third Person Char
			AllWeapons.transform.SetParent (c_ThirdControl.HandThird.transform);
			AllWeapons.transform.localRotation = Quaternion.Euler (90, 0, 0);

			//Set Head_jnt ThirdChar
			GameObject Head_jnt = getChildGameObject (m_PlayerSkins [m_currentSkinPlayer].gameObject, "Head_jnt");
			// Reparents the name label's container under the head joint so the label follows the
			// skin's head.
			s_PlayerOthers.c_CanvasPlayer.TextPlayerName.transform.parent.SetParent (Head_jnt.transform);
            c_ThirdControl.ThirdPersonChar.SetActive (true);

            c_FPSControl.FirstPersonChar.SetActive (false);
			s_PlayerShooter = c_ThirdControl.m_PlayerShooter;
			anim = c_ThirdControl.anim_Third;
		}
		// Runs for both branches, zeroing the weapons' offset and scale relative to whichever hand
		// they were just parented to.
		AllWeapons.transform.localPosition = Vector3.zero;
		AllWeapons.transform.localScale = Vector3.one;
		VechilesMask = LayerMask.GetMask ("Vehicle");
		SitDownObjectMask = LayerMask.GetMask ("Item");

        StartCoroutine(ReadyUseAnimator());
    }

    /// <summary>
    /// Delays animator writes so the skin and animator chosen in Awake are in place; the first
    /// GetAnimation applies whatever packed state has arrived so far.
    /// </summary>
    IEnumerator ReadyUseAnimator()
    {
        yield return new WaitForSeconds(1.5f);
        b_ReadyToUseAnimator = true;
        GetAnimation();
    }

    /// <summary>
    /// Depth-first search over all descendants, inactive ones included, and the root itself;
    /// returns the first name match in GetComponentsInChildren order, or null.
    /// </summary>
    public GameObject getChildGameObject (GameObject fromGameObject, string withName) {
	Transform[] ts = fromGameObject.transform.GetComponentsInChildren<Transform> (true);
	foreach (Transform t in ts) {
	 if (t.gameObject.name == withName) return t.gameObject;
	 }
	 return null;
	}

	void Start () 
	{
		// Depends on s_PlayerShooter having been assigned in Awake.
		ChangeWeapon (m_CurrentWeapon);
	}

	void Update ()
	{
        // Only skips remote copies inside an online room; with no room or in offline mode, every
        // instance runs input and animation.
        if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && !photonView.isMine) {
			return;
		}
		PlayerUpdateFunct ();
		WeaponUpdates ();
		SetAnimation ();
	}

	void PlayerUpdateFunct ()
	{
		// E toggles: outside a vehicle it tries to sit, inside it exits after 0.2 s. Restarting
		// the coroutine by name means repeated presses reset the delay instead of stacking exits.
		if (Input.GetKeyDown (KeyCode.E)) 
		{
			if (!m_InCar) 
			{
				SitDownVechile();
			} 
			else 
			{
				StopCoroutine ("IEOutWithCar");
				StartCoroutine ("IEOutWithCar", 0.2f);
			}
		}

		// Zoom toggles only while the current weapon is a sniper and the tools menu is closed.
		if (CrossPlatformInputManager.GetButtonDown ("AIM") && Weapons [m_CurrentWeapon].WeaponStatus == WeaponFunction.WeaponState.Sniper && !s_PlayerOthers.c_CanvasPlayer.ToolsMenuCanvas.activeSelf) 
		{
			b_WeaponZoom = !b_WeaponZoom;
			c_FPSControl.changePricel.AWPZoom (b_WeaponZoom);
		}

		if (s_PlayerGravyGun.m_delObject) 
		{
			// Fills the delete indicator over 0.75 s; at 60 fps each frame adds about 0.022,
			// reaching 1 after about 45 frames. The indicator resets to 0 as soon as m_delObject
			// is false.
			s_PlayerGravyGun.CanvasDelObj.fillAmount += Time.deltaTime / 0.75f;
		} 
		else 
		{
			s_PlayerGravyGun.CanvasDelObj.fillAmount = 0f;
		}

		//Move player with object sitDown
		if (b_InObject && m_objectSitDown != null) {
			// Seat points can move with their item, so the player is re-pinned to the chosen point
			// each frame.
			transform.position = s_SitDownItem.sitDownPoints[s_SitDownItem.myPlace].transform.position;
			transform.rotation = s_SitDownItem.sitDownPoints[s_SitDownItem.myPlace].transform.rotation;
		}
	}

	/// <summary>
	/// UI equivalent of E. When seated, it exits from the car or the item, and from both if both
	/// flags are set.
	/// </summary>
	public void CarButtonSitDown ()
	{
		if (!m_InCar && !b_InObject) 
		{
			SitDownVechile();
		} 
		else 
		{
			if (m_InCar) {
				StopCoroutine ("IEOutWithCar");
				StartCoroutine ("IEOutWithCar", 0.2f);
			}

			if (b_InObject) {
				StopCoroutine ("IEOutWithObject");
				StartCoroutine ("IEOutWithObject", 0.2f);
			}
		}
	}

		
	/// <summary>
	/// The vehicle ray, 10 units on the Vehicle layer, wins and returns. Only if it misses does an
	/// 8-unit ray on the Item layer try seats and doors.
	/// </summary>
	public void SitDownVechile ()
	{
		if (s_PlayerHealth.isDead) {
			return;
		}
		Ray ray = new Ray (m_Camera.transform.position, m_Camera.transform.forward);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, 10f, VechilesMask)) 
		{
			if (!m_InCar && hit.transform != null) {
				StopCoroutine ("IESitDownCar");
				StartCoroutine ("IESitDownCar", hit.transform.gameObject);
				return;
			}
		}

		Ray ray2 = new Ray (m_Camera.transform.position, m_Camera.transform.forward);
		RaycastHit hit2;
		if (Physics.Raycast (ray2, out hit2, 8f, SitDownObjectMask)) 
		{
			if (!b_InObject && hit2.transform != null) {
				StopCoroutine ("IESitDownObject");
				StartCoroutine ("IESitDownObject", hit2.transform.gameObject);
			}
		}
	}

	IEnumerator IESitDownObject (GameObject hit)
	{
		// The 0.1 s delay lets the restarted coroutine collapse rapid inputs; the hit object may
		// be destroyed meanwhile, hence the check.
		yield return new WaitForSeconds (0.1f);
		if (hit.gameObject == null) {
			yield break;
		}
		ItemFunctions itemFunctions = hit.transform.gameObject.GetComponent<ItemFunctions> ();
		SitDownItem SitDownItem = itemFunctions.s_SitDownItem;

		// Items with a door component are toggled instead of sat on.
		if (itemFunctions.s_OpenDoor != null) {
			StopCoroutine ("OpenOrCloseDoor");
			StartCoroutine ("OpenOrCloseDoor", hit.gameObject);
			yield break;
		}
		if (SitDownItem == null) {
			yield break;
		}
		s_SitDownItem = SitDownItem;
		int placePlayer = 0;
		// Takes the first slot whose occupant name is empty; e.g. slots ["A","",""] gives myPlace
		// 1. If the last slot is also taken, it gives up without seating.
		for (int i = 0; i < SitDownItem.m_maxPlayersSitDown; i++) {
			Debug.Log ("for");
			if (SitDownItem.m_playerSitDownNow [i] == string.Empty) {
				Debug.Log ("FOR I" + i);
				placePlayer = i;
				s_SitDownItem.myPlace = i;
				break;
			} else if (SitDownItem.m_maxPlayersSitDown - 1 == i) {
				Debug.Log ("Return");
				yield break;
			} 
		}
		if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) {
			// Online, every client records this player's name in the item's slot list.
			SitDownItem.photonView.RPC ("SitDownObjectRPC", PhotonTargets.All, PhotonNetwork.playerName);
		}
		yield return new WaitForSeconds (0.1f);
		b_InObject = true;
		SitDownItem.PlayerSitDown (this.gameObject);
		m_PlayerSkins [m_currentSkinPlayer].SetActive (true);
		c_ThirdControl.anim_Third = m_PlayerSkins [m_currentSkinPlayer].GetComponent<Animator> ();
		// Disables collision and physics so the player can ride the item, then swaps to the
		// third-person skin and free-look camera.
		m_Capsule.enabled = false;
		m_Rigidbody.isKinematic = true;
		m_objectSitDown = hit.transform.gameObject;
		s_RigidibodyFPSController.cam.gameObject.SetActive (false);
		s_RigidibodyFPSController.enabled = false;
        c_FPSControl.FirstPersonChar.SetActive (false);
        c_ThirdControl.ThirdPersonChar.SetActive (true);

		m_ObjectCameraFreeLock.SetTarget (c_ThirdControl.ThirdPersonChar.transform);
		m_ObjectCameraFreeLock.gameObject.SetActive (true);

		anim = c_ThirdControl.anim_Third;

		// The item decides which sit-down pose the animator plays.
		anim.SetInteger ("Body_SitdDownType_int", SitDownItem.AnimmationNumber);

		s_PlayerGravyGun.DropObject (false);

		c_EscapeMenu.PlayerCanvas.SetActive (false);
		c_EscapeMenu.ObjectCanvasOther.SetActive (true);
	}

	IEnumerator IESitDownCar (GameObject hit)
	{
		yield return new WaitForSeconds (0.1f);
		if (hit.gameObject == null) 
		{
			yield break;
		}
        ItemFunctions itemFunctions = hit.transform.gameObject.GetComponent<ItemFunctions> ();
        Transport transport = hit.transform.gameObject.GetComponent<Transport> ();
		Debug.Log ("transport" + transport.gameObject.name);
		// Driver path: the item is not taken, the transport has no driver flag and slot 0 is
		// empty. Ownership is requested first so this client can drive the networked vehicle.
		if (!itemFunctions.m_Take && !transport.b_PlayerInCar && transport.playerInCar [0] == string.Empty) {
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) {
				PhotonView view = hit.transform.GetComponent<PhotonView> ();
				if (!view.isMine) {
					view.RequestOwnership ();
				}
				view.RPC ("SitDownVechile", PhotonTargets.All, PhotonNetwork.playerName);
				Debug.Log ("SitDownDriver");
			} 
			yield return new WaitForSeconds (0.1f);
			WhenSitDownInCar (hit.transform.gameObject, itemFunctions);
			transport.SitDownOrQuitInCar (true, true, this.gameObject);
			s_PlayerGravyGun.DropObject (false);
			b_ImDriver = true;
		} 
		else if (transport.PlayerInVechileCurrent() < transport.maxPlayersInCar)
		{
			Debug.Log ("SitDownDontDriver");
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) 
			{
				PhotonView view = hit.transform.GetComponent<PhotonView> ();
				view.RPC ("SitDownVechile", PhotonTargets.All, PhotonNetwork.playerName);
			}
			yield return new WaitForSeconds (0.1f);
			WhenSitDownInCar (hit.transform.gameObject, itemFunctions);
			transport.SitDownOrQuitInCar (true, false, this.gameObject);
			anim.SetInteger ("Body_SitdDownType_int", 1);
			s_PlayerGravyGun.DropObject (false);
		}
	}

	/// <summary>
	/// Shared entry steps for drivers and passengers. The object's tag picks the car (RCC camera)
	/// or helicopter (follow camera) controls, and the camera pivot comes from the item's vehicle
	/// component.
	/// </summary>
	void WhenSitDownInCar (GameObject hit, ItemFunctions itemfunct)
	{
		m_InCar = true;
		m_Rigidbody.isKinematic = true;
		s_RigidibodyFPSController.cam.gameObject.SetActive (false);
		c_EscapeMenu.PlayerCanvas.SetActive (false);
		m_objectSitDown = hit.transform.gameObject;
		m_Capsule.enabled = false;
		if (m_objectSitDown.tag == "Car") 
		{
			c_EscapeMenu.CanvasCarController.SetActive (true);
			s_CameraRCC.playerCar = m_objectSitDown.transform;
			s_CameraRCC.GetPlayerCar ();
            m_CarCamera.SetActive(true);
            s_CameraRCC.cam.transform.localPosition = itemfunct.s_CarFunct.CameraTransformPivot;
        }

        if (m_objectSitDown.tag == "Helicopter") {
			c_EscapeMenu.CanvasHelliController.SetActive (true);
			m_HeliCamera.Target = hit.transform;
			m_HeliCamera.gameObject.SetActive(true);
            m_HeliCamera.m_CameraHeli.transform.localPosition = itemfunct.s_HellicopterFunct.CameraTransformPivot;
		}
	}

	public IEnumerator IEOutWithCar (float time)
	{
		yield return new WaitForSeconds (time);
		OutWithCar2 ();
	}

	/// <summary>
	/// Exit reverses WhenSitDownInCar. It places the player 3.25 units to the vehicle's left and
	/// 1.5 up with yaw only; e.g. a car at the origin facing +z drops the player at (-3.25, 1.5,
	/// 0).
	/// </summary>
	public void OutWithCar2()
	{
		m_InCar = false;
		m_Rigidbody.isKinematic = false;
		s_RigidibodyFPSController.cam.gameObject.SetActive (true);
		if (m_objectSitDown.tag == "Car") {
			c_EscapeMenu.CanvasCarController.SetActive (false);
			m_CarCamera.SetActive (false);
		}
		if (m_objectSitDown.tag == "Helicopter") {
			c_EscapeMenu.CanvasHelliController.SetActive (false);
			m_HeliCamera.gameObject.SetActive (false);
		}
		c_EscapeMenu.PlayerCanvas.SetActive (true);
		m_Capsule.enabled = true;
		gameObject.transform.eulerAngles = Vector3.up * m_objectSitDown.transform.eulerAngles.y;
		gameObject.transform.position = m_objectSitDown.transform.position - m_objectSitDown.transform.right * 3.25f + Vector3.up * 1.5f;
		ItemFunctions itemfunct = m_objectSitDown.GetComponent<ItemFunctions> ();
		Transport transport = m_objectSitDown.GetComponent<Transport> ();
		// Both roles clear m_Take; only the driver path releases the driver seat in Transport.
		if (b_ImDriver) {
			transport.SitDownOrQuitInCar (false, true, null);
			itemfunct.m_Take = false;
			b_ImDriver = false;
		} else {
			itemfunct.m_Take = false;
			transport.SitDownOrQuitInCar (false, false, null);
		}
		if (!Manager.Instance.single) {
			m_objectSitDown.GetComponent<PhotonView> ().RPC ("ExitVechile", PhotonTargets.All, PhotonNetwork.playerName);
		}
		// Restores weapon visibility and animator weapon type hidden while seated.
		WeaponSet (m_CurrentWeapon);
		s_PlayerHealth.SetSlider ();
	}

	public IEnumerator IEOutWithObject (float time)
	{
		yield return new WaitForSeconds (time);
		OutWithObject2 ();
	}

	public void OutWithObject2()
	{
		Debug.Log ("PLAST");
		b_InObject = false;
		m_Rigidbody.isKinematic = false;
		s_RigidibodyFPSController.cam.gameObject.SetActive (true);
		s_RigidibodyFPSController.enabled = true;

		c_EscapeMenu.ObjectCanvasOther.SetActive (false);
		c_EscapeMenu.PlayerCanvas.SetActive (true);

		m_Capsule.enabled = true;
		ItemFunctions itemfunct = m_objectSitDown.GetComponent<ItemFunctions> ();
		Transport transport = m_objectSitDown.GetComponent<Transport> ();
		SitDownItem SitDownItem = m_objectSitDown.GetComponent<SitDownItem> ();

		// The exit RPC is skipped when s_SitDownItem is already null.
		if (!Manager.Instance.single && s_SitDownItem != null) {
			SitDownItem.photonView.RPC ("ExitObjectRPC", PhotonTargets.All, PhotonNetwork.playerName);
		}
		// Clears the occupant on the item, mirroring PlayerSitDown(this.gameObject) at entry.
		SitDownItem.PlayerSitDown (null);

		m_ObjectCameraFreeLock.gameObject.SetActive (false);
		m_PlayerSkins [m_currentSkinPlayer].SetActive (false);
		c_ThirdControl.ThirdPersonChar.SetActive (false);
		c_FPSControl.FirstPersonChar.SetActive (true);
		anim = c_FPSControl.anim_First;
		anim.SetInteger ("Body_SitdDownType_int", 0);
		// Uses the same left-side 3.25/1.5 offset as the vehicle exit.
		gameObject.transform.localEulerAngles = Vector3.up * m_objectSitDown.transform.eulerAngles.y;
		gameObject.transform.localPosition = m_objectSitDown.transform.position - m_objectSitDown.transform.right * 3.25f + Vector3.up * 1.5f;

		WeaponSet (m_CurrentWeapon);
		s_SitDownItem = null;
		s_PlayerHealth.SetSlider ();
	}

	/// <summary>
	/// Door state cycles 0→1, 1→2, 2→1, so after the first use it alternates between 1 and 2.
	/// Online, ownership is requested and the toggle waits 0.2 s after the request.
	/// </summary>
	IEnumerator OpenOrCloseDoor (GameObject hit)
	{
		yield return new WaitForSeconds (0.1f);
		ItemFunctions itemFunctions = hit.transform.gameObject.GetComponent<ItemFunctions> ();
		if (!itemFunctions.m_Take) {
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) 
			{
				if (!itemFunctions.photonView.isMine) {
					itemFunctions.photonView.RequestOwnership ();
				}
			} 
			yield return new WaitForSeconds (0.2f);
			if (itemFunctions.s_OpenDoor.OpenOrCloseDoor_int == 0) {
				itemFunctions.s_OpenDoor.OpenOrCloseDoor (1);
			} else if (itemFunctions.s_OpenDoor.OpenOrCloseDoor_int == 1) {
				itemFunctions.s_OpenDoor.OpenOrCloseDoor (2);
			} else if (itemFunctions.s_OpenDoor.OpenOrCloseDoor_int == 2) {
				itemFunctions.s_OpenDoor.OpenOrCloseDoor (1);
			}
		}
	}

	/// <summary>
	/// Exit driven from outside with the vehicle and its velocity. It places the player 2 units
	/// along world -x from the car and gives half the car's velocity, e.g. (20,0,0) becomes
	/// (10,0,0). Unlike OutWithCar2, it sends no RPC and does not touch Transport.
	/// </summary>
	public void OutWithCar(GameObject car, Vector3 carvelocity)
	{
		if (gameObject == null) 
		{
			return;
		}
		GameObject oldInmCar = m_objectSitDown;
		m_InCar = false;
		m_Rigidbody.isKinematic = false;
		s_RigidibodyFPSController.cam.gameObject.SetActive (true);
		if (m_objectSitDown.tag == "Car") {
			m_CarCamera.SetActive (false);
			c_EscapeMenu.CanvasCarController.SetActive (false);
		}
		if (m_objectSitDown.tag == "Helicopter") {
			c_EscapeMenu.CanvasHelliController.SetActive (false);
			m_HeliCamera.gameObject.SetActive (false);
		}
		c_EscapeMenu.PlayerCanvas.SetActive (true);
		m_Capsule.enabled = true;
		gameObject.transform.eulerAngles = Vector3.up * car.transform.eulerAngles.y;
		gameObject.transform.position = new Vector3(car.transform.position.x - 2f, car.transform.position.y, car.transform.position.z);
		m_Rigidbody.velocity = carvelocity / 2;
		b_ImDriver = false;
		WeaponSet (m_CurrentWeapon);
		s_PlayerHealth.SetSlider ();
	}

	/// <summary>
	/// Write and read order must match exactly: animation int, weapon index, body pitch, in-car
	/// flag, in-object flag. On receive, the animation and weapon are applied immediately, and
	/// pitch only while the third-person skin is visible.
	/// </summary>
	public void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting) {
			stream.SendNext (MyAnimationsSerialiseInt);
			stream.SendNext (m_CurrentWeapon);
			stream.SendNext (bodyVertical);
			stream.SendNext (m_InCar);
			stream.SendNext (b_InObject);
		} 
		else 
		{
			MyAnimationsSerialiseInt = (int)stream.ReceiveNext ();
			GetAnimation ();
			m_CurrentWeapon = (int)stream.ReceiveNext ();
			WeaponSet (m_CurrentWeapon);
			bodyVertical = (float)stream.ReceiveNext ();
			if (c_ThirdControl.ThirdPersonChar.activeSelf) {
				anim.SetFloat ("Body_Vertical_f", bodyVertical);
			}
			m_InCar = (bool)stream.ReceiveNext ();
			b_InObject = (bool)stream.ReceiveNext ();
		}
	}

	/// <summary>
	/// Remote copies only. Every 0.25 s it mirrors the received seated flags onto visibility,
	/// collider and weapons; in DM mode it exits at once and never does this.
	/// </summary>
	IEnumerator SerialiseTest ()
	{
		if (Manager.Instance.GameMode == Manager.GameModePVP.DM) {
			yield break;
		}

		while (true) {
			yield return new WaitForSeconds (0.25f);
			if (m_InCar) {
				c_ThirdControl.ThirdPersonChar.SetActive (false);
				m_Capsule.enabled = false;
			} 
			else if (!m_InCar) {
				m_Capsule.enabled = true;
				c_ThirdControl.ThirdPersonChar.SetActive (true);
			}

			if (b_InObject) {
				m_Capsule.isTrigger = true;
				AllWeapons.SetActive (false);
			} else {
				m_Capsule.isTrigger = false;
				AllWeapons.SetActive (true);
			}
		}
	}

	void WeaponUpdates ()
	{
		// Dead players neither fire nor switch weapons.
		if (s_PlayerHealth.isDead) {
			return;
		}
		switch (s_WeaponState) 
		{
		case WeaponState.GravyGun:
			// The gravity-gun update runs only while admin build mode is on.
			if (s_PlayerAdminConsole.b_build) 
			{
				s_PlayerGravyGun.UpdateGravyGun ();
			}
			break;
		case WeaponState.Automate:
		case WeaponState.Pistol:
		case WeaponState.Sniper:
		case WeaponState.Bazooka:
		case WeaponState.Melle:
		case WeaponState.BuildGun:
			s_PlayerShooter.UpdatePlayerShooter ();
			break;
		}


		// Keys 1–4 map to Weapons indices 0–3, so these need at least four entries.
		if (Input.GetKeyDown (KeyCode.Alpha1)) 
		{
			ChangeWeapon (0);
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			ChangeWeapon (1);
		}
		if (Input.GetKeyDown(KeyCode.Alpha3))
		{
			ChangeWeapon (2);
		}
		if (Input.GetKeyDown(KeyCode.Alpha4))
		{
			ChangeWeapon (3);
		}
	}

	public enum WeaponState
	{
		GravyGun,
		Automate,
		Pistol,
		Sniper,
		Bazooka,
		Melle,
		BuildGun
	}

	/// <summary>
	/// Notifies the outgoing weapon, then the incoming one with its index; this method does not
	/// assign m_CurrentWeapon itself. An active sniper zoom is turned off.
	/// </summary>
	public void ChangeWeapon (int Number)
	{
		Weapons [m_CurrentWeapon].SetActiveWeapon ();
		Weapons [Number].ChangeWeapon (this, Number);
		s_PlayerShooter.ReloadWhenChangeWeapon ();
		if (b_WeaponZoom) 
		{
			b_WeaponZoom = !b_WeaponZoom;
            c_FPSControl.changePricel.AWPZoom (b_WeaponZoom);
		}
		GetAnimation ();
	}

	/// <summary>
	/// Sets the index and shows only that weapon. HUD icons are toggled only for owned or offline
	/// instances. The owner sets the animator weapon type and first-person yaw; a remote copy with
	/// a visible skin sets head and body offsets.
	/// </summary>
	void WeaponSet (int weaponNum)
	{
		m_CurrentWeapon = weaponNum;
		Weapons [weaponNum].ChangeWeapon (this, weaponNum);
		for (int i = 0; i < Weapons.Length; i++) {
			Weapons [i].gameObject.SetActive (weaponNum == i);
			if ((PhotonNetwork.room != null && !PhotonNetwork.offlineMode && !photonView.isMine)) {
				continue;
			}

            Weapons[i].WeaponImageUi.enabled = weaponNum == i;
		}

		if (photonView.isMine || Manager.Instance.single) {
			anim.SetInteger ("WeaponType_int", Weapons [m_CurrentWeapon].NumberAnimation);
			c_FPSControl.FirstPersonChar.transform.localRotation = Quaternion.Euler (0, Weapons [m_CurrentWeapon].WeaponRotate, 0);
		}
		if (!photonView.isMine) {
			if (!c_ThirdControl.ThirdPersonChar.activeSelf) {
				return;
			}
			anim.SetFloat ("Head_Horizontal_f", Weapons [m_CurrentWeapon].Head_Horizontal);
			anim.SetFloat ("Body_Horizontal_f", Weapons [m_CurrentWeapon].Body_Horizontal);	
		}
		GetAnimation ();
	}

	/// <summary>
	/// Packs eight decimal digits: speed (1 idle, 2 at exactly 0.3, 3 at exactly 1, else 0), jump,
	/// death type, death, weapon type, shoot, reload and sit-down. E.g. idle, grounded, type 0,
	/// alive, weapon 3, not shooting, reloading, standing gives "11013120". It is skipped while in
	/// a vehicle and when there is no room in offline mode.
	/// </summary>
	void SetAnimation ()
	{
		if (b_ImDriver || m_InCar) {
			return;
		}
		if (PhotonNetwork.room == null && PhotonNetwork.offlineMode) {
			return;
		}
		string AnimInString = string.Empty;
		float f_Speed = anim.GetFloat ("Speed_f");
		// Exact float comparisons, so an intermediate speed such as 0.5 packs as 0.
		if (f_Speed == 0) {
			AnimInString += 1;
		} else if (f_Speed == 0.3f) {
			AnimInString += 2;
		} else if (f_Speed == 1f) {
			AnimInString += 3;
		} else {
			AnimInString += 0;
		}

		bool b_Jump = anim.GetBool ("Jump_b");
		if (b_Jump) {
			AnimInString += 2;
		} else if (!b_Jump) {
			AnimInString += 1;
		}

		int Int_DeathType = anim.GetInteger ("DeathType_int");
		if (Int_DeathType == 1) {
			AnimInString += 1;
		} else if (Int_DeathType == 2) {
			AnimInString += 2;
		} else {
			AnimInString += 0;
		}

		bool b_Death = anim.GetBool ("Death_b");
		if (b_Death) {
			AnimInString += 2;
		} else if (!b_Death) {
			AnimInString += 1;
		}

		int Int_WeaponType = anim.GetInteger ("WeaponType_int");
		AnimInString += Int_WeaponType;

		bool b_Shoot = anim.GetBool ("Shoot_b");
		AnimInString += b_Shoot ? 2 : 1;

		bool b_Reload = anim.GetBool ("Reload_b");
		AnimInString += b_Reload ? 2 : 1;

		int Int_SitDown = anim.GetInteger ("Body_SitdDownType_int");
		AnimInString += Int_SitDown;


		// A leading 0 digit is lost by int.Parse, which is why GetAnimation pads back to eight
		// digits.
		MyAnimationsSerialiseInt = int.Parse (AnimInString);

		// Euler pitch wraps, so looking up reads above 90. E.g. 330 gives (50-20)/5 = 6 and 310
		// gives 10, while looking down at 45 gives -(45/9) = -5.
		if (s_RigidibodyFPSController.cam.transform.eulerAngles.x > 90) {
			bodyVertical = (int)(50 - (s_RigidibodyFPSController.cam.transform.eulerAngles.x - 310)) / 5f;
		} else if (s_RigidibodyFPSController.cam.transform.eulerAngles.x <= 90) {
			bodyVertical = (int)s_RigidibodyFPSController.cam.transform.eulerAngles.x / 9f * -1;
		}
	}

	void GetAnimation ()
	{
		// Pads with D8 so a leading speed digit of 0 survives, e.g. 1013120 becomes "01013120".
		string AnimInString = MyAnimationsSerialiseInt.ToString("D8");
		// Does nothing when the third-person skin is hidden, so an owner in first person never has
		// its animator overwritten.
		if (this.anim == null || AnimInString == string.Empty || !c_ThirdControl.ThirdPersonChar.activeSelf || !b_ReadyToUseAnimator) {
			return;
		}
        Debug.Log("ANIM GET ANIM");
		// Digits outside the listed values leave that parameter unchanged; a speed digit of 0
		// leaves Speed_f as it was.
		if (AnimInString [0] == '1') {
			anim.SetFloat ("Speed_f", 0);
		} else if (AnimInString [0] == '2') {
			anim.SetFloat ("Speed_f", 0.3f);
		} else if (AnimInString [0] == '3') {
			anim.SetFloat ("Speed_f", 1);
		}

		if (AnimInString [1] == '1') {
			this.anim.SetBool ("Jump_b", false);
		} else if (AnimInString [1] == '2') {
			this.anim.SetBool ("Jump_b", true);
		}

		if (AnimInString [2] == '1') {
			this.anim.SetInteger ("DeathType_int", 1);
		} else if (AnimInString [2] == '2') {
			this.anim.SetInteger ("DeathType_int", 2);
		} else if (AnimInString [2] == '0') {
			this.anim.SetInteger ("DeathType_int", 0);
		}

		if (AnimInString [3] == '1') {
			this.anim.SetBool ("Death_b", false);
		} else if (AnimInString [3] == '2') {
			this.anim.SetBool ("Death_b", true);
		}


		if (AnimInString [4] == '0') {
			this.anim.SetInteger ("WeaponType_int", 0);
		} else if (AnimInString [4] == '1') {
			this.anim.SetInteger ("WeaponType_int", 1);
		} else if (AnimInString [4] == '2') {
			this.anim.SetInteger ("WeaponType_int", 2);
		} else if (AnimInString [4] == '3') {
			this.anim.SetInteger ("WeaponType_int", 3);
		} else if (AnimInString [4] == '4') {
			this.anim.SetInteger ("WeaponType_int", 4);
		} else if (AnimInString [4] == '5') {
			this.anim.SetInteger ("WeaponType_int", 5);
		} else if (AnimInString [4] == '6') {
			this.anim.SetInteger ("WeaponType_int", 6);
		} else if (AnimInString [4] == '7') {
			this.anim.SetInteger ("WeaponType_int", 7);
		} else if (AnimInString [4] == '8') {
			this.anim.SetInteger ("WeaponType_int", 8);
		} else if (AnimInString [4] == '9') {
			this.anim.SetInteger ("WeaponType_int", 9);
		}

		if (AnimInString [5] == '1') {
			this.anim.SetBool ("Shoot_b", false);
		} else if (AnimInString [5] == '2') {
			this.anim.SetBool ("Shoot_b", true);
		}

		if (AnimInString [6] == '1') {
			this.anim.SetBool ("Reload_b", false);
		} else if (AnimInString [6] == '2') {
			this.anim.SetBool ("Reload_b", true);
		}

		if (AnimInString [7] == '0') {
			this.anim.SetInteger ("Body_SitdDownType_int", 0);
		} else if (AnimInString [7] == '1') {
			this.anim.SetInteger ("Body_SitdDownType_int", 1);
		} else if (AnimInString [7] == '2') {
			this.anim.SetInteger ("Body_SitdDownType_int", 2);
		} else if (AnimInString [7] == '3') {
			this.anim.SetInteger ("Body_SitdDownType_int", 3);
		} else if (AnimInString [7] == '4') {
			this.anim.SetInteger ("Body_SitdDownType_int", 4);
		} else if (AnimInString [7] == '5') {
			this.anim.SetInteger ("Body_SitdDownType_int", 5);
		} else if (AnimInString [7] == '5') {
			this.anim.SetInteger ("Body_SitdDownType_int", 5);
		} else if (AnimInString [7] == '6') {
			this.anim.SetInteger ("Body_SitdDownType_int", 6);
		}
		MyAnimationsSerialiseInt = int.Parse (AnimInString);
	}
	[HideInInspector]
	public float currentSensivity = 1.5f;

	/// <summary>
	/// Spawning needs build mode and the cooldown flag. Online it also needs the player alive and
	/// the room's item score below the prop limit, which applies to vehicles too. The name prefix
	/// ("Props", "Car", "Heli") chooses prop or vehicle spawning.
	/// </summary>
	public void SpawnObject (string nameObject)
	{
		if (!s_PlayerAdminConsole.b_build) {
			return;
		}
		if (b_ReadyToSpawn) 
		{
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) {
				if (!s_PlayerHealth.isDead) {
					if (RoomPropertyFunction.GetItemScore () < RoomProperty.MaxPropsInt) {
						if ((nameObject [0] == 'P' && nameObject [1] == 'r' && nameObject [2] == 'o' && nameObject [3] == 'p' && nameObject [4] == 's')) {
							ManagerSpawnObject (nameObject);
						}
						if (nameObject [0] == 'C' && nameObject [1] == 'a' && nameObject [2] == 'r') {
							ManagerSpawnVechiles (nameObject);
						}
						if (nameObject [0] == 'H' && nameObject [1] == 'e' && nameObject [2] == 'l' && nameObject [3] == 'i') {
							ManagerSpawnVechiles (nameObject);
						}
					}
				}
			} else {
				if ((nameObject [0] == 'P' && nameObject [1] == 'r' && nameObject [2] == 'o' && nameObject [3] == 'p' && nameObject [4] == 's')) {
					ManagerSpawnObject (nameObject);
				}
				if (nameObject [0] == 'C' && nameObject [1] == 'a' && nameObject [2] == 'r') {
					ManagerSpawnVechiles (nameObject);
				}
				if (nameObject [0] == 'H' && nameObject [1] == 'e' && nameObject [2] == 'l' && nameObject [3] == 'i') {
					ManagerSpawnVechiles (nameObject);
				}
			}
		}
	}

	/// <summary>
	/// A vehicle can be spawned only if PlayerPrefs stores 1 under its prefab name; otherwise a
	/// message flashes.
	/// </summary>
	public void ManagerSpawnVechiles (string nameOjbect)
	{
		if (PlayerPrefs.HasKey (nameOjbect)) {
			if (PlayerPrefs.GetInt (nameOjbect) != 1) {
				StopCoroutine ("DontHaveCar");
				StartCoroutine ("DontHaveCar");
				return;
			}
		} else {
			StopCoroutine ("DontHaveCar");
			StartCoroutine ("DontHaveCar");
			return;
		}
		if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) {
			// Online, the vehicle fills the first empty slot in the manager's per-player list.
			// With no empty slot nothing spawns, and a missed raycast still ends the search.
			for (int i = 0; i < Manager.Instance.MyVechiles.Length; i++) {
				if (Manager.Instance.MyVechiles [i] == null) {
					if (!m_InCar) {
						Ray ray = new Ray (m_Camera.transform.position, m_Camera.transform.forward);
						RaycastHit hit;
						if (Physics.Raycast (ray, out hit, 40f)) {
							// Spawns 3 units above the point hit within 40 units, facing the
							// player's rotation.
							Manager.Instance.MyVechiles [i] = PhotonNetwork.Instantiate (nameOjbect, hit.point + Vector3.up * 3, this.transform.rotation, 0);
						}
					}
					break;
				}
			}
		} else {
			if (!m_InCar) {
				Ray ray = new Ray (m_Camera.transform.position, m_Camera.transform.forward);
				RaycastHit hit;
				if (Physics.Raycast (ray, out hit, 40f)) {
					Instantiate (Resources.Load<GameObject> (nameOjbect), hit.point + Vector3.up * 3, this.transform.rotation);
				}
			}
		}
	}

	/// <summary>
	/// Restarted by name, so repeated attempts keep the message visible for 1.5 s from the latest
	/// one.
	/// </summary>
	IEnumerator DontHaveCar ()
	{
		s_PlayerOthers.c_CanvasPlayer.YouDontHaveCar.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		s_PlayerOthers.c_CanvasPlayer.YouDontHaveCar.SetActive (false);
	}

	/// <summary>
	/// Spawn cooldown flag; ManagerSpawnObject and StartToNextSpawn clear it and ReadyToSpawnObject
	/// restores it after 0.6 s.
	/// </summary>
	public bool b_ReadyToSpawn = true;
	/// <summary>
	/// Ad cooldown flag: cleared when an ad is shown and reset 25 s later by RefreshReklama.
	/// </summary>
	bool b_ReklamaReload = true;

	IEnumerator ReadyToSpawnObject ()
	{
		yield return new WaitForSeconds (0.6f);
		b_ReadyToSpawn = true;
	}

	public void StartToNextSpawn ()
	{
		b_ReadyToSpawn = false;
		StartCoroutine (ReadyToSpawnObject ());
	}

	/// <summary>
	/// Online, the master client spawns directly and other clients ask the master by RPC; both
	/// start the 0.6 s cooldown. Offline spawning sets no cooldown here.
	/// </summary>
	public void ManagerSpawnObject (string nameObject)
	{
		if (!m_InCar) {
			Ray ray = new Ray (m_Camera.transform.position, m_Camera.transform.forward);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit, 40f)) 
			{
				Debug.Log ("hit collider name " + hit.collider.name);
				if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) {
					if (PhotonNetwork.isMasterClient) {
						SpawnObject (nameObject, hit.point + Vector3.up*0);
						b_ReadyToSpawn = false;
						StartCoroutine (ReadyToSpawnObject ());
					} else {
						photonView.RPC ("MessageToSpawnObject", PhotonTargets.MasterClient, nameObject, hit.point + Vector3.up*0);
						b_ReadyToSpawn = false;
						StartCoroutine (ReadyToSpawnObject ());
					}
				} else {
					SpawnObject (nameObject, hit.point + Vector3.up*0);
				}
			}
		}
	}

	/// <summary>
	/// Uses this player's rotation as seen on the receiving client.
	/// </summary>
	[PunRPC]
	void MessageToSpawnObject (string nameObject, Vector3 objectPos)
	{
		MessageToSpawnObject (nameObject, objectPos, this.transform.rotation);
	}

	[PunRPC]
	void MessageToSpawnObject (string nameObject, Vector3 objectPos, Quaternion objectRot)
	{
		// Checks on the receiving side: only names starting with "Props" (ordinal) are accepted,
		// and only while the room's item score is below the limit.
		if (string.IsNullOrEmpty (nameObject) || !nameObject.StartsWith ("Props", System.StringComparison.Ordinal)) {
			return;
		}
		if (RoomPropertyFunction.GetItemScore () >= RoomProperty.MaxPropsInt) {
			return;
		}
		SpawnObjectMasterClient (nameObject, objectPos, objectRot);
	}

	void SpawnObject (string nameObject, Vector3 objectPos)
	{
		SpawnObjectMasterClient (nameObject, objectPos, this.transform.rotation);
	}

	/// <summary>
	/// Online, it creates a scene-owned object and increments the room's item counter. Offline, the
	/// name must match a prefab under a Resources folder.
	/// </summary>
	public void SpawnObjectMasterClient (string nameObject, Vector3 objectPos, Quaternion objectRot)
	{
		if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode) {
			PhotonNetwork.InstantiateSceneObject (nameObject, objectPos, objectRot, 0, null);
			RoomPropertyFunction.AddItemScore ();
		} else {
			Instantiate (Resources.Load<GameObject> (nameObject), objectPos, objectRot);
		}
	}

	/// <summary>
	/// Creates a player-owned networked object and does not touch the room item counter.
	/// </summary>
	public void SpawnObjectPrivate (string nameObject, Vector3 objectPos, Quaternion objectRot)
	{
		PhotonNetwork.Instantiate (nameObject, objectPos, objectRot, 0);
	}

	/// <summary>
	/// Restores UI, animator death flags, control and full health. It then moves to a random spawn
	/// point, refills every weapon's ammo and reapplies the current weapon.
	/// </summary>
	public void RespawnPlayer ()
	{
		Cursor.lockState = CursorLockMode.Locked;
		Cursor.visible = false;
		c_EscapeMenu.CanvasRestart.SetActive (false);
		c_EscapeMenu.PlayerCanvas.SetActive (true);
		s_PlayerOthers.c_CanvasPlayer.PalyerButtonPanels.SetActive (true);
		s_PlayerOthers.c_CanvasPlayer.PlayerWeaponPanelsCanvas.SetActive (true);
		anim.SetBool ("Death_b", false);
		anim.SetInteger ("DeathType_int", 0);
		m_Rigidbody.isKinematic = false;
		ActivateControl ();

		s_PlayerHealth.currentHP = s_PlayerHealth.maxHP;
		s_PlayerHealth.isDead = false;
		s_PlayerHealth.SetSlider ();

		gameObject.transform.position = Manager.Instance.GetRandomPlayerPosition ();
		for (int i = 0; i < Weapons.Length; i++) {
			Weapons [i].RefreshBolets ();
		}

		m_Rigidbody.drag = 0;
		m_Capsule.enabled = true;
		s_RigidibodyFPSController.m_Jump = false;
		anim.SetBool ("Jump_b", false);
		WeaponSet (m_CurrentWeapon);
	}

	public void ActivateControl ()
	{
		s_RigidibodyFPSController.enabled = true;
		// Swaps back from the death camera to the player camera.
		s_PlayerHealth.CameraDead.enabled = false;
		m_Camera.enabled = true;
	}

	/// <summary>
	/// Clears shooting and reloading, drops any held object and hides the HUD, then RefreshPlayer
	/// shows the restart screen.
	/// </summary>
	public void Dead ()
	{
		anim.SetBool ("Shoot_b", false);
		anim.SetBool ("Reload_b", false);
		s_PlayerGravyGun.DropObject (false);
		c_EscapeMenu.PlayerCanvas.SetActive (false);
		s_PlayerOthers.c_CanvasPlayer.ToolsMenuCanvas.SetActive (false);
		StartCoroutine (RefreshPlayer ());
	}

	/// <summary>
	/// Leaves an item before a vehicle, since either seat state can be active when the player dies.
	/// </summary>
	public void DeadOut ()
	{
		if (b_InObject) {
			OutWithObject2 ();
			c_EscapeMenu.ObjectCanvasOther.SetActive (false);
		}
		if (m_InCar) {
			OutWithCar2 ();
			c_EscapeMenu.CanvasCarController.SetActive (false);
		}
	}

	/// <summary>
	/// After 3 s it shows the restart screen and frees the cursor. If the ad cooldown allows,
	/// Random.Range(1,100) yields 1–99, so values 1–9 (9 of 99) try a skippable video and the rest
	/// try an interstitial. The chosen ad is shown only if loaded, which also starts the 25 s
	/// cooldown.
	/// </summary>
	public IEnumerator RefreshPlayer ()
	{
		yield return new WaitForSeconds (3f);
		c_EscapeMenu.CanvasRestart.SetActive (true);
		Cursor.lockState = CursorLockMode.Confined;
		Cursor.visible = true;
		yield return new WaitForSeconds (0.2f);
		if (b_ReklamaReload) 
		{
			Debug.Log ("REKLAMA");
			int shans = UnityEngine.Random.Range (1, 100);
			if (shans < 10) 
			{
				if (AppodealAds.Unity.Api.Appodeal.isLoaded (AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO)) {
					AppodealAds.Unity.Api.Appodeal.show (AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO);
					b_ReklamaReload = false;
					StartCoroutine (RefreshReklama ());
				}
			} 
			else 
			{
				if (AppodealAds.Unity.Api.Appodeal.isLoaded (AppodealAds.Unity.Api.Appodeal.INTERSTITIAL)) {
					AppodealAds.Unity.Api.Appodeal.show (AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
					b_ReklamaReload = false;
					StartCoroutine (RefreshReklama ());
				}
			}
		}
	}
	IEnumerator RefreshReklama ()
	{
		yield return new WaitForSeconds (25f);
		b_ReklamaReload = true;
	}
}
