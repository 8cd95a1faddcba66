/*
 * Opens external pages: Vkshare opens the social network's share page with the game's store link,
 * title and greeting text as query parameters, and OpenURL opens the game's community page.
 */
using UnityEngine;

public class VK : MonoBehaviour {


    public void Vkshare()
    {
        string url = "https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER";
        string title = "Sandbox Experimental";
        string description = "Привет я играю в эту игру! Присоединяйся!(Multyplayer) ";
        Application.OpenURL("http://m.vk.com/share.php?url=" + url +
           "&title=" + title + "&description=" + description);
    }
    public void OpenURL()
    {
        Application.OpenURL("https://community.example/game-page");
    }
}
