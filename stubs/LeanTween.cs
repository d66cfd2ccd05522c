// Stand-in for the LeanTween tweening package: a small working replacement with the calls that src/
// makes. Tweens advance with the engine's frames; a tween reads its start value when it starts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal Func<Vector3> read;
    internal Action<Vector3> write;
    internal Vector3 from, to;
    internal float time, delay, passed;
    internal bool started, pingPong;
    internal Func<float, float> ease = t => t;
    internal Action onStart, onComplete;
    internal Action<float> onUpdate;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setOnStart(Action onStart) { this.onStart = onStart; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

    /// <summary>Runs back and forth until it is cancelled.</summary>
    public LTDescr setLoopPingPong() { pingPong = true; return this; }

    public LTDescr setEaseInCubic() { ease = t => t * t * t; return this; }
    public LTDescr setEaseInOutQuint() { ease = t => t < 0.5f ? 16 * t * t * t * t * t : 1 - Pow(-2 * t + 2, 5) / 2; return this; }
    public LTDescr setEaseInOutExpo() { ease = t => t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f ? Pow(2, 20 * t - 10) / 2 : (2 - Pow(2, -20 * t + 10)) / 2; return this; }

    public LTDescr setEaseInOutBack()
    {
        const float c2 = 1.70158f * 1.525f;
        ease = t => t < 0.5f ? Pow(2 * t, 2) * ((c2 + 1) * 2 * t - c2) / 2 : (Pow(2 * t - 2, 2) * ((c2 + 1) * (t * 2 - 2) + c2) + 2) / 2;
        return this;
    }

    public LTDescr setEaseOutElastic()
    {
        ease = t => t <= 0 ? 0 : t >= 1 ? 1 : Pow(2, -10 * t) * (float)Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1;
        return this;
    }

    public LTDescr setEaseInOutElastic()
    {
        const double c5 = 2 * Math.PI / 4.5;
        ease = t => t <= 0 ? 0 : t >= 1 ? 1 : t < 0.5f
            ? -(Pow(2, 20 * t - 10) * (float)Math.Sin((20 * t - 11.125) * c5)) / 2
            : Pow(2, -20 * t + 10) * (float)Math.Sin((20 * t - 11.125) * c5) / 2 + 1;
        return this;
    }

    static float Pow(float f, float p) => (float)Math.Pow(f, p);
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LTDescr add(GameObject target, Vector3 to, float time, Func<Vector3> read, Action<Vector3> write, Vector3 from = default)
    {
        var tween = new LTDescr { id = ++lastId, target = target, to = to, time = time, read = read, write = write, from = from };
        tweens.Add(tween);
        return tween;
    }

    static Vector3 x(float value) => new Vector3(value, 0, 0);

    public static LTDescr value(GameObject gameObject, float from, float to, float time) => add(gameObject, x(to), time, null, null, x(from));
    public static LTDescr value(float from, float to, float time) => value(null, from, to, time);

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) =>
        add(gameObject, to, time, () => gameObject.transform.localScale, v => gameObject.transform.localScale = v);

    public static LTDescr moveX(GameObject gameObject, float to, float time) =>
        add(gameObject, x(to), time, () => x(gameObject.transform.position.x), v => { Vector3 p = gameObject.transform.position; p.x = v.x; gameObject.transform.position = p; });

    public static LTDescr moveY(GameObject gameObject, float to, float time) =>
        add(gameObject, x(to), time, () => x(gameObject.transform.position.y), v => { Vector3 p = gameObject.transform.position; p.y = v.x; gameObject.transform.position = p; });

    public static LTDescr moveZ(GameObject gameObject, float to, float time) =>
        add(gameObject, x(to), time, () => x(gameObject.transform.position.z), v => { Vector3 p = gameObject.transform.position; p.z = v.x; gameObject.transform.position = p; });

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) =>
        add(gameObject, x(to), time, () => x(gameObject.transform.localPosition.y), v => gameObject.transform.localPosition.y = v.x);

    public static LTDescr rotateY(GameObject gameObject, float to, float time) =>
        add(gameObject, x(to), time, () => x(gameObject.transform.eulerAngles.y), v => gameObject.transform.eulerAngles.y = v.x);

    public static LTDescr rotateZ(GameObject gameObject, float to, float time) =>
        add(gameObject, x(to), time, () => x(gameObject.transform.eulerAngles.z), v => gameObject.transform.eulerAngles.z = v.x);

    public static void cancel(int id) => tweens.RemoveAll(t => t.id == id);
    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => t.target == gameObject);
    public static bool isTweening(int id) => tweens.Any(t => t.id == id);

    internal static void reset() { tweens.Clear(); lastId = 0; }

    internal static void update(float deltaTime)
    {
        foreach (LTDescr tween in tweens.ToList())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.target is object && tween.target.gone) { tweens.Remove(tween); continue; }
            tween.passed += deltaTime;
            if (tween.passed < tween.delay - 1e-4f) continue;
            if (!tween.started)
            {
                tween.started = true;
                if (tween.read != null) tween.from = tween.read();
                tween.onStart?.Invoke();
            }
            float ratio = tween.time <= 0 ? 1 : Mathf.Clamp01((tween.passed - tween.delay) / tween.time + 1e-5f);
            Vector3 value = tween.from + (tween.to - tween.from) * tween.ease(ratio);
            tween.write?.Invoke(value);
            tween.onUpdate?.Invoke(value.x);
            if (ratio < 1) continue;
            if (tween.pingPong)
            {
                (tween.from, tween.to) = (tween.to, tween.from);
                tween.passed = tween.delay;
                continue;
            }
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}
