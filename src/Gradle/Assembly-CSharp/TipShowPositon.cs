/// <summary>
/// Two tip placements: Left is 0 and RightBottom is 1.
/// </summary>
public enum TipShowPositon
{
    Left,
    RightBottom
}
