// LeanTween replacement written for this project: the tweening library the scripts call
// (LeanTween, LTDescr, LeanTweenType, LTBezierPath), with only the members they use. The tweens
// are real: the engine stand-in raises EngineHost.OnFrame once per frame and every live tween is
// stepped by Time.deltaTime, first through its delay, then through its duration along its easing
// curve (the standard Penner equations). onUpdate gets the eased value (value tweens) or the eased
// ratio (the others); onComplete runs once, after the final value is applied.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;

public enum LeanTweenType
{
    linear, easeOutQuad, easeInOutQuad, easeOutCubic, easeInOutCubic, easeInExpo, easeOutExpo,
    easeInCirc, easeOutBounce, easeInBack, easeInElastic, easeOutElastic
}

/// <summary>A cubic Bezier path given as four points in LeanTween's order: start, control
/// point 2, control point 1, end.</summary>
public class LTBezierPath
{
    private readonly Vector3 p0, p1, p2, p3; // in the usual order

    public LTBezierPath(Vector3[] pts)
    {
        if (pts == null || pts.Length != 4) throw new ArgumentException("LTBezierPath takes four points");
        p0 = pts[0]; p1 = pts[2]; p2 = pts[1]; p3 = pts[3];
    }

    internal Vector3 point(float t)
    {
        float u = 1f - t;
        return p0 * (u * u * u) + p1 * (3f * u * u * t) + p2 * (3f * u * t * t) + p3 * (t * t * t);
    }
}

/// <summary>One tween. The set* methods return the same descriptor for chaining.</summary>
public class LTDescr
{
    internal GameObject owner;     // null for delayedCall
    internal bool hasOwner;
    internal float delay, time, passed, from = 0f, to = 1f;
    internal int direction = 1;
    internal bool started, dead, pingPong;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action init;          // reads the start value when the tween starts
    internal Action<float> apply;  // applies the eased ratio
    internal Action<float> onUpdate;
    internal Action onComplete;

