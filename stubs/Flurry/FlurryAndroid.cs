// Stand-in for the Flurry analytics plug-in: prints each session start and event it is sent,
// with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
    public static void onStartSession(string apiKey, bool a, bool b, bool c)
    {
        Engine.Print("flurry: session " + apiKey);
    }

    public static void logEvent(string eventName, bool isTimed)
    {
        Engine.Print("flurry: " + (isTimed ? "timed " : "") + eventName);
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        Engine.Print("flurry: " + eventName + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }

    public static void endTimedEvent(string eventName)
    {
        Engine.Print("flurry: end " + eventName);
    }
}
