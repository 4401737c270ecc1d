// Stand-in for the SteamVR plugin 1.x (Valve): SteamVR, SteamVR_Controller, SteamVR_TrackedObject and Valve.VR.EVRButtonId; written for this project, no Valve code. No headset or controller is present: nothing is pressed.
using UnityEngine;

namespace Valve.VR
{
    public enum EVRButtonId
    {
        k_EButton_ApplicationMenu = 1,
        k_EButton_Axis0 = 32,
        k_EButton_Axis1 = 33,
        k_EButton_SteamVR_Touchpad = k_EButton_Axis0,
        k_EButton_SteamVR_Trigger = k_EButton_Axis1,
    }
}

public class SteamVR
{
    public static bool enabled { get; set; }
}

public class SteamVR_Controller
{
    public class ButtonMask
    {
        public const ulong ApplicationMenu = 1ul << (int)Valve.VR.EVRButtonId.k_EButton_ApplicationMenu;
        public const ulong Touchpad = 1ul << (int)Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad;
        public const ulong Trigger = 1ul << (int)Valve.VR.EVRButtonId.k_EButton_SteamVR_Trigger;
    }

    // One tracked device; without a device its state stays empty.
    public class Device
    {
        public Device(uint i) { index = i; }
        public uint index { get; private set; }
        public bool GetPress(ulong buttonMask) { return false; }
        public bool GetPressDown(ulong buttonMask) { return false; }
        public Vector2 GetAxis(Valve.VR.EVRButtonId buttonId = Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad) { return Vector2.zero; }
    }

    static readonly Device[] s_Devices = new Device[16];

    public static Device Input(int deviceIndex)
    {
        if (s_Devices[deviceIndex] == null) s_Devices[deviceIndex] = new Device((uint)deviceIndex);
        return s_Devices[deviceIndex];
    }
}

public class SteamVR_TrackedObject : MonoBehaviour
{
    public enum EIndex { None = -1, Hmd = 0, Device1, Device2, Device3, Device4 }

    public EIndex index;
}
