// Replacement for the LeanTween tweening library (not part of this project): tweens of values,
// scale, position and rotation, and delayed calls, advanced by the engine stand-in's frame step.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float time, passed;
    internal int loops = 1;
    internal bool started, done;
    internal Func<float, float> ease = t => t;
    internal Action begin;
    internal Action<float> apply;
    internal Action onStart, onComplete;
    internal Action<float> onUpdate;

    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    /// <summary>Plays the tween this many times in all; -1 repeats it until it is cancelled.</summary>
    public LTDescr setRepeat(int repeat) { loops = repeat; return this; }
    public LTDescr setEaseOutQuart() { ease = t => 1 - (float)Math.Pow(1 - t, 4); return this; }
    public LTDescr setEaseInOutQuad() { ease = t => t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2; return this; }
}

public static class LeanTween
{
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LTDescr Add(GameObject target, float time)
    {
        LTDescr d = new LTDescr { target = target, time = time };
        tweens.Add(d);
        return d;
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time);
        d.apply = r => d.onUpdate?.Invoke(from + (to - from) * r);
        return d;
    }

    public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
    {
        return value(gameObject, from, to, time).setOnUpdate(callOnUpdate);
    }

    public static LTDescr delayedCall(float delayTime, Action callback) { return Add(null, delayTime).setOnComplete(callback); }

    public static LTDescr delayedCall(float delayTime, Action<object> callback) { return delayedCall(delayTime, () => callback(null)); }

    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback) { return Add(gameObject, delayTime).setOnComplete(callback); }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default;
        LTDescr d = Add(gameObject, time);
        d.begin = () => from = t.localScale;
        d.apply = r => t.localScale = from + (to - from) * r;
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Transform t = gameObject.transform;
        Vector3 from = default;
        LTDescr d = Add(gameObject, time);
        d.begin = () => from = t.position;
        d.apply = r => t.position = from + (to - from) * r;
        return d;
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        Transform t = gameObject.transform;
        float from = 0;
        LTDescr d = Add(gameObject, time);
        d.begin = () => from = t.localPosition.y;
        d.apply = r => t.localPosition = new Vector3(t.localPosition.x, from + (to - from) * r, t.localPosition.z);
        return d;
    }

    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Transform t = gameObject.transform;
        float done = 0;
        LTDescr d = Add(gameObject, time);
        d.apply = r =>
        {
            if (r < done) done = 0;
            t.localRotation = Quaternion.Euler(t.localRotation.eulerAngles + axis * (add * (r - done)));
            done = r;
        };
        return d;
    }

    public static LTDescr LeanRotateAroundLocal(this GameObject gameObject, Vector3 axis, float add, float time)
    {
        return rotateAround(gameObject, axis, add, time);
    }

    /// <summary>Stops every tween and delayed call bound to the object, without completing them.</summary>
    public static void cancel(GameObject gameObject)
    {
        foreach (LTDescr d in tweens.FindAll(d => d.target == gameObject)) d.done = true;
        tweens.RemoveAll(d => d.done);
    }

    internal static void Update(float dt)
    {
        foreach (LTDescr d in tweens.ToArray())
        {
            if (d.done) continue;
            if (!d.started)
            {
                d.started = true;
                d.begin?.Invoke();
                Guard(d.onStart);
            }
            d.passed += dt;
            float r = d.time <= 0 ? 1 : Math.Min(1, d.passed / d.time);
            Guard(() => d.apply?.Invoke(d.ease(r)));
            if (r < 1) continue;
            if (d.loops < 0 || --d.loops > 0)
            {
                d.passed = 0;
                continue;
            }
            d.done = true;
            tweens.Remove(d);
            Guard(d.onComplete);
        }
    }

    static void Guard(Action a)
    {
        if (a != null) Host.Guard(a);
    }
}
