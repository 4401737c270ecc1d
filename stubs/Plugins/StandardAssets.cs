// Stand-in for Unity's Standard Assets (CrossPlatformInputManager, FirstPersonController); written for this project, no Unity code.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        // On desktop the virtual axes are the Input manager's axes.
        public static float GetAxis(string name) { return Input.GetAxis(name); }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    // The walking player; the stand-in keeps no character physics, only the component switched on and off.
    public class FirstPersonController : MonoBehaviour
    {
    }
}
