/*
 * Loads scenes by name after turning off the child PauseMenu cached in Awake, and opens URLs;
 * SceneLoad needs that child present.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
    private PauseMenu m_PauseMenu;

    private void Awake()
    {
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    public void SceneLoad(string sceneName)
    {
        m_PauseMenu.MenuOff();
        Application.LoadLevel(sceneName);
    }
    
    public void LoadURL(string url)
    {
        Application.OpenURL(url);
    }
}
