/// <summary>
/// Tag kinds for three light types, plus None at 0.
/// </summary>
public enum TagSignType
{
    None,
    PointLight,
    SpotLight,
    DirectionalLight
}
