/// <summary>
/// 服务器数据项的基类：下载状态和下载进度
/// </summary>
public class RequestDataItem
{
    /// <summary>
    /// Every item starts as NoDown with a progress of 0.
    /// </summary>
    public RDThingState downstate = RDThingState.NoDown;
    public float downprogress;
}
