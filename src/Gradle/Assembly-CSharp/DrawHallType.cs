/// <summary>
/// Four drawing modes, with Line at 0 and SegmentLine at 3.
/// </summary>
public enum DrawHallType
{
    Line,
    SorptLine,
    Element,
    SegmentLine
}
