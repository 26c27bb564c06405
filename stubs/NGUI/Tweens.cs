// Stands in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenTransform): a tween
// component moves its own transform between `from` and `to` over `duration` seconds of game time in
// its Update, and disables itself when it arrives.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    /// <summary>Seconds (of scaled game time) from one end to the other.</summary>
    public float duration = 1f;

    // Where the tween is between from (0) and to (1), and which way it runs (+1 forward, -1 back).
    float factor;
    float direction = 1f;

    /// <summary>Enable the tween and run it from where it is toward `to`.</summary>
    public void PlayForward() { Play(1f); }
    /// <summary>Enable the tween and run it from where it is back toward `from`.</summary>
    public void PlayReverse() { Play(-1f); }

    void Play(float way)
    {
        direction = way;
        enabled = true;
    }

    /// <summary>Put the tween back at the start of its current direction and apply it there.</summary>
    public void ResetToBeginning()
    {
        factor = direction < 0f ? 1f : 0f;
        Sample(factor);
    }

    void Update()
    {
        float step = duration > 0f ? Time.deltaTime / duration : 1f;
        factor = Mathf.Clamp01(factor + direction * step);
        Sample(factor);
        if (direction > 0f ? factor >= 1f : factor <= 0f) enabled = false;
    }

    /// <summary>Apply the tween at <paramref name="f"/> (0 = from, 1 = to) to the transform.</summary>
    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

/// <summary>Moves its transform from one Transform's place, rotation and scale to another's. Without
/// `from`, it starts from where its own transform stood when it first moved.</summary>
public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    bool startKept;
    Vector3 startPosition, startScale;
    Quaternion startRotation;

    protected override void Sample(float f)
    {
        if (to == null) return;
        if (!startKept)
        {
            startKept = true;
            startPosition = transform.position;
            startRotation = transform.rotation;
            startScale = transform.localScale;
        }
        Vector3 p = from != null ? from.position : startPosition;
        Quaternion r = from != null ? from.rotation : startRotation;
        Vector3 s = from != null ? from.localScale : startScale;
        transform.position = Vector3.Lerp(p, to.position, f);
        transform.rotation = Quaternion.Slerp(r, to.rotation, f);
        transform.localScale = Vector3.Lerp(s, to.localScale, f);
    }
}
