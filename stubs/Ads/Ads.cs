// Stand-ins for the Chartboost and Exchanger ad plug-ins: each call prints what was asked. The
// Exchanger finish screen is the one shown on leaving the game, so the game ends after it.
using UnityEngine;

public static class Chartboost
{
    public static void init(string appId, string appSignature, string appId2, string appSignature2, bool autoCache)
    {
        Engine.Print("chartboost: init " + appId);
    }

    public static void cacheMoreApps() { Engine.Print("chartboost: cache more apps"); }

    public static void cacheInterstitial() { Engine.Print("chartboost: cache interstitial"); }

    public static void showInterstitial() { Engine.Print("chartboost: show interstitial"); }

    public static void showMoreApps() { Engine.Print("chartboost: show more apps"); }
}

public static class ExchangerPluginAndroid
{
    public static void Start(string applicationCode, int orientation, bool testMode)
    {
        Engine.Print("exchanger: start " + applicationCode);
    }

    public static void ShowFullScreen(bool a, bool b) { Engine.Print("exchanger: full screen ad"); }

    public static void ShowFinishScreen(bool a, bool b)
    {
        Engine.Print("exchanger: finish screen");
        Application.Quit();
    }
}
