/// <summary>
/// Three object states, with Landing at 0 being the default.
/// </summary>
public enum ObjectState
{
    Landing,
    LandGround,
    Selecting
}
