using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Return To Main Menu.
/// </summary>
public class ReturnToMainMenu : MonoBehaviour
{

}
