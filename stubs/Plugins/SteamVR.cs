// Stand-in for the SteamVR plugin 1.x (Valve): SteamVR, SteamVR_Controller, SteamVR_TrackedObject and Valve.VR.EVRButtonId; written for this project, no Valve code. No headset; a controller is there only when the host connects one (SteamVR_Controller.Connect) and presses it as Input takes the keyboard: otherwise nothing is pressed.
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

    // One tracked device: what the host holds on it while it is connected (nothing without a device). A press is seen
    // by GetPressDown during the next frame only, as Input's key downs are.
    public class Device
    {
        internal bool m_Connected;
        internal ulong m_Held, m_Down;
        internal int m_DownFrame;
        internal Vector2 m_Touchpad;
        public Device(uint i) { index = i; }
        public uint index { get; private set; }
        public bool GetPress(ulong buttonMask) { return (m_Held & buttonMask) != 0; }
        public bool GetPressDown(ulong buttonMask) { return m_DownFrame == Time.frameCount && (m_Down & buttonMask) != 0; }
        public Vector2 GetAxis(Valve.VR.EVRButtonId buttonId = Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad)
        {
            return buttonId == Valve.VR.EVRButtonId.k_EButton_SteamVR_Touchpad ? m_Touchpad : Vector2.zero;
        }
    }

    static readonly Device[] s_Devices = new Device[16];

    static SteamVR_Controller() { EngineHost.Initialized += () => System.Array.Clear(s_Devices, 0, s_Devices.Length); }

    public static Device Input(int deviceIndex)
    {
        if (s_Devices[deviceIndex] == null) s_Devices[deviceIndex] = new Device((uint)deviceIndex);
        return s_Devices[deviceIndex];
    }

    // ---- host side ----
    // A controller switched on at this device index: a tracked object without a device takes it (SteamVR_TrackedObject).
    public static void Connect(int deviceIndex)
    {
        Input(deviceIndex).m_Connected = true;
        foreach (SteamVR_TrackedObject tracked in Object.FindObjectsOfType<SteamVR_TrackedObject>())
        {
            if (tracked.index == SteamVR_TrackedObject.EIndex.None) { tracked.Take(deviceIndex); break; }
        }
    }
    // Holds or lets go the buttons of a connected controller (ButtonMask: menu, touchpad, trigger).
    public static void SetPress(int deviceIndex, ulong buttonMask, bool pressed)
    {
        Device device = Input(deviceIndex);
        if (!device.m_Connected) return;
        if (pressed)
        {
            if (device.m_DownFrame != Time.frameCount + 1) device.m_Down = 0;
            device.m_Down |= buttonMask & ~device.m_Held;
            device.m_DownFrame = Time.frameCount + 1;
            device.m_Held |= buttonMask;
        }
        else device.m_Held &= ~buttonMask;
    }
    // Where the thumb is on the connected controller's touchpad (-1..1 each way, up positive).
    public static void SetTouchpad(int deviceIndex, Vector2 axis)
    {
        Device device = Input(deviceIndex);
        if (device.m_Connected) device.m_Touchpad = axis;
    }

    internal static int FreeController()
    {
        for (int i = 1; i < s_Devices.Length; i++)
        {
            if (s_Devices[i] == null || !s_Devices[i].m_Connected) continue;
            bool taken = false;
            foreach (SteamVR_TrackedObject tracked in Object.FindObjectsOfType<SteamVR_TrackedObject>())
            {
                if ((int)tracked.index == i) taken = true;
            }
            if (!taken) return i;
        }
        return -1;
    }
}

public class SteamVR_TrackedObject : MonoBehaviour
{
    public enum EIndex { None = -1, Hmd = 0, Device1, Device2, Device3, Device4 }

    public EIndex index;

    // As SteamVR's controller manager does: a tracked object left without a device at its start takes a connected
    // controller, and the controller's render model puts its tip's attach point under it.
    void Start()
    {
        if (index != EIndex.None) return;
        int free = SteamVR_Controller.FreeController();
        if (free > 0) Take(free);
    }

    internal void Take(int deviceIndex)
    {
        index = (EIndex)deviceIndex;
        if (transform.Find("tip/attach") != null) return;
        GameObject tip = new GameObject("tip");
        tip.transform.SetParent(transform, false);
        new GameObject("attach").transform.SetParent(tip.transform, false);
    }
}
