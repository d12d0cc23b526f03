// Stand-in for the LeanTween tweening library: moves and scales objects along easing curves in
// scaled time, one step each frame, ending on the target and then calling setOnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    public int id;
    internal GameObject target;
    internal Vector3 from, to;
    internal Action<Vector3> apply;
    internal float duration, elapsed;
    internal Func<float, float> ease = t => t;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    const float back = 1.70158f;
    public LTDescr setEaseOutSine() => Ease(t => MathF.Sin(t * MathF.PI / 2));
    public LTDescr setEaseOutQuad() => Ease(t => 1 - (1 - t) * (1 - t));
    public LTDescr setEaseInOutQuad() => Ease(t => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t));
    public LTDescr setEaseInQuint() => Ease(t => t * t * t * t * t);
    public LTDescr setEaseInExpo() => Ease(t => t == 0 ? 0 : MathF.Pow(2, 10 * t - 10));
    public LTDescr setEaseInBack() => Ease(t => (back + 1) * t * t * t - back * t * t);
    public LTDescr setEaseOutBack() => Ease(t => 1 + (back + 1) * MathF.Pow(t - 1, 3) + back * (t - 1) * (t - 1));

    LTDescr Ease(Func<float, float> curve)
    {
        ease = curve;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int lastId;

    static LTDescr Add(GameObject target, Vector3 from, Vector3 to, float duration, Action<Vector3> apply)
    {
        var tween = new LTDescr { id = ++lastId, target = target, from = from, to = to, duration = duration, apply = apply };
        tweens.Add(tween);
        return tween;
    }

    public static LTDescr move(GameObject g, Vector3 to, float time) => Add(g, g.transform.position, to, time, v => g.transform.position = v);
    public static LTDescr moveLocal(GameObject g, Vector3 to, float time) => Add(g, g.transform.localPosition, to, time, v => g.transform.localPosition = v);
    public static LTDescr scale(GameObject g, Vector3 to, float time) => Add(g, g.transform.localScale, to, time, v => g.transform.localScale = v);

    public static LTDescr moveY(GameObject g, float to, float time) => Add(g, Vector3.up * g.transform.position.y, Vector3.up * to, time, v =>
    {
        Vector3 p = g.transform.position;
        g.transform.position = new Vector3(p.x, v.y, p.z);
    });

    public static LTDescr moveLocalY(GameObject g, float to, float time) => Add(g, Vector3.up * g.transform.localPosition.y, Vector3.up * to, time, v =>
    {
        Vector3 p = g.transform.localPosition;
        g.transform.localPosition = new Vector3(p.x, v.y, p.z);
    });

    public static void cancel(GameObject g) => tweens.RemoveAll(t => ReferenceEquals(t.target, g));
    public static void cancel(int id) => tweens.RemoveAll(t => t.id == id);

    internal static void Step()
    {
        foreach (var tween in tweens.ToArray())
        {
            if (!tweens.Contains(tween)) continue;
            if (tween.target == null)
            {
                tweens.Remove(tween);
                continue;
            }
            tween.elapsed += Time.deltaTime;
            float t = Math.Min(tween.elapsed / tween.duration, 1);
            tween.apply(tween.from + (tween.to - tween.from) * tween.ease(t));
            if (t < 1) continue;
            tweens.Remove(tween);
            tween.onComplete?.Invoke();
        }
    }
}
