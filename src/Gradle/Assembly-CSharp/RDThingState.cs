/// <summary>
/// Download states where NoDown is 0, so an unset field reads NoDown.
/// </summary>
public enum RDThingState
{
    NoDown,
    HasDown,
    Downloading,
    DownFailed
}
