// Stand-in for the Daikon Forge GUI library (not the library): controls are plain state that the
// host reads to show the screen; the types the game only names in signatures are empty.
using UnityEngine;

public class dfControl : MonoBehaviour
{
    public bool IsEnabled = true;
    public bool IsVisible = true;
    public Vector2 Size;
}

public class dfPanel : dfControl
{
}

public class dfLabel : dfControl
{
}

public class dfSprite : dfControl
{
}

public class dfList<T>
{
}

public class dfRenderData
{
}

public class dfTouchInfo
{
}

public class dfGestureBase
{
}

public class dfMouseEventArgs
{
}

public class dfKeyEventArgs
{
}

public class dfTouchEventArgs
{
}

public class dfFocusEventArgs
{
}

public class dfDragEventArgs
{
}

public class dfEventCategoryAttribute : System.Attribute
{
    public dfEventCategoryAttribute(string Category)
    {
    }
}
