// Stand-in for the Prime31 Facebook and Twitter plug-ins: a post is printed and, on the next
// frame as a device would answer, reported made through the events the callers subscribe to.
// Twitter asks for a login first; the login always succeeds.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FacebookAndroid
{
    public static void showFacebookShareDialog(Dictionary<string, object> parameters)
    {
        Engine.Print("facebook post: " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
        Engine.NextFrame(() => { if (FacebookManager.dialogCompletedWithUrlEvent != null) FacebookManager.dialogCompletedWithUrlEvent(Convert.ToString(parameters["link"])); });
    }
}

public static class TwitterAndroid
{
    static bool loggedIn;

    static TwitterAndroid()
    {
        Engine.onReset += () => loggedIn = false;
    }

    public static void init(string consumerKey, string consumerSecret) { }

    public static bool isLoggedIn() { return loggedIn; }

    public static void showLoginDialog()
    {
        Engine.Print("twitter login");
        Engine.NextFrame(() =>
        {
            loggedIn = true;
            if (TwitterManager.loginSucceededEvent != null) TwitterManager.loginSucceededEvent("");
        });
    }

    public static void postStatusUpdate(string status)
    {
        Engine.Print("twitter post: " + status);
        Engine.NextFrame(() => { if (TwitterManager.requestDidFinishEvent != null) TwitterManager.requestDidFinishEvent(null); });
    }
}

public static class FacebookManager
{
    public static Action sessionOpenedEvent;
    public static Action<string> dialogCompletedWithUrlEvent;
    public static Action<Prime31.P31Error> dialogFailedEvent;
    public static Action<Prime31.P31Error> reauthorizationFailedEvent;
    public static Action reauthorizationSucceededEvent;
}

public static class TwitterManager
{
    public static Action<string> loginSucceededEvent;
    public static Action<string> loginFailedEvent;
    public static Action<string> requestDidFailEvent;
    public static Action<object> requestDidFinishEvent;
}

namespace Prime31
{
    public class P31Error
    {
    }
}
