/*
 * Contract for touch sources exposing an updatable, indexable list of current touches.
 */
using System.Collections.Generic;
using Rect = UnityEngine.Rect;
using Vector2 = UnityEngine.Vector2;

public interface IDFTouchInputSource
{

    int TouchCount { get; }

    IList<dfTouchInfo> Touches { get; }

    void Update();

    dfTouchInfo GetTouch( int index );

}
