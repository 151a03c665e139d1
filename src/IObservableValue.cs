using UnityEngine;


/// <summary>
/// Interface implemented by components that implement a one-way bind,
/// from an internal value to an external value.
/// </summary>
public interface IObservableValue
{
    /// <summary>
    /// Returns the synhcronized value
    /// </summary>
    object Value { get; }

    /// <summary>
    /// Returns TRUE if the synchronized value has changed since the last 
    /// time the Value property was read, indicating that any target controls
    /// should be updated to reflect the new value.
    /// </summary>
    bool HasChanged { get; }

}
