/*
 * Backs one entry in the saves list, which holds the save name and the scene the save was made on.
 * Loading stores the save name under the LoadMap preference for the loader. It then either creates
 * a multiplayer room for the matching map number or loads the scene locally. Deleting removes the
 * file through the owning list and then removes the entry itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadInfo : MonoBehaviour {

    public Text name_Load;

    public SavesList saveList;

    public Text mapName;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void LoadMap()
    {
        PlayerPrefs.SetString("LoadMap",name_Load.text);
        // Online in the lobby, the map goes to room creation as a number, and Local false makes
        // only the master client restore the save.
        if (!PhotonNetwork.offlineMode && PhotonNetwork.insideLobby)
        {
            PhotonMultiplayer.Instance.m_GameMap = GameMapLoad();
            SavesAllFunctions.Local = false;
            PhotonMultiplayer.Instance.CreateRoom();
        }
        else
        {
            Application.LoadLevel(mapName.text);
            SavesAllFunctions.Local = true;
        }
         
    }
    /// <summary>
    /// Maps scene names to room map numbers, e.g. f_port gives 3; unknown names fall back to 1.
    /// </summary>
    public int GameMapLoad()
    {
        int mapNum = 1;
        if (mapName.text == "f_desert")
        {
            mapNum = 1;
           return mapNum;
        }
        if (mapName.text == "f_underground")
        {
            mapNum = 2;
            return mapNum;
        }
                
        if (mapName.text == "f_port")
        {
            mapNum = 3;
            return mapNum;
        }
        if (mapName.text == "f_Airport")
        {
            mapNum = 4;
            return mapNum;
        }
        if (mapName.text == "f_SnowMap")
        {
            mapNum = 5;
            return mapNum;
        }
        if (mapName.text == "f_RacerMap")
        {
            mapNum = 6;
            return mapNum;
        }
        if (mapName.text == "f_SandGround")
        {
            mapNum = 7;
            return mapNum;
        }
        if (mapName.text == "f_Ruin")
        {
            mapNum = 8;
            return mapNum;
        }
        if (mapName.text == "f_Mars")
        {
            mapNum = 9;
            return mapNum;
        }
        return mapNum;
    }

    public void DeleteMap()
    {
        saveList.DeleteFile(name_Load.text);
        Destroy(gameObject);
    }
}
