using UnityEngine;

/// <summary>
/// Interface implemented by objects that can render their contents to
/// multiple dfRenderData buffers
/// </summary>
public interface IDFMultiRender
{
    /// <summary>
    /// Generates the current state of the object in an array of 
    /// rendering buffers that can be manipulated further or
    /// submitted for rendering.
    /// </summary>
    dfList<dfRenderData> RenderMultiple();

}
