// 场景的开灯状态（SceneObject 和 autoscene 开关灯时设置）
public class HBLightSwitchItem
{
	public static bool g_isLightOn = true;
}