    public LTDescr setEase(LeanTweenType easeType) { ease = easeType; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    // The scripts pass false only: a path tween here never turns the object.
    public LTDescr setOrientToPath(bool doesOrient) { return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    private const float Eps = 1e-5f;

    /// <summary>Steps the tween by dt; returns true when it has finished.</summary>
    internal bool Step(float dt)
    {
        if (!started)
        {
            delay -= dt;
            if (delay > Eps) return false;
            dt = Math.Clamp(-delay, 0f, dt);
            delay = 0f;
            started = true;
            init?.Invoke();
        }
        if (time <= 0f)
        {
            Set(1f);
            return !pingPong;
        }
        passed += dt * direction;
        if (pingPong)
        {
            for (int guard = 0; guard < 1000 && (passed > time || passed < 0f); guard++)
            {
                if (passed > time) { passed = 2f * time - passed; direction = -1; }
                else { passed = -passed; direction = 1; }
            }
            passed = Math.Clamp(passed, 0f, time);
            Set(passed / time);
            return false;
        }
        if (passed >= time - Eps)
        {
            Set(1f);
            return true;
        }
        Set(passed / time);
        return false;
    }

    private void Set(float ratio)
    {
        float e = LeanTween.Ease(ease, ratio);
        apply?.Invoke(e);
        onUpdate?.Invoke(from + (to - from) * e);
    }
}

/// <summary>The tween calls the scripts make. GameObject forms move the world position (local for
/// moveLocal*); RectTransform forms move anchoredPosition.</summary>
public static class LeanTween
{
    private static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        EngineHost.OnFrame += Update;
        EngineHost.OnReset += Clear;
    }

    private static void Clear()
    {
        foreach (LTDescr d in tweens) d.dead = true;
        tweens.Clear();
    }

    // A callback that throws does not stop the other tweens; the first exception is rethrown
    // at the end of the tick for the host to report.
    private static void Update()
    {
        float dt = Time.deltaTime;
        ExceptionDispatchInfo error = null;
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.dead) continue;
            if (d.hasOwner && d.owner == null) { d.dead = true; continue; }
            try
            {
                if (!d.Step(dt)) continue;
                d.dead = true;
                tweens.Remove(d);
                d.onComplete?.Invoke();
            }
            catch (Exception e) { error ??= ExceptionDispatchInfo.Capture(e); }
        }
        tweens.RemoveAll(d => d.dead);
        error?.Throw();
    }

    private static LTDescr Push(GameObject owner, float time, Action init, Action<float> apply)
    {
        var d = new LTDescr { owner = owner, hasOwner = !ReferenceEquals(owner, null), time = time, init = init, apply = apply };
        tweens.Add(d);
        return d;
    }

    private static Vector3 Lerp(Vector3 a, Vector3 b, float e) { return a + (b - a) * e; }
    private static float Lerp(float a, float b, float e) { return a + (b - a) * e; }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Push(gameObject, time, () => from = gameObject.transform.position.x, e =>
        {
            Vector3 p = gameObject.transform.position;
            gameObject.transform.position = new Vector3(Lerp(from, to, e), p.y, p.z);
        });
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Push(gameObject, time, () => from = gameObject.transform.position.y, e =>
        {
            Vector3 p = gameObject.transform.position;
            gameObject.transform.position = new Vector3(p.x, Lerp(from, to, e), p.z);
        });
    }

    public static LTDescr moveY(RectTransform rectTrans, float to, float time)
    {
        float from = 0f;
        return Push(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition.y, e =>
        {
            Vector2 p = rectTrans.anchoredPosition;
            rectTrans.anchoredPosition = new Vector2(p.x, Lerp(from, to, e));
        });
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        float from = 0f;
        return Push(gameObject, time, () => from = gameObject.transform.localPosition.y, e =>
        {
            Vector3 p = gameObject.transform.localPosition;
            gameObject.transform.localPosition = new Vector3(p.x, Lerp(from, to, e), p.z);
        });
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = to;
        return Push(gameObject, time, () => from = gameObject.transform.position,
            e => gameObject.transform.position = Lerp(from, to, e));
    }

    public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
    {
        Vector2 from = Vector2.zero;
        return Push(rectTrans.gameObject, time, () => from = rectTrans.anchoredPosition,
            e => rectTrans.anchoredPosition = new Vector2(Lerp(from.x, to.x, e), Lerp(from.y, to.y, e)));
    }

    /// <summary>Moves the local position along a cubic Bezier path (four points: start, control
    /// point 2, control point 1, end).</summary>
    public static LTDescr moveLocal(GameObject gameObject, Vector3[] to, float time)
    {
        var path = new LTBezierPath(to);
        return Push(gameObject, time, null, e => gameObject.transform.localPosition = path.point(e));
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = to;
        return Push(gameObject, time, () => from = gameObject.transform.localScale,
            e => gameObject.transform.localScale = Lerp(from, to, e));
    }

    /// <summary>Turns localEulerAngles to the target, each angle taking the shorter way round as
    /// LeanTween does.</summary>
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = Vector3.zero, target = to;
        return Push(gameObject, time, () =>
        {
            from = gameObject.transform.localEulerAngles;
            target = new Vector3(ClosestRot(from.x, to.x), ClosestRot(from.y, to.y), ClosestRot(from.z, to.z));
        }, e => gameObject.transform.localEulerAngles = Lerp(from, target, e));
    }

    private static float ClosestRot(float from, float to)
    {
        float minusWhole = to - 360f, plusWhole = to + 360f;
        float toDiff = Math.Abs(to - from), minusDiff = Math.Abs(minusWhole - from), plusDiff = Math.Abs(plusWhole - from);
        if (toDiff < minusDiff && toDiff < plusDiff) return to;
        return minusDiff < plusDiff ? minusWhole : plusWhole;
    }

    /// <summary>Rotates by addDegrees in total about the world axis through the object's own
    /// position (the position does not change).</summary>
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion from = Quaternion.identity;
        return Push(gameObject, time, () => from = gameObject.transform.rotation,
            e => gameObject.transform.rotation = Quaternion.AngleAxis(add * e, axis) * from);
    }

    /// <summary>Fades the alpha of the object's SpriteRenderer colour (nothing to fade without one;
    /// the tween still runs its time).</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        SpriteRenderer sr = null;
        float from = 0f;
        return Push(gameObject, time, () =>
        {
            sr = gameObject.GetComponent<SpriteRenderer>();
            if (sr != null) from = sr.color.a;
        }, e =>
        {
            if (sr == null) return;
            Color c = sr.color;
            sr.color = new Color(c.r, c.g, c.b, Lerp(from, to, e));
        });
    }

    /// <summary>Tweens a number from..to and only reports it through onUpdate.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Push(gameObject, time, null, null);
        d.from = from;
        d.to = to;
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        LTDescr d = Push(null, delayTime, null, null);
        d.onComplete = callback;
        return d;
    }

    /// <summary>Drops every tween on the object; their onComplete does not run.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
            if (d.hasOwner && ReferenceEquals(d.owner, gameObject)) d.dead = true;
        tweens.RemoveAll(d => d.dead);
    }

    /// <summary>Whether a tween on the object is running, including one still in its delay.</summary>
    public static bool isTweening(GameObject gameObject)
    {
        foreach (LTDescr d in tweens)
            if (!d.dead && d.hasOwner && ReferenceEquals(d.owner, gameObject)) return true;
        return false;
    }

    internal static float Ease(LeanTweenType type, float t)
    {
        if (t <= 0f) return 0f;
        if (t >= 1f) return 1f;
        const float c1 = 1.70158f, c3 = c1 + 1f, c4 = 2f * MathF.PI / 3f;
        switch (type)
        {
            case LeanTweenType.easeOutQuad: return PowOut(t, 2);
            case LeanTweenType.easeInOutQuad: return PowInOut(t, 2);
            case LeanTweenType.easeOutCubic: return PowOut(t, 3);
            case LeanTweenType.easeInOutCubic: return PowInOut(t, 3);
            case LeanTweenType.easeInExpo: return MathF.Pow(2f, 10f * t - 10f);
            case LeanTweenType.easeOutExpo: return 1f - MathF.Pow(2f, -10f * t);
            case LeanTweenType.easeInCirc: return 1f - MathF.Sqrt(1f - t * t);
            case LeanTweenType.easeOutBounce: return BounceOut(t);
            case LeanTweenType.easeInBack: return c3 * t * t * t - c1 * t * t;
            case LeanTweenType.easeInElastic: return -MathF.Pow(2f, 10f * t - 10f) * MathF.Sin((t * 10f - 10.75f) * c4);
            case LeanTweenType.easeOutElastic: return MathF.Pow(2f, -10f * t) * MathF.Sin((t * 10f - 0.75f) * c4) + 1f;
            default: return t; // linear
        }
    }

    private static float PowOut(float t, int n) { return 1f - MathF.Pow(1f - t, n); }
    private static float PowInOut(float t, int n)
    {
        return t < 0.5f ? MathF.Pow(2f, n - 1) * MathF.Pow(t, n) : 1f - MathF.Pow(-2f * t + 2f, n) / 2f;
    }

    private static float BounceOut(float t)
    {
        const float n1 = 7.5625f, d1 = 2.75f;
        if (t < 1f / d1) return n1 * t * t;
        if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
        if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
        t -= 2.625f / d1;
        return n1 * t * t + 0.984375f;
    }
}
