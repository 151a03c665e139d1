///
/// Defines the control orientation as either horizontal or vertical
///
public enum dfControlOrientation
{
    /// <summary>
    /// Horizontal is 0, so it is the default for fields of this type.
    /// </summary>
    Horizontal,
    Vertical
}
