// Stand-in for the iTween tweening plug-in: each tween is a component on its target that runs in
// scaled time, eases linearly and sends its callbacks as messages. A MoveTo, ScaleTo or rotation
// that starts stops a running one of the same kind on the same object; MoveBy (which callers also
// use as a timer) and ValueTo never stop another.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    string kind;
    Hashtable args;
    Func<Vector3> read;
    Action<Vector3> write;
    Func<Vector3, Func<float, Vector3>> begin;
    Func<float, Vector3> at;
    float elapsed;

    /// <summary>Keys match whatever their case.</summary>
    public static Hashtable Hash(params object[] pairs)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < pairs.Length; i += 2) table[pairs[i]] = pairs[i + 1];
        return table;
    }

    /// <summary>Moves to x, y and z; an axis not given keeps its value.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        bool local = args["islocal"] is bool b && b;
        Transform t = target.transform;
        Launch(target, "move", args, () => local ? t.localPosition : t.position, v => { if (local) t.localPosition = v; else t.position = v; },
            from => Lerp(from, Axes(args, from)));
    }

    /// <summary>Moves by x, y and z from where the object is when the tween starts.</summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Launch(target, null, args, () => t.position, v => t.position = v, from => Lerp(from, from + Axes(args, new Vector3())));
    }

    /// <summary>Sends onupdate the value running from "from" to "to", to onupdatetarget or the target.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        GameObject receiver = args["onupdatetarget"] as GameObject ?? target;
        string method = args["onupdate"] as string;
        Launch(target, null, args, () => new Vector3(Number(args, "from", 0), 0, 0),
            v => { if (method != null) receiver.SendMessage(method, v.x, SendMessageOptions.DontRequireReceiver); },
            from => Lerp(from, new Vector3(Number(args, "to", 0), 0, 0)));
    }

    /// <summary>Turns by the given number of whole turns about each axis.</summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Launch(target, "rotate", args, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v.x, v.y, v.z),
            from => Lerp(from, from + Axes(args, new Vector3()) * 360f));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Launch(target, "scale", args, () => t.localScale, v => t.localScale = v, from => Lerp(from, Axes(args, from)));
    }

    /// <summary>Shakes the rotation by up to the given degrees, fading out, and ends where it began.</summary>
    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Launch(target, "rotate", args, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v.x, v.y, v.z),
            from => p => p >= 1 ? from : from + Axes(args, new Vector3()) * ((1 - p) * (Time.frameCount % 2 == 0 ? 1 : -1)));
    }

    static Func<float, Vector3> Lerp(Vector3 from, Vector3 to) { return p => from + (to - from) * p; }

    static Vector3 Axes(Hashtable args, Vector3 fallback)
    {
        return new Vector3(Number(args, "x", fallback.x), Number(args, "y", fallback.y), Number(args, "z", fallback.z));
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args[key] == null ? fallback : Convert.ToSingle(args[key]);
    }

    static void Launch(GameObject target, string kind, Hashtable args, Func<Vector3> read, Action<Vector3> write, Func<Vector3, Func<float, Vector3>> begin)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.read = read;
        tween.write = write;
        tween.begin = begin;
    }

    void Update()
    {
        float delay = Number(args, "delay", 0f), time = Number(args, "time", 1f);
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (at == null)
        {
            foreach (iTween other in gameObject.GetComponents<iTween>())
                if (kind != null && other != this && other.kind == kind && other.at != null) DestroyImmediate(other);
            at = begin(read());
        }
        float phase = time <= 0 ? 1f : (elapsed - delay) / time;
        string loop = args["looptype"] as string;
        if (loop == "loop" || loop == "pingpong")
        {
            int cycle = (int)Math.Floor(phase);
            float p = phase - cycle;
            write(at(loop == "pingpong" && cycle % 2 == 1 ? 1 - p : p));
            return;
        }
        write(at(Math.Min(phase, 1f)));
        if (phase < 1f) return;
        Destroy(this);
        Callback("oncomplete");
    }

    void Callback(string key)
    {
        string method = args[key] as string;
        if (method == null) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, args[key + "params"], SendMessageOptions.DontRequireReceiver);
    }
}
