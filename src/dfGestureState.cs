/// <summary>
/// Represents the current state of a gesture detector
/// </summary>
public enum dfGestureState
{
    /// <summary>
    /// Explicit numbers fix each state's integer value; None is 0, the default.
    /// </summary>
    None                = 0,
    Possible            = 1,
    Began               = 2,
    Changed             = 3,
    Ended               = 4,
    Cancelled           = 5,
    Failed              = 6,
}
