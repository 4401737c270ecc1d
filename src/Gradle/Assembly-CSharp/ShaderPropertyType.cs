/// <summary>
/// Four shader property kinds, from Property at 0 to MaskGroup at 3.
/// </summary>
public enum ShaderPropertyType
{
    Property,
    Keyword,
    BaseGroup,
    MaskGroup
}
