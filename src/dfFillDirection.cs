/// <summary>
/// Specifies the direction that an automatically filled element is tiled
/// </summary>
public enum dfFillDirection
{
    /// <summary>
    /// Horizontal is 0, so it is the default for fields of this type.
    /// </summary>
    Horizontal,
    Vertical
}
