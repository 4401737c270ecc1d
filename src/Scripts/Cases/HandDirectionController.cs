/*
 * Polls a tracked SteamVR controller each frame and publishes one input state in the static
 * controllIndex. The state is reset to None, then touchpad direction, menu button and trigger are
 * checked in that order, so a later match in the same frame wins.
 */
using UnityEngine;
using HTC.UnityPlugin.Vive;
using System;

public class HandDirectionController : MonoBehaviour {
    public enum ControllIndex
    {
		None,Up,Down,Left,Right,Trigger,Back
    }

    public static ControllIndex controllIndex = ControllIndex.None;

    public GameObject trackGameObject;

	SteamVR_TrackedObject sv_TrackObj;
	void Awake() {
		sv_TrackObj = trackGameObject.GetComponent<SteamVR_TrackedObject>();//手柄上的挂着的物体
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (sv_TrackObj != null&& sv_TrackObj.index != SteamVR_TrackedObject.EIndex.None)
		{
			var device = SteamVR_Controller.Input((int)sv_TrackObj.index);
			if(device!=null)
			{
				controllIndex = ControllIndex.None;
				//按Touch
				if (device.GetPress(SteamVR_Controller.ButtonMask.Touchpad))
				{
					Vector2 touchpad = device.GetAxis(Valve.VR.EVRButtonId.k_EButton_Axis0);
                    // Dead zone: touches within 0.1 of the centre on both axes stay None.
                    if(Math.Abs(touchpad.x)>0.1f || Math.Abs(touchpad.y)>0.1f)
                    {
						// A touch at (0, 0.8) gives 90, so Up; (0.3, -0.9) gives about -72, so
						// Down.
						float a = VectorAngle(new Vector2(1, 0), touchpad);
						if (a > 45 && a < 135)
						{
							controllIndex = ControllIndex.Up;
						}
						if (a < -45 && a > -135)
						{
							controllIndex = ControllIndex.Down;
						}
						if ((a > 135 && a < 180) || (a < -135 && a > -180))
						{
							controllIndex = ControllIndex.Left;
						}
						if ((a < 45 && a > 0) || (a < 0 && a > -45))
						{
							controllIndex = ControllIndex.Right;
						}
					}
				}

				// 回退
				if (device.GetPressDown(SteamVR_Controller.ButtonMask.ApplicationMenu))
				{
					controllIndex = ControllIndex.Back;
				}

				//按right Trigger触发事件
				if (device.GetPressDown(SteamVR_Controller.ButtonMask.Trigger))
				{
					controllIndex = ControllIndex.Trigger;
				}
			}
		}

	}

	/// <summary>
	/// Returns degrees in -180..180: Vector2.Angle gives 0..180, and the sign comes from the cross
	/// product's z, which is positive when to lies counterclockwise of from.
	/// </summary>
	private float VectorAngle(Vector2 from, Vector2 to)
	{
		float angle = 0f;

		Vector3 cross = Vector3.Cross(from, to);

		angle = Vector2.Angle(from, to);

		return cross.z > 0 ? angle : -angle;
	}
}
