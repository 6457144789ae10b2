// Stand-in for the iTween tweening plugin (compiled with the game's scripts): Hash, MoveTo, ScaleTo, ScaleBy and
// ValueTo as the game calls them. Each tween is a component on the tweened object that waits "delay", runs over
// "time" (eases approximated by a few curves, others linear), ends exactly at its target, sends "onupdate" with the
// value (ValueTo) and "oncomplete" (with "oncompleteparams") to "oncompletetarget" or its own object by name.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    enum Kind { MoveTo, ScaleTo, ScaleBy, ValueTo }

    Kind kind;
    Hashtable args;
    float delay, duration, elapsed;
    bool started;
    Vector3 from, to;

    /// <summary>Pairs of key and value; keys are matched case-insensitively.</summary>
    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0) {
            throw new ArgumentException("iTween.Hash needs key and value pairs");
        }
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2) {
            table[(string)args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.ScaleTo, args); }

    public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, Kind.ScaleBy, args); }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, Kind.ValueTo, args); }

    static void Launch(GameObject target, Kind kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.delay = tween.Number("delay", 0f);
        tween.duration = tween.Number("time", 1f);
    }

    void Update()
    {
        if (args == null) {
            // A copy made by Instantiate carries no tween.
            Destroy(this);
            return;
        }
        elapsed += Time.deltaTime;
        if (!started) {
            if (elapsed < delay) {
                return;
            }
            elapsed -= delay;
            started = true;
            Begin();
        }
        bool done = elapsed >= duration;
        float eased = done ? 1f : Ease(elapsed / duration);
        Vector3 value = done ? to : from + (to - from) * eased;
        if (kind == Kind.MoveTo) {
            transform.position = value;
        } else if (kind == Kind.ValueTo) {
            Send("onupdate", value.x, gameObject);
        } else {
            transform.localScale = value;
        }
        if (done) {
            Destroy(this);
            Send("oncomplete", args["oncompleteparams"], args["oncompletetarget"] as GameObject ?? gameObject);
        }
    }

    /// <summary>Reads where the tween starts and ends when it starts (after its delay), as iTween does.</summary>
    void Begin()
    {
        if (kind == Kind.ValueTo) {
            from = new Vector3(Number("from", 0f), 0, 0);
            to = new Vector3(Number("to", 0f), 0, 0);
            return;
        }
        from = kind == Kind.MoveTo ? transform.position : transform.localScale;
        to = kind == Kind.MoveTo ? (Vector3)args["position"] : kind == Kind.ScaleTo && args.Contains("scale") ? (Vector3)args["scale"] : from;
        if (kind == Kind.ScaleBy) {
            to = new Vector3(from.x * Number("x", 1f), from.y * Number("y", 1f), from.z * Number("z", 1f));
        } else {
            to = new Vector3(Number("x", to.x), Number("y", to.y), Number("z", to.z));
        }
    }

    /// <summary>A number given as int, float or double.</summary>
    float Number(string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    float Ease(float t)
    {
        switch (((args["easetype"] as string) ?? "").ToLowerInvariant()) {
            case "easeinquad": return t * t;
            case "easeincubic": return t * t * t;
            case "easeoutcubic": return 1f - (1f - t) * (1f - t) * (1f - t);
            case "easeinsine": return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            default: return t;
        }
    }

    void Send(string key, object value, GameObject target)
    {
        string method = args[key] as string;
        if (method != null && target != null) {
            target.SendMessage(method, value);
        }
    }
}
