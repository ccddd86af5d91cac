// Small replacement for the tweening library that the scripts call (no registry serves it), with
// only the members they use. Tweens advance once a frame of EngineHost.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Only five of the library's ease types exist here. The library has many more, such as
/// easeOutQuad, and code that names one of those does not compile against this stub.
/// </summary>
public enum LeanTweenType { linear, easeInCubic, easeInExpo, easeOutExpo, punch }

/// <summary>
/// One tween. It takes its start value when its delay ends and reaches its end value at its end;
/// a ping-pong loop goes there and back, and the completion runs once, after the last loop.
/// </summary>
public class LTDescr {
    public int id;
    public float passed;
    internal GameObject target;
    internal float time, delay;
    internal Action begin;
    internal Action<float> apply;
    internal Action<Color, object> onUpdate;
    internal object onUpdateParam;
    int loops = 1;
    bool pingPong, useEstimatedTime, paused, started;
    LeanTweenType ease;
    Action onComplete;

    public LTDescr setEase(LeanTweenType type) {
        ease = type;
        return this;
    }

    /// <summary>Loops of there and back; -1 loops forever.</summary>
    public LTDescr setLoopPingPong(int loops) {
        pingPong = true;
        this.loops = loops;
        return this;
    }

    public LTDescr setDelay(float delay) {
        this.delay = delay;
        return this;
    }

    /// <summary>Advances on unscaled time, so it runs while Time.timeScale is 0.</summary>
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) {
        this.useEstimatedTime = useEstimatedTime;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete) {
        this.onComplete = onComplete;
        return this;
    }

    public LTDescr setOnComplete(Action<object> onComplete, object param) => setOnComplete(() => onComplete(param));

    public LTDescr setOnUpdate(Action<Color, object> onUpdate) {
        this.onUpdate = onUpdate;
        return this;
    }

    public LTDescr setOnUpdateParam(object param) {
        onUpdateParam = param;
        return this;
    }

    public LTDescr pause() {
        paused = true;
        return this;
    }

    public LTDescr resume() {
        paused = false;
        return this;
    }

    internal void tick() {
        if (target is not null && target.destroyed) {
            LeanTween.tweens.Remove(this);
            return;
        }
        if (paused) return;
        float deltaTime = useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delay > 0) {
            delay -= deltaTime;
            if (delay > 0) return;
            deltaTime = -delay;
            delay = 0;
        }
        passed += deltaTime;
        updateNow();
    }

    /// <summary>Applies the value for the time passed so far; at the end, removes the tween and completes it.</summary>
    public LTDescr updateNow() {
        if (!started) {
            started = true;
            begin();
        }
        float span = pingPong ? 2 * time : time;
        bool done = loops >= 0 && passed >= span * Math.Max(loops, 1);
        float part = done ? span : passed % span;
        float t = time > 0 ? Math.Min(part / time, 1) : 1;
        if (part > time) t = 2 - part / time;
        apply(Ease(t));
        if (done) {
            LeanTween.tweens.Remove(this);
            onComplete?.Invoke();
        }
        return this;
    }

    float Ease(float t) {
        switch (ease) {
            case LeanTweenType.easeInCubic: return t * t * t;
            case LeanTweenType.easeInExpo: return t <= 0 ? 0 : MathF.Pow(2, 10 * (t - 1));
            case LeanTweenType.easeOutExpo: return t >= 1 ? 1 : 1 - MathF.Pow(2, -10 * t);
            // Swings past the end value and settles back at the start.
            case LeanTweenType.punch: return MathF.Sin(t * MathF.PI * 3) * (1 - t);
            default: return t;
        }
    }

    public override string ToString() => $"LTDescr id:{id} time:{time} passed:{passed} delay:{delay} loops:{loops} paused:{paused}";
}

/// <summary>Plays its tweens one after another, each from where the last one left off.</summary>
public class LTSeq {
    float length;

    public LTSeq append(LTDescr tween) {
        tween.setDelay(tween.delay + length);
        length = tween.delay + tween.time;
        return this;
    }
}

public static class LeanTween {
    internal static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int maxTweens, lastId;

    public static void init() => init(400);

