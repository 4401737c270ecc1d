//着色器需求冲厂下拉列表的属性类型

public enum ShaderPropertyValueType
{
    /// <summary>
    /// Int is 0, and Texture, the last member, is 5.
    /// </summary>
    Int,
    Float,
    Color,
    Vector4,
    Vector2,
    Texture
}
