// Stand-in for the iTween plugin: ValueTo and MoveBy add an iTween component to the target; its
// Update waits "delay" seconds of game time, then runs for "time" seconds (default 1) along the
// "easetype" curve. ValueTo sends "onupdate" (a method name) with the current value (float or Color,
// from "from" to "to") each frame to the target; MoveBy moves the target by "amount" (world space).
// At the end the component destroys itself. Keys read: from, to, amount, time, delay, easetype,
// onupdate ("looptype" none is the only kind there is).
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeOutSine,
        spring
    }

    public enum LoopType
    {
        none
    }

    bool moveBy;
    object from;
    object to;
    Vector3 amount;
    float duration = 1f;
    float delay;
    EaseType ease;
    string onUpdate;
    float elapsed;
    float eased;

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    static void Launch(GameObject target, Hashtable args, bool moveBy)
    {
        var tween = target.AddComponent<iTween>();
        tween.moveBy = moveBy;
        tween.from = args["from"];
        tween.to = args["to"];
        if (args["amount"] is Vector3 amount) tween.amount = amount;
        if (args["time"] != null) tween.duration = System.Convert.ToSingle(args["time"]);
        if (args["delay"] != null) tween.delay = System.Convert.ToSingle(args["delay"]);
        if (args["easetype"] is EaseType ease) tween.ease = ease;
        tween.onUpdate = args["onupdate"] as string;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        float progress = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
        float now = Ease(progress);
        if (moveBy)
            transform.position = transform.position + amount * (now - eased);
        else if (!string.IsNullOrEmpty(onUpdate))
            gameObject.SendMessage(onUpdate, Value(now), SendMessageOptions.DontRequireReceiver);
        eased = now;
        if (progress < 1f) return;
        Destroy(this);
    }

    object Value(float t)
    {
        if (from is Color a && to is Color b)
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        float start = System.Convert.ToSingle(from), end = System.Convert.ToSingle(to);
        return start + (end - start) * t;
    }

    float Ease(float p)
    {
        if (ease == EaseType.spring)
            // A damped swing that overshoots the end a little and settles on it.
            return p >= 1f ? 1f : 1f - (float)(System.Math.Exp(-6.0 * p) * System.Math.Cos(3.0 * System.Math.PI * p));
        return (float)System.Math.Sin(p * System.Math.PI / 2.0);
    }
}
