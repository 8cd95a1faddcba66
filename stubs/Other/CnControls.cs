// Stand-in for CN Controls (not the real library): reads the same virtual axes as CrossPlatformInputManager, falling back to Input.
using UnityStandardAssets.CrossPlatformInput;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string name) { return CrossPlatformInputManager.GetAxis(name); }
        public static bool GetButtonDown(string name) { return CrossPlatformInputManager.GetButtonDown(name); }
    }
}
