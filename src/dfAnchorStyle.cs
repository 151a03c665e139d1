using System;

/// <summary>
/// Defines the behavior of a control when its parent is resized
/// </summary>
[Flags]
public enum dfAnchorStyle
{
    /// <summary>
    /// The dimensions or position are preserved on that axis
    /// </summary>
    None = 0x00,
    
    /// <summary>
    /// The distance between this control and the top of its parent container is maintained
    /// </summary>
    Top = 0x01,
    
    /// <summary>
    /// The distance between this control and the bottom of its parent container is maintained
    /// </summary>
    Bottom = 0x02,
    
    /// <summary>
    /// The distance between this control and the left side of its parent container is maintained
    /// </summary>
    Left = 0x04,
    
    /// <summary>
    /// The distance between this control and the right side of its parent container is maintained
    /// </summary>
    Right = 0x08,
    
    /// <summary>
    /// The distances between this control and the edges of the parent container 
    /// are all maintained.
    /// </summary>
    All = Top | Bottom | Left | Right,

    /// <summary>
    /// The control will remain centered horizontally within the parent container
    /// </summary>
    CenterHorizontal = 0x40,

    /// <summary>
    /// The control will remain centered vertically within the parent container
    /// </summary>
    CenterVertical = 0x80,

    /// <summary>
    /// The top, left, bottom, and right edges of the control will be maintained
    /// relative to their position relative to the parent container
    /// </summary>
    Proportional = 0x100,

}
