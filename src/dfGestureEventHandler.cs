using System;

using UnityEngine;

/// <summary>
/// Delegate type used to report gesture events
/// </summary>
/// 
/// <typeparam name="T">The specific gesture event type</typeparam>
/// <param name="gesture">The gesture event info</param>
public delegate void dfGestureEventHandler<T>(T gesture) where T : dfGestureBase;
