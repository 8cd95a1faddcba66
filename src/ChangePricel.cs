/*
 * Toggles between a zoomed scope view and the normal first-person view. It switches the pricel and
 * pricelAWP overlays, hides or shows the player's skinned mesh and the AllWeapon root, and sets
 * camera field of view and mouse-look sensitivity through the Manager singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangePricel : MonoBehaviour
{

    public GameObject pricel;
    public GameObject pricelAWP;
    public SkinnedMeshRenderer playerSkin;
    public GameObject AllWeapon;


    public void AWPZoom(bool active)
    {
        if (active)
        {
            pricel.SetActive(false);

            playerSkin.enabled = false;
            AllWeapon.SetActive(false);
            // At 12.5 the field of view is about a fifth of the 60 restored below, and both
            // sensitivities drop to 0.5.
            Manager.Instance.PlayerSetup.s_RigidibodyFPSController.cam.fieldOfView = 12.5f;
            Manager.Instance.PlayerSetup.s_RigidibodyFPSController.mouseLook.XSensitivity = 0.5f;
            Manager.Instance.PlayerSetup.s_RigidibodyFPSController.mouseLook.YSensitivity = 0.5f;
            pricelAWP.SetActive(true);
        }
        else
        {
            pricelAWP.SetActive(false);

            Manager.Instance.PlayerSetup.s_RigidibodyFPSController.cam.fieldOfView = 60f;
            // Sensitivity is restored from currentSensivity rather than from a value saved before
            // zooming.
            Manager.Instance.PlayerSetup.s_RigidibodyFPSController.mouseLook.XSensitivity = Manager.Instance.PlayerSetup.currentSensivity;
            Manager.Instance.PlayerSetup.s_RigidibodyFPSController.mouseLook.YSensitivity = Manager.Instance.PlayerSetup.currentSensivity;
            playerSkin.enabled = true;
            AllWeapon.SetActive(true);
            pricel.SetActive(true);
        }
    }

   
    
}
