// Stand-in for the Daikon Forge GUI library's tweens (not the library): after StartDelay a tween
// runs from StartValue to EndValue over Length seconds of Time.deltaTime, hands each value to the
// property the host bound as Target, then raises TweenCompleted once.
using UnityEngine;

public abstract class dfTweenPlayableBase : MonoBehaviour
{
    public event TweenNotification TweenCompleted;

    public float StartDelay;
    public float Length = 1;
    public bool IsPlaying { get; private set; }
    private float Elapsed;

    public void Play()
    {
        IsPlaying = true;
        Elapsed = -StartDelay;
    }

    // Ends the tween without the event
    public void Stop()
    {
        IsPlaying = false;
    }

    public void Reset()
    {
        IsPlaying = false;
        Apply(0);
    }

    protected abstract void Apply(float Progress);

    private void Update()
    {
        if (!IsPlaying)
        {
            return;
        }
        Elapsed += Time.deltaTime;
        if (Elapsed >= 0)
        {
            Apply(Length > 0 ? Elapsed / Length : 1);
        }
        if (Elapsed >= Length)
        {
            IsPlaying = false;
            if (TweenCompleted != null)
            {
                TweenCompleted(this);
            }
        }
    }
}

public abstract class dfTweenComponent<T> : dfTweenPlayableBase
{
    public T StartValue;
    public T EndValue;
    public T Value;
    public System.Action<T> Target;

    protected override void Apply(float Progress)
    {
        Value = Lerp(StartValue, EndValue, Mathf.Clamp(Progress, 0, 1));
        if (Target != null)
        {
            Target(Value);
        }
    }

    protected abstract T Lerp(T From, T To, float Progress);
}

public class dfTweenFloat : dfTweenComponent<float>
{
    protected override float Lerp(float From, float To, float Progress)
    {
        return Mathf.Lerp(From, To, Progress);
    }
}

public class dfTweenVector2 : dfTweenComponent<Vector2>
{
    protected override Vector2 Lerp(Vector2 From, Vector2 To, float Progress)
    {
        return Vector3.Lerp(From, To, Progress);
    }
}

public class dfTweenVector3 : dfTweenComponent<Vector3>
{
    protected override Vector3 Lerp(Vector3 From, Vector3 To, float Progress)
    {
        return Vector3.Lerp(From, To, Progress);
    }
}
