/// <summary>
/// Three collection states: Collect is 0, CancelCollect 1 and Progressing 2.
/// </summary>
public enum CollectState
{
    Collect, 
    CancelCollect,
    Progressing
}
