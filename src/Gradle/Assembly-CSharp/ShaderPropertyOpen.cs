/// <summary>
/// Three open modes, where Normal is 0 and thus the default.
/// </summary>
public enum ShaderPropertyOpen
{
    Normal,
    Always,
    Disable
}
