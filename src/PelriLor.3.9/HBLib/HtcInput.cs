/// <summary>
/// Vive 手柄的按键：按下后一直记着，直到场景脚本处理完调用 ClearAllPress
/// </summary>
public static class HtcInput
{
	//开关灯、回到起点、返回菜单
	public static bool pressLight = false;
	public static bool pressReset = false;
	public static bool pressBack = false;
	//自动漫游时不许手柄移动玩家
	public static bool DisablePlayerMove = false;

	/// <summary>
	/// Resets only the three press flags; DisablePlayerMove keeps its value until it is set
	/// directly.
	/// </summary>
	public static void ClearAllPress ()
	{
		pressLight = false;
		pressReset = false;
		pressBack = false;
	}
}
