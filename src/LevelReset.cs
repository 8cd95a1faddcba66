using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Level Reset.
/// </summary>
public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Clicking restarts the level. Loading is asynchronous, so the current frame still finishes.
    /// </summary>
    public void OnPointerClick(PointerEventData data)
        {
            // Load the currently loaded level
            Application.LoadLevelAsync(Application.loadedLevelName);
        }

        // Update is called once per frame
        private void Update()
        {

        }
}
