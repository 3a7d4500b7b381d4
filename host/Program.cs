// The start: plays the Unity player's part. It loads the first scene, then reads one command a
// line, turns it into taps, drags, waits and key presses, and runs the frames.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
    public const string FirstScene = "RCSplashScreen";

    /// <summary>Forgets any earlier run and loads the first scene, as the player does at launch.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.resourceBuilder = Prefabs.Build;
        Engine.LoadLevel(FirstScene);
        Frame();
    }

    /// <summary>Runs one typed command; false when the game should end.</summary>
    public static bool Run(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        switch (words[0])
        {
            case "tap" when words.Length == 2:
                Tap(words[1]);
                break;
            case "drag" when words.Length == 3:
                Drag(words[1], words[2]);
                break;
            case "scrub" when words.Length == 3 && int.TryParse(words[2], out int strokes):
                Scrub(words[1], strokes);
                break;
            case "back":
                Back();
                break;
            case "background":
                Background();
                break;
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Wait(seconds);
                break;
            case "look":
                Look();
                break;
            case "quit":
                return false;
            default:
                Engine.Print("unknown command: " + line);
                break;
        }
        return !Engine.quitRequested;
    }

    /// <summary>The active object of that name; NAME#N is the N-th of several, in the order they were made.</summary>
    static GameObject Find(string name)
    {
        int hash = name.LastIndexOf('#'), n = 1;
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
        else n = 1;
        GameObject go = Engine.Active().Where(o => o.name == name).Skip(n - 1).FirstOrDefault();
        if (go == null) Engine.Print("no active object named " + name + (n > 1 ? " #" + n : ""));
        return go;
    }

    /// <summary>Where the object is on the screen: the centre of its collider, else its position.</summary>
    static Vector3 ScreenPoint(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        Vector3 p = go.transform.position;
        if (box != null)
        {
            Vector3 s = go.transform.lossyScale;
            p = new Vector3(p.x + box.center.x * s.x, p.y + box.center.y * s.y, p.z);
        }
        return Camera.ToScreen(p);
    }

    /// <summary>A press on the object in one frame and the release in the next.</summary>
    public static void Tap(string name)
    {
        GameObject go = Find(name);
        if (go != null) Tap(go);
    }

    public static void Tap(GameObject go)
    {
        Input.pointer = ScreenPoint(go);
        Input.held = Input.pressedThisFrame = true;
        Frame();
        Input.held = false;
        Input.releasedThisFrame = true;
        Frame();
    }

    /// <summary>
    /// A press on one object, a move over a few frames onto the other, the release, and a fifth of
    /// a second for the drop to settle, as a hand takes before its next move.
    /// </summary>
    public static void Drag(string name, string targetName)
    {
        GameObject go = Find(name), target = Find(targetName);
        if (go != null && target != null) Drag(go, target);
    }

    public static void Drag(GameObject go, GameObject target)
    {
        Vector3 from = ScreenPoint(go), to = ScreenPoint(target);
        Input.pointer = from;
        Input.held = Input.pressedThisFrame = true;
        Frame();
        // The drag is seen to start a step away from the press, still over the object.
        Input.pointer = from + (to - from) * (2f / Mathf.Max(2f, Vector3.Distance(from, to)));
        Frame();
        for (int i = 1; i <= DragFrames; i++)
        {
            Input.pointer = from + (to - from) * ((float)i / DragFrames);
            Frame();
        }
        Input.held = false;
        Input.releasedThisFrame = true;
        Frame();
        Wait(0.2f);
    }

    const int DragFrames = 5;

    /// <summary>A press on the object, the pointer moved back and forth across it once a frame, the release, and one frame more.</summary>
    public static void Scrub(string name, int strokes)
    {
        GameObject go = Find(name);
        if (go == null) return;
        Vector3 centre = ScreenPoint(go);
        Input.pointer = centre;
        Input.held = Input.pressedThisFrame = true;
        Frame();
        for (int i = 0; i < strokes; i++)
        {
            Input.pointer = centre + new Vector3(i % 2 == 0 ? ScrubReach : -ScrubReach, 0, 0);
            Frame();
        }
        Input.held = false;
        Input.releasedThisFrame = true;
        Frame();
        Frame();
    }

    const float ScrubReach = 10;

    /// <summary>The game sent to the background and brought back: OnApplicationPause true, then false, to every object.</summary>
    public static void Background()
    {
        foreach (GameObject go in Engine.Active()) go.SendMessage("OnApplicationPause", true, SendMessageOptions.DontRequireReceiver);
        Frame();
        foreach (GameObject go in Engine.Active()) go.SendMessage("OnApplicationPause", false, SendMessageOptions.DontRequireReceiver);
        Frame();
    }

    /// <summary>The device back key: down in one frame, up in the next.</summary>
    public static void Back()
    {
        Input.escapeDown = true;
        Frame();
        Input.escapeDown = false;
        Input.escapeUp = true;
        Frame();
        Input.escapeUp = false;
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.frameLength) && !Engine.quitRequested; i++) Frame();
    }

    static void Frame()
    {
        Engine.Step();
        Input.pressedThisFrame = Input.releasedThisFrame = false;
    }

    /// <summary>The scene's name, then each active object, indented under its parent, with its sprite or text.</summary>
    public static void Look()
    {
        Engine.Print("scene " + Application.loadedLevelName);
        foreach (GameObject root in Engine.Roots()) Look(root, "  ");
    }

    static string Tint(Color c)
    {
        if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "";
        return string.Format(CultureInfo.InvariantCulture, " tint {0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a);
    }

    static void Look(GameObject go, string indent)
    {
        if (!go.activeSelf) return;
        string line = indent + go.name;
        tk2dSprite sprite = go.GetComponent<tk2dSprite>();
        if (sprite != null && sprite.spriteName != null) line += " [" + sprite.spriteName + Tint(sprite.color) + "]";
        tk2dTextMesh text = go.GetComponent<tk2dTextMesh>();
        if (text != null) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
        Engine.Print(line);
        foreach (Transform child in go.transform.children) Look(child.gameObject, indent + "  ");
    }
}

public static class Program
{
    public static void Main()
    {
        Host.Start();
        string line;
        while ((line = Console.ReadLine()) != null && Host.Run(line)) { }
    }
}
