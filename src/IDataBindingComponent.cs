/// <summary>
/// Used to identify Data Binding components
/// </summary>
public interface IDataBindingComponent
{

    /// <summary>
    /// Returns TRUE if the bind has already been activated
    /// </summary>
    bool IsBound { get; }

    /// <summary>
    /// Activates the data-binding component
    /// </summary>
    void Bind();

    /// <summary>
    /// Deactivates the data-bound component
    /// </summary>
    void Unbind();

}
