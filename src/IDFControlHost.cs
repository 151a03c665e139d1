using System;
using UnityEngine;

/// <summary>
/// Defines the interface implemented by any control that is able to host
/// and contain child controls.
/// </summary>
public interface IDFControlHost
{

    /// <summary>
    /// Creates a new dfControl of the specified type and adds it as a child
    /// of the current control.  If the creation of the control requires 
    /// outside components, those are also initialized
    /// </summary>
    /// <typeparam name="T">The specific type of control being created</typeparam>
    T AddControl<T>() where T : dfControl;

    /// <summary>
    /// Creates a new dfControl of the specified type and adds it as a child
    /// of the current control.  If the creation of the control requires 
    /// outside components, those are also initialized
    /// </summary>
    /// <param name="controlType">The type of control being created</param>
    dfControl AddControl( Type controlType );

    /// <summary>
    /// Adds an existing dfControl to the child controls collection and
    /// assigns the child's parent as the current control.
    /// </summary>
    /// <param name="child">The dfControl to be added to the child controls collection</param>
    void AddControl( dfControl child );

	/// <summary>
	/// Instantiates a dfControl prefab and registers it with the GUI framework
	/// </summary>
	/// <param name="prefab">The prefab to be instantiated</param>
	dfControl AddPrefab( GameObject prefab );

}
