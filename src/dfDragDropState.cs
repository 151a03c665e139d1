/// <summary>
/// Represents the current state of a drag-drop operation
/// </summary>
public enum dfDragDropState
{
    /// <summary>
    /// Drag-drop operation has not been started
    /// </summary>
    None,
    
    /// <summary>
    /// An object is being dragged
    /// </summary>
    Dragging,
    
    /// <summary>
    /// The drop operation has completed successfully 
    /// </summary>
    Dropped,
    
    /// <summary>
    /// The drop operation was not accepted
    /// </summary>
    Denied,
    
    /// <summary>
    /// The drop operation completed successfully, but the data was
    /// not accepted by the recipient (ie, the data was "sent to the trash"
    /// or otherwise discarded)
    /// </summary>
    Cancelled,

    /// <summary>
    /// The drag was cancelled due to no drop target being found
    /// </summary>
    CancelledNoTarget
}
