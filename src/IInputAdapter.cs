using UnityEngine;

/// <summary>
/// Defines an interface to be implemented by any class that will be used
/// to receive input from the keyboard, mouse, joystick, or any other form
/// of input
/// </summary>
public interface IInputAdapter
{

    /// <summary>
    /// The method shapes match the UnityEngine.Input queries, so an adapter can forward straight to
    /// them.
    /// </summary>
    bool GetKeyDown( KeyCode key );

    bool GetKeyUp( KeyCode key );

    float GetAxis( string axisName );

    Vector2 GetMousePosition();

    bool GetMouseButton( int button );

    bool GetMouseButtonDown( int button );

    bool GetMouseButtonUp( int button );

}
