/// <summary>
/// Two pick-up states, where PickUping is 0 and therefore the default.
/// </summary>
public enum PickUPType {PickUping, NoPickUp }