    /// <summary>Caps how many tweens run at once; only the first call counts.</summary>
    public static void init(int maxSimultaneousTweens) {
        if (maxTweens == 0) maxTweens = maxSimultaneousTweens;
    }

    internal static void reset() {
        tweens.Clear();
        maxTweens = lastId = 0;
    }

    internal static void update() {
        foreach (LTDescr tween in tweens.ToList()) {
            if (tweens.Contains(tween)) tween.tick();
        }
    }

    public static LTDescr descr(int id) => tweens.Find(tween => tween.id == id);
    public static bool isTweening(int id) => descr(id) != null;
    public static void pause(int id) => descr(id)?.pause();
    public static void resume(int id) => descr(id)?.resume();

    public static LTSeq sequence(bool initSequence = true) => new LTSeq();

    public static LTDescr scale(GameObject go, Vector3 to, float time) => Vector(go, () => go.transform.localScale, v => go.transform.localScale = v, to, time);
    public static LTDescr scale(RectTransform rect, Vector3 to, float time) => scale(rect.gameObject, to, time);
    public static LTDescr scaleX(GameObject go, float to, float time) => Number(go, () => go.transform.localScale.x, x => go.transform.localScale.x = x, to, time);
    public static LTDescr scaleY(GameObject go, float to, float time) => Number(go, () => go.transform.localScale.y, y => go.transform.localScale.y = y, to, time);
    public static LTDescr scaleZ(GameObject go, float to, float time) => Number(go, () => go.transform.localScale.z, z => go.transform.localScale.z = z, to, time);

    public static LTDescr move(GameObject go, Vector3 to, float time) => Vector(go, () => go.transform.position, v => go.transform.position = v, to, time);
    /// <summary>
    /// Moves localPosition, whereas the library's RectTransform overload moves anchoredPosition3D;
    /// the two differ whenever the anchors do not sit at the parent's pivot.
    /// </summary>
    public static LTDescr move(RectTransform rect, Vector3 to, float time) => Vector(rect.gameObject, () => rect.localPosition, v => rect.localPosition = v, to, time);
    public static LTDescr moveX(GameObject go, float to, float time) => Number(go, () => go.transform.position.x, x => go.transform.position = new Vector3(x, go.transform.position.y, go.transform.position.z), to, time);

    /// <summary>The SpriteRenderer colour's alpha.</summary>
    public static LTDescr alpha(GameObject go, float to, float time) => Number(go, () => go.GetComponent<SpriteRenderer>().color.a, a => go.GetComponent<SpriteRenderer>().color.a = a, to, time);

    /// <summary>The Text colour's alpha.</summary>
    public static LTDescr alphaText(RectTransform rect, float to, float time) => Number(rect.gameObject, () => rect.GetComponent<Text>().color.a, a => rect.GetComponent<Text>().color.a = a, to, time);

    public static LTDescr value(GameObject go, Action<float> callback, float from, float to, float time) => Add(go, time, () => { }, t => callback(from + (to - from) * t));

    /// <summary>Hands each colour to setOnUpdate's callback.</summary>
    public static LTDescr value(GameObject go, Color from, Color to, float time) {
        LTDescr tween = null;
        tween = Add(go, time, () => { }, t => tween.onUpdate?.Invoke(new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t), tween.onUpdateParam));
        return tween;
    }

    static LTDescr Vector(GameObject go, Func<Vector3> get, Action<Vector3> set, Vector3 to, float time) {
        Vector3 from = Vector3.zero;
        return Add(go, time, () => from = get(), t => set(from + (to - from) * t));
    }

    static LTDescr Number(GameObject go, Func<float> get, Action<float> set, float to, float time) {
        float from = 0;
        return Add(go, time, () => from = get(), t => set(from + (to - from) * t));
    }

    static LTDescr Add(GameObject go, float time, Action begin, Action<float> apply) {
        init();
        var tween = new LTDescr { id = ++lastId, target = go, time = time, begin = begin, apply = apply };
        if (tweens.Count < maxTweens) {
            tweens.Add(tween);
        } else {
            Debug.Log("LeanTween: all " + maxTweens + " tween spaces are in use; tween " + tween.id + " does not run");
        }
        return tween;
    }
}
