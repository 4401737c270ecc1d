/// <summary>
/// Three texture kinds, where None is 0 and the default.
/// </summary>
public enum TextureType
{
    None,
    CookieTexture,
    MatTexture
}
