using UnityEngine;

/// <summary>
/// Wheel camera script.
/// </summary>
[AddComponentMenu("BoneCracker Games/Realistic Car Controller/Camera/Wheel Camera")]
public class RCC_WheelCamera : MonoBehaviour{

}
