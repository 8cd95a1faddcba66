using UnityEngine;

public class Manager : MonoBehaviour
{
	public static Manager Instance { get; private set; }

	public class GameModePVP
	{
		public const int DM = 3;
	}

	//no online room: single player
	[HideInInspector]
	public bool single;
	//1 Free, 2 Bunny Hop, 3 DeathMach, 4 Private
	[HideInInspector]
	public int GameMode = 1;
	[HideInInspector]
	public PlayerSetup PlayerSetup;
	//Vehicles this player spawned online, one per slot
	public GameObject[] MyVechiles = new GameObject[3];
	public Transform[] SpawnPoints;
	public ManagerTime m_ManagerTime;

	void Awake()
	{
		Instance = this;
		single = PhotonNetwork.room == null || PhotonNetwork.offlineMode;
		GameMode = single ? 1 : RoomPropertyFunction.GetGameMode();
	}

	void Start()
	{
		SpawnPlayer();
		SetTimeDay();
	}

	void SpawnPlayer()
	{
		GameObject player;
		if (single)
		{
			player = Instantiate(Resources.Load<GameObject>("Player"), GetRandomPlayerPosition(), Quaternion.identity);
		}
		else
		{
			//skin and admin reach every copy of the player through instantiationData
			int skin = PlayerPrefs.HasKey("CurrentPlayer") ? PlayerPrefs.GetInt("CurrentPlayer") : 0;
			bool admin = PlayerPrefs.HasKey("ADMIN") && PlayerPrefs.GetInt("ADMIN") == 1;
			player = PhotonNetwork.Instantiate("Player", GetRandomPlayerPosition(), Quaternion.identity, 0, new object[] { skin, admin });
		}
		PlayerSetup = player.GetComponent<PlayerSetup>();
	}

	//1 morning, 2 day, 3 evening, 4 night: the room's TimeDay online, the menu's choice in single
	void SetTimeDay()
	{
		int timeDay = 1;
		if (single)
		{
			if (SavesAllFunctions.Instance != null)
				timeDay = SavesAllFunctions.Instance.m_TimeDay;
		}
		else if (PhotonNetwork.room.customProperties.ContainsKey("TimeDay"))
		{
			timeDay = (int)PhotonNetwork.room.customProperties["TimeDay"];
		}
		m_ManagerTime.SetTimeDay(timeDay);
	}

	public Vector3 GetRandomPlayerPosition()
	{
		return SpawnPoints[Random.Range(0, SpawnPoints.Length)].position;
	}
}
