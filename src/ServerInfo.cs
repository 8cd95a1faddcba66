/*
 * Backs one entry of a room list: it shows a time-of-day sprite and, on JoinRoom, joins the Photon
 * room whose name matches this entry's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ServerInfo :MonoBehaviour
{
    public Text NameServer;
    public Text playerNumber;
    public Text GameMode;
    public Text GameMap;

    public string name;

    public RoomInfo GameRoomInfo;
    public string Password = string.Empty;
    public GameObject PasswordImage;
    public TimeDay TimeDaySprites;
    public Image TimeDayImage;

    public void SetTimeDay(int timeDay)
    {
        // Values outside 1 to 4 leave the current sprite unchanged.
        switch (timeDay)
        {
            case 1: TimeDayImage.sprite = TimeDaySprites.Morning; break;
            case 2: TimeDayImage.sprite = TimeDaySprites.Day; break;
            case 3: TimeDayImage.sprite = TimeDaySprites.Evening; break;
            case 4: TimeDayImage.sprite = TimeDaySprites.Night; break;
        }
    }

    public void JoinRoom()
    {
        // With a Password set and the typed text hashing to something else, this entry is handed
        // to PhotonMultiplayer and the password menu is opened instead of joining.
        if (Password != string.Empty && PhotonMultiplayer.PasswordHash(PhotonMultiplayer.Instance.PasswrodFieldJoin.text) != Password)
        {
            PhotonMultiplayer.Instance.serverInfo = this;
            PhotonMultiplayer.Instance.PasswordMenu.SetActive(true);
            return;
        }
        foreach (var room in PhotonNetwork.GetRoomList())
        {
            if (name == room.name)
            {
                // A full room is skipped without joining; the mode and map casts need both keys
                // present as ints.
                if (room.playerCount != room.maxPlayers)
                {
                    PlayerPrefs.SetString("LoadMap", string.Empty);
                    PhotonMultiplayer.Instance.m_GameMode = (int)room.customProperties[RoomProperty.Mode];
                    PhotonMultiplayer.Instance.m_GameMap = (int)room.customProperties[RoomProperty.Map];
                    PhotonNetwork.JoinRoom(name);
                }
                break;
            }
        }
    }
}
