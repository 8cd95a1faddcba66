/*
 * Drives the multiplayer menu. Awake restores the saved player name and the touch pad axes,
 * ConnectToLobby connects to a saved Photon region, and OnConnectedToMaster then joins the default
 * lobby. Dropdown and slider handlers store mode, map, day time, player limit and prop limit in
 * obscured fields. CreateRoom packs those fields into custom room properties, and OnJoinedRoom
 * maps the same mode and map numbers to a scene name that it loads through Photon.
 * UpdateServerList rebuilds one ServerInfo row per listed room from the lobby-visible properties,
 * and LoadingSingleScene loads the free-mode maps offline.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
using System.Collections.Generic;
public class PhotonMultiplayer : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so a later instance overwrites an earlier one.
	/// </summary>
	public static PhotonMultiplayer Instance { get; private set; }

	//value for server//

	public ObscuredInt m_GameMode = 1;
	/// <summary>
	/// Map number within the current mode, 1-based: modes 1 and 4 use 1..9, and modes 2 and 3 only
	/// use 1.
	/// </summary>
	public ObscuredInt m_GameMap = 1;
	/// <summary>
	/// Maximum players per room. CreateRoom casts it to byte, and ChangeMaxPlayerInRoomSlider keeps
	/// it in step with its label.
	/// </summary>
	private ObscuredInt CurrentPlayersInRoom = 4;
	private ObscuredInt CurrentPropsInRoom = RoomProperty.MaxPropsInt;
	/// <summary>
	/// 1-based index taken from TimeDropdown and sent as the TimeDay room property.
	/// </summary>
	public ObscuredInt m_TimeDay = 1;
	/// <summary>
	/// Passed as the game version to every ConnectToRegion call.
	/// </summary>
	public ObscuredString versionPhoton;
	//UI value//
	public InputField ServerNameInputField;
	public InputField PasswrodFieldCreate;
	public InputField PlayerNameInputField;

	public Dropdown GameModDropDown;
	public Text PlayersInLobby;
	public Dropdown TimeDropdown;
	public GameObject ServerInfo;
	public GameObject ServerList;
	public TouchPad TouchPad;

	//value maps//
	public Dropdown FreeDropDown;
	public Dropdown BunyHopDropDown;
	public Dropdown DeathMachDropDown;

	//Slider value//
	public Slider PlayerCountSlider;
	public Text PlayerCountTextSlider;
	public Text PropsCountTextSlider;

	public GameObject PasswordMenu;
	public InputField PasswrodFieldJoin;
	public List<GameObject> m_ServerList;
	[HideInInspector]
	public ServerInfo serverInfo;

	public SavesAllFunctions m_SavesAllFunct;
	void Awake()
	{
		Instance = this;

		// Creates the touch pad's virtual axes only when one of them is unset.
		if (TouchPad.m_HorizontalVirtualAxis == null || TouchPad.m_VerticalVirtualAxis == null)
		{
			TouchPad.CreateVirtualAxes();
		}
		// Keeps the save handler alive across scene loads, because the map scenes replace this
		// menu scene.
		DontDestroyOnLoad(m_SavesAllFunct.transform.gameObject);

		// A stored name goes to both the field and Photon. With no stored name, EnterName makes
		// and saves one.
		if (ObscuredPrefs.HasKey("NamePlayer"))
		{
			PlayerNameInputField.text = ObscuredPrefs.GetString("NamePlayer");
			PhotonNetwork.playerName = ObscuredPrefs.GetString("NamePlayer");
		}
		else
			EnterName();
		// With the ADMIN pref at 1 the player slider reaches 30, until ChangeGameMode sets a
		// per-mode maximum.
		if (ObscuredPrefs.HasKey("ADMIN") && ObscuredPrefs.GetInt("ADMIN") == 1)
		{
			PlayerCountSlider.maxValue = 30;
		}
    }
    
	public void SetGameMap(int value)
	{
		m_GameMap = value;
	}
	public void DisconnectForLoby()
	{
		PhotonNetwork.Disconnect();
	}
	/// <summary>
	/// Photon callback after the master server connection. Because ConnectToLobby turned automatic
	/// lobby joining off, the lobby is joined here, and the session is marked as online.
	/// </summary>
	private void OnConnectedToMaster()
	{
		PhotonNetwork.networkingPeer.OpJoinLobby(TypedLobby.Default);
		SavesAllFunctions.Local = false;
	}
	public void ConnectToLobby()
	{
		// Leaves the lobby join to OnConnectedToMaster.
		PhotonNetwork.autoJoinLobby = false;
		SelectRegion();
	}
	public void SelectRegion()
	{
		// Stored values 1..7 pick eu, us, au, asia, jp, sa and cae, as written by ChangeRegion. A
		// missing key falls back to eu.
		if (ObscuredPrefs.HasKey("Region2"))
		{
			int region = ObscuredPrefs.GetInt("Region2");
			if (region == 1)
				PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, versionPhoton);
			if (region == 2)
				PhotonNetwork.ConnectToRegion(CloudRegionCode.us, versionPhoton);
			if (region == 3)
				PhotonNetwork.ConnectToRegion(CloudRegionCode.au, versionPhoton);
			if (region == 4)
				PhotonNetwork.ConnectToRegion(CloudRegionCode.asia, versionPhoton);
			if (region == 5)
				PhotonNetwork.ConnectToRegion(CloudRegionCode.jp, versionPhoton);
			if (region == 6)
				PhotonNetwork.ConnectToRegion(CloudRegionCode.sa, versionPhoton);
			if (region == 7)
				PhotonNetwork.ConnectToRegion(CloudRegionCode.cae, versionPhoton);
		}
		else
			PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, versionPhoton);
	}
	/// <summary>
	/// Online entry point: clears the LoadMap pref, as LoadingSingleScene also does, then creates
	/// the room.
	/// </summary>
	public void CreateRooomOnline()
	{
		ObscuredPrefs.SetString("LoadMap", string.Empty);
		CreateRoom();
	}
	public void CreateRoom()
	{
		RoomOptions roomOption = new RoomOptions();
		// The slider value is cast to byte. Even the admin maximum of 30 fits.
		roomOption.maxPlayers = (byte)CurrentPlayersInRoom;
		roomOption.customRoomProperties = new ExitGames.Client.Photon.Hashtable();
		// C1 is the mode and C0 the map. Together with Password and TimeDay, these are the only
		// keys exposed to the lobby, and UpdateServerList reads them back by these names.
		roomOption.customRoomProperties.Add("C1", (int)m_GameMode);
		roomOption.customRoomProperties.Add("C0", (int)m_GameMap);
		// An empty field stores an empty string, which UpdateServerList treats as an unlocked
		// room.
		roomOption.customRoomProperties.Add("Password", PasswordHash(PasswrodFieldCreate.text));
		roomOption.customRoomProperties.Add("MaxProps", (int)CurrentPropsInRoom);
		roomOption.customRoomProperties.Add("CurrentProps", 0);
		roomOption.customRoomProperties.Add("FriendlyFire", true);
		roomOption.customRoomProperties.Add("Buildin", true);
		roomOption.customRoomProperties.Add("TimeDay", (int)m_TimeDay);
		roomOption.customRoomPropertiesForLobby = new[]{
			"C1",
			"C0",
			"Password",
			"TimeDay"
		};
		// The room name is the server name field text. Creating a room also joins it, which leads
		// to OnJoinedRoom.
		PhotonNetwork.CreateRoom(ServerNameInputField.text, roomOption, TypedLobby.Default);
	}
	// The lobby sees only a hash of the room password, never the password itself
	public static string PasswordHash(string password)
	{
		if (password == string.Empty)
			return string.Empty;
		using (var sha = System.Security.Cryptography.SHA256.Create())
			return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(password)));
	}
	public void ChangeRegion(int regionNumber)
	{
		// Takes effect on the next SelectRegion, the only place the pref is read.
		ObscuredPrefs.SetInt("Region2", regionNumber);
	}
	/// <summary>
	/// Rounds the slider value and shows it. For example, 10.4 becomes 10. ChangeGameMode also
	/// calls it to redraw the stored count.
	/// </summary>
	public void ChangeMaxPlayerInRoomSlider(float value)
	{
		ObscuredInt valueSlider = 0;
		valueSlider = Mathf.RoundToInt(value);
		CurrentPlayersInRoom = valueSlider;
		PlayerCountTextSlider.text = "" + valueSlider;
	}
	public void ChangeMaxPropsInRoomSlider(float value)
	{
		ObscuredInt valueSlider = 0;
		valueSlider = Mathf.RoundToInt(value);
		CurrentPropsInRoom = valueSlider;
		PropsCountTextSlider.text = "" + valueSlider;
	}
	public void ChangeTimeDay()
	{
		// The dropdown index is 0-based, while the stored value is 1-based.
		m_TimeDay = TimeDropdown.value + 1;
	}
	public void ChangeGameMode()
	{
		// Modes 1 and 4 share the free map list, mode 2 uses the bunny hop list and mode 3 the
		// deathmatch list, the same grouping GameModeInt and GameMapInt use.
		m_GameMode = GameModDropDown.value + 1;

		switch ((int)m_GameMode)
		{
			case 1:
			case 4:
				// With maxValue at 10.4, the top slider position rounds to 10 in
				// ChangeMaxPlayerInRoomSlider. The same holds for 20.4 and 16.4 below.
				PlayerCountSlider.maxValue = 10.4f;
				ChangeMaxPlayerInRoomSlider(CurrentPlayersInRoom);
				BunyHopDropDown.gameObject.SetActive(false);
				DeathMachDropDown.gameObject.SetActive(false);
				FreeDropDown.gameObject.SetActive(true);
				break;
			case 2:
				PlayerCountSlider.maxValue = 20.4f;
				ChangeMaxPlayerInRoomSlider(CurrentPlayersInRoom);
				FreeDropDown.gameObject.SetActive(false);
				DeathMachDropDown.gameObject.SetActive(false);
				BunyHopDropDown.gameObject.SetActive(true);
				break;
			case 3:
				PlayerCountSlider.maxValue = 16.4f;
				ChangeMaxPlayerInRoomSlider(CurrentPlayersInRoom);
				FreeDropDown.gameObject.SetActive(false);
				BunyHopDropDown.gameObject.SetActive(false);
				DeathMachDropDown.gameObject.SetActive(true);
				break;
			default:
				break;
		}
		// The map dropdown that was just shown decides m_GameMap, so switching mode also resets
		// the map.
		ChangeGameMap();
	}
	public void ChangeGameMap()
	{
		// Reads the dropdown that belongs to the mode. Any other mode leaves m_GameMap unchanged.
		switch ((int)m_GameMode)
		{
			case 1:
			case 4:
				m_GameMap = FreeDropDown.value + 1;
				break;
			case 2:
				m_GameMap = BunyHopDropDown.value + 1;
				break;
			case 3:
				m_GameMap = DeathMachDropDown.value + 1;
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Photon callback once this client is in a room. The scene is chosen from this object's
	/// m_GameMode and m_GameMap fields and loaded through PhotonNetwork.
	/// </summary>
	void OnJoinedRoom()
	{
		switch ((int)m_GameMode)
		{
			case 1:
			case 4:
				{
					// Map numbers 1..9 follow the FreeDropDown order. The same table appears in
					// LoadingSingleScene and GameMapInt.
					switch ((int)m_GameMap)
					{
						case 1:
							PhotonNetwork.LoadLevel("f_desert");
							break;
						case 2:
							PhotonNetwork.LoadLevel("f_underground");
							break;
						case 3:
							PhotonNetwork.LoadLevel("f_port");
							break;
						case 4:
							PhotonNetwork.LoadLevel("f_Airport");
							break;
						case 5:
							PhotonNetwork.LoadLevel("f_SnowMap");
							break;
						case 6:
							PhotonNetwork.LoadLevel("f_RacerMap");
							break;
						case 7:
							PhotonNetwork.LoadLevel("f_SandGround");
							break;
						case 8:
							PhotonNetwork.LoadLevel("f_Ruin");
							break;
						case 9:
							PhotonNetwork.LoadLevel("f_Mars");
							break;
						default:
							break;
					}
					break;
				}
			case 2:
				switch ((int)m_GameMap)
				{
					case 1:
						PhotonNetwork.LoadLevel("b_OrangeMap");
						break;
					default:
						break;
				}
				break;
			case 3:
				switch ((int)m_GameMap)
				{
					case 1:
						PhotonNetwork.LoadLevel("dm_Battlepost");
						break;
					default:
						break;
				}
				break;
		}
	}

	/// <summary>
	/// Loads a free-mode map offline using the same 1..9 numbering, then sets Local to true, the
	/// counterpart of OnConnectedToMaster setting it to false.
	/// </summary>
	public void LoadingSingleScene(int numberScene)
	{
		switch (numberScene)
		{
			case 1:
				Application.LoadLevel("f_desert");
				break;
			case 2:
				Application.LoadLevel("f_underground");
				break;
			case 3:
				Application.LoadLevel("f_port");
				break;
			case 4:
				Application.LoadLevel("f_Airport");
				break;
			case 5:
				Application.LoadLevel("f_SnowMap");
				break;
			case 6:
				Application.LoadLevel("f_RacerMap");
				break;
			case 7:
				Application.LoadLevel("f_SandGround");
				break;
			case 8:
				Application.LoadLevel("f_Ruin");
				break;
			case 9:
				Application.LoadLevel("f_Mars");
				break;
			default:
				break;
		}
		SavesAllFunctions.Local = true;
		ObscuredPrefs.SetString("LoadMap", string.Empty);
	}
	public void UpdateServerList()
	{
		// Shows Photon's player count as the lobby figure.
		PlayersInLobby.text = PhotonNetwork.countOfPlayers.ToString();
		// Old rows are destroyed and the list cleared before rebuilding, so repeated calls do not
		// stack rows.
		foreach (GameObject o in m_ServerList)
		{
			Destroy(o);
		}
		m_ServerList.Clear();
		RoomInfo[] rooms;
		rooms = PhotonNetwork.GetRoomList();
		foreach (RoomInfo info in rooms)
		{
			// Each row is parented under ServerList and then reset to unit scale, because
			// SetParent keeps world scale by default.
			GameObject newinfo = Instantiate(ServerInfo, transform.position, Quaternion.identity);
			newinfo.transform.SetParent(ServerList.transform);
			newinfo.transform.localScale = Vector3.one;
			ServerInfo _info = newinfo.GetComponent<ServerInfo>();
			_info.NameServer.text = info.name;
			// These casts need C1, C0 and TimeDay to be present as ints, which CreateRoom sets and
			// exposes to the lobby.
			_info.GameMode.text = GameModeInt((int)info.customProperties["C1"]);
			_info.GameMap.text = GameMapInt((int)info.customProperties["C0"], (int)info.customProperties["C1"]);
			_info.SetTimeDay((int)info.customProperties["TimeDay"]);
			_info.GameRoomInfo = info;
            // A non-empty hash marks a locked room: the row keeps the hash and shows the lock
            // image.
            if ((string)info.customProperties["Password"] != string.Empty)
			{
				_info.Password = (string)info.customProperties["Password"];
				_info.PasswordImage.SetActive(true);
			}
            _info.name = info.name;
            // Shows occupancy, for example 3/10.
            _info.playerNumber.text = info.playerCount + "/" + info.maxPlayers;
			m_ServerList.Add(newinfo);
		}

	}
	/// <summary>
	/// Returns the label for mode numbers 1..4. Any other number gives an empty string.
	/// </summary>
	public string GameModeInt(int ModNumber)
	{
		string modName = string.Empty;
		switch (ModNumber)
		{
			case 1:
				modName = "Free";
				break;
			case 2:
				modName = "Bunny Hop";
				break;
			case 3:
				modName = "DeathMach";
				break;
            case 4:
                modName = "Private";
                break;
            default:
				break;
		}
		return modName;
	}
	/// <summary>
	/// Returns the scene name for a map within a mode, matching what OnJoinedRoom loads. For
	/// example, (5, 4) gives f_SnowMap because mode 4 uses the free list. Unknown pairs give an
	/// empty string.
	/// </summary>
	public string GameMapInt(int MapNumber, int ModNumber)
	{
		string mapName = string.Empty;
		switch (ModNumber)
		{
			case 1:
			case 4:
				{
					switch (MapNumber)
					{
						case 1:
							mapName = "f_desert";
							break;
						case 2:
							mapName = "f_underground";
							break;
						case 3:
							mapName = "f_port";
							break;
						case 4:
							mapName = "f_Airport";
							break;
						case 5:
							mapName = "f_SnowMap";
							break;
						case 6:
							mapName = "f_RacerMap";
							break;
						case 7:
							mapName = "f_SandGround";
							break;
						case 8:
							mapName = "f_Ruin";
							break;
						case 9:
							mapName = "f_Mars";
							break;
						default:
							break;
					}
					break;
				}
			case 2:
				switch (MapNumber)
				{
					case 1:
						mapName = "b_OrangeMap";
						break;
					default:
						break;
				}
				break;
			case 3:
				switch (MapNumber)
				{
					case 1:
						mapName = "dm_Battlepost";
						break;
					default:
						break;
				}
				break;
			default:
				break;
		}
		return mapName;
	}
	/// <summary>
	/// Joins through the row stored in serverInfo. With no row stored, nothing happens.
	/// </summary>
	public void JoinWithPassword()
	{
		if (serverInfo != null)
		{
			serverInfo.JoinRoom();
			Debug.Log("JOP");
		}
	}
	/// <summary>
	/// An empty field gets Player plus a random number from 1 to 99999, for example Player4821,
	/// since Range's integer maximum is exclusive. In both branches the name goes to Photon and is
	/// saved under NamePlayer.
	/// </summary>
	public void EnterName()
	{
		if (PlayerNameInputField.text == string.Empty)
		{
			int randomValue = UnityEngine.Random.Range(1, 100000);
			PlayerNameInputField.text = "Player" + randomValue;
			PhotonNetwork.playerName = "Player" + randomValue;
			ObscuredPrefs.SetString("NamePlayer", PlayerNameInputField.text);
		}
		else
		{
			PhotonNetwork.playerName = PlayerNameInputField.text;
			ObscuredPrefs.SetString("NamePlayer", PlayerNameInputField.text);
		}
	}
}
