/// <summary>
/// Three thing event kinds: Create is 0, Delete 1 and MoveTo 2.
/// </summary>
public enum ThingEventType
{
    Create,
    Delete,
    MoveTo
}
