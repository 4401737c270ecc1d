/// <summary>
/// Two direction enums. Axis runs from None at 0 to Any at 7.
/// </summary>
public enum Axis { None, Left, Right, Up, Down, Forward, Back, Any }
public enum BoxMoveDirection {X, BackX, Y, BackY, Z, BackZ}
