/// <summary>
/// Defines the algorithm used to determine whether a coordinate
/// falls within a clipped area
/// </summary>
public enum dfClippingMethod
{
    /// <summary>
    /// Clips using the RenderData.IsInsideClipRegion() method
    /// </summary>
    Software = 0,

    /// <summary>
    /// Clips using a fragment shader
    /// </summary>
    Shader = 1

}
