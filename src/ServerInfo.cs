using UnityEngine;
using UnityEngine.UI;

public class ServerInfo :MonoBehaviour
{
    public Text NameServer;
    public Text playerNumber;
    public Text GameMode;
    public Text GameMap;

    public string name;

    /// <summary>
    /// Joins the listed room whose name matches. A full room is passed over without any message.
    /// </summary>
    public void JoinRoom()
    {
        foreach (var room in PhotonNetwork.GetRoomList())
        {
            if (name == room.name)
            {
                if (room.playerCount != room.maxPlayers)
                {
                    PlayerPrefs.SetString("LoadMap", string.Empty);
                    // The listed room must carry Mode and Map as ints, or these casts throw.
                    Lobby.Instance.m_GameMode = (int)room.customProperties[RoomProperty.Mode];
                    Lobby.Instance.m_GameMap = (int)room.customProperties[RoomProperty.Map];
                    PhotonNetwork.JoinRoom(name);
                }
                break;
            }
        }
    }
}
