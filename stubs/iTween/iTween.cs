// Stand-in for the iTween tweening plug-in: each tween is a component on its target that runs in
// scaled time, eases linearly and sends its callbacks as messages.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    Func<Vector3> read;
    Action<Vector3> write;
    Func<Vector3, Hashtable, Vector3> end;
    Vector3 from, to;
    float elapsed;
    bool running;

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
        Launch(target, args, () => local ? t.localPosition : t.position, v => { if (local) t.localPosition = v; else t.position = v; }, Axes);
    }

    static Vector3 Axes(Vector3 start, Hashtable args)
    {
        return new Vector3(Number(args, "x", start.x), Number(args, "y", start.y), Number(args, "z", start.z));
    }

    static float Number(Hashtable args, string key, float fallback)
    {
        return args[key] == null ? fallback : Convert.ToSingle(args[key]);
    }

    static void Launch(GameObject target, Hashtable args, Func<Vector3> read, Action<Vector3> write, Func<Vector3, Hashtable, Vector3> end)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.read = read;
        tween.write = write;
        tween.end = end;
    }

    void Update()
    {
        float delay = Number(args, "delay", 0f), time = Number(args, "time", 1f);
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!running)
        {
            running = true;
            from = read();
            to = end(from, args);
        }
        float phase = time <= 0 ? 1f : (elapsed - delay) / time;
        string loop = args["looptype"] as string;
        if (loop == "loop" || loop == "pingpong")
        {
            int cycle = (int)Math.Floor(phase);
            float p = phase - cycle;
            write(Lerp(loop == "pingpong" && cycle % 2 == 1 ? 1 - p : p));
            return;
        }
        write(Lerp(Math.Min(phase, 1f)));
        if (phase < 1f) return;
        Destroy(this);
        Callback("oncomplete");
    }

    Vector3 Lerp(float p) { return from + (to - from) * p; }

    void Callback(string key)
    {
        string method = args[key] as string;
        if (method == null) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, args[key + "params"], SendMessageOptions.DontRequireReceiver);
    }
}
