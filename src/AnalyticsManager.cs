/*
 * Reports game events and the current scene to Flurry on Android. Awake starts a session, and
 * OnApplicationPause marks it stopped on pause and starts a new one on resume only if isRunning
 * was false. While enabled, the component listens to the analytics events of EventsManager; each
 * handler packs its values into a one-entry dictionary, writes it to the console and sends it as a
 * Flurry event. OnEnable starts a timed event for the loaded scene and OnDisable ends it, so both
 * must agree on currentScene.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour {

    #region Fields
    public bool isRunning;
    /// <summary>
    /// Stored by TrackScene so that EndTrackScene ends the event for the scene that started it,
    /// rather than reading the loaded level again.
    /// </summary>
    public string currentScene;

    private string iOSKey = "YOUR_FLURRY_IOS_KEY";
    private string androidKey = "YOUR_FLURRY_ANDROID_KEY";
    /// <summary>
    /// Scratch field that each handler fills only for its console log line.
    /// </summary>
    private string debugOutput;
    #endregion

    #region Unity Methods
    void Awake()
    {
        FlurryAndroid.onStartSession(androidKey, false, false, false);
        isRunning = true;
    }

    void OnEnable() 
    {
        // Each subscription has a matching removal in OnDisable; leaving one out would keep this
        // component attached to the static event after it is disabled.
        EventsManager.onAnalyticsCheckProfitE += OnAnalyticsCheckProfit;
        EventsManager.onAnalyticsCheckStarE += OnAnalyticsCheckStar;
        EventsManager.onAnalyticsCheckUpgradePurchaseE += OnAnalyticsCheckUpgrade;
        EventsManager.onAnalyticsCheckIAPPurchaseE += OnAnalyticsCheckIAP;
        EventsManager.onAnalyticsCheckGameoverAmountE += OnAnalyticsCheckGameover;
        EventsManager.onAnalyticsCheckDownloadLinkE += OnAnalyticsCheckDownloadLink;
        EventsManager.onAnalyticsCheckCharacterGenderE += OnAnalyticsCheckCharacterGender;

        TrackScene();
    }
    void OnDisable()
    {
        EventsManager.onAnalyticsCheckProfitE -= OnAnalyticsCheckProfit;
        EventsManager.onAnalyticsCheckStarE -= OnAnalyticsCheckStar;
        EventsManager.onAnalyticsCheckUpgradePurchaseE -= OnAnalyticsCheckUpgrade;
        EventsManager.onAnalyticsCheckIAPPurchaseE -= OnAnalyticsCheckIAP;
        EventsManager.onAnalyticsCheckGameoverAmountE -= OnAnalyticsCheckGameover;
        EventsManager.onAnalyticsCheckDownloadLinkE -= OnAnalyticsCheckDownloadLink;
        EventsManager.onAnalyticsCheckCharacterGenderE -= OnAnalyticsCheckCharacterGender;
        
        EndTrackScene();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if(pauseStatus)
        {
            isRunning = false;
        }
        else
        {
            // Resuming after a pause finds isRunning false and opens a new session; on first
            // launch Awake has already set it true, so no second session starts.
            if(!isRunning)
            {
                FlurryAndroid.onStartSession(androidKey, false, false, false);
                isRunning = true;
            }
        }
    }

    /// <summary>
    /// Only clears the flag; no session call is made here.
    /// </summary>
    void OnApplicationQuit(){
        isRunning = false;
    }
    #endregion

    #region analytics
    void TrackScene()
    {
        currentScene = Application.loadedLevelName;
        // A scene name missing from this list logs nothing, and EndTrackScene then ends nothing
        // for it.
        switch(currentScene)
        {
            // The true argument makes each event timed so endTimedEvent can close it; the event
            // names must match those in EndTrackScene exactly.
            case "RCSplashScreen" : FlurryAndroid.logEvent("Scene: Splash Screen", true); break;
            case "RCCutscene" : FlurryAndroid.logEvent("Scene: Cutscene Dialog", true); break;
            case "RCDishes" : FlurryAndroid.logEvent("Scene: Mini Game", true); break;
            case "RCEnding" : FlurryAndroid.logEvent("Scene: Ending Screen", true); break;
            case "RCGame" : FlurryAndroid.logEvent("Scene: Game", true); break;
            case "RCLoadingScreen" : FlurryAndroid.logEvent("Scene: Loading Screen", true); break;
            case "RCMainMenu" : FlurryAndroid.logEvent("Scene: Main Menu", true); break;
            case "RCWorldMap" : FlurryAndroid.logEvent("Scene: World Map", true); break;
        }
    }
    void EndTrackScene()
    {
        // Must mirror the cases in TrackScene, otherwise a timed event is left open.
        switch(currentScene)
        {
            case "RCSplashScreen" : FlurryAndroid.endTimedEvent("Scene: Splash Screen"); break;
            case "RCCutscene" : FlurryAndroid.endTimedEvent("Scene: Cutscene Dialog"); break;
            case "RCDishes" : FlurryAndroid.endTimedEvent("Scene: Mini Game"); break;
            case "RCEnding" : FlurryAndroid.endTimedEvent("Scene: Ending Screen"); break;
            case "RCGame" : FlurryAndroid.endTimedEvent("Scene: Game"); break;
            case "RCLoadingScreen" : FlurryAndroid.endTimedEvent("Scene: Loading Screen"); break;
            case "RCMainMenu" : FlurryAndroid.endTimedEvent("Scene: Main Menu"); break;
            case "RCWorldMap" : FlurryAndroid.endTimedEvent("Scene: World Map"); break;
        }
    }

    void OnAnalyticsCheckProfit(int chapter, int day, int profit)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>(GameData.Instance.unlockedLevels.Length);
        // For chapter 2, day 5 and profit 300, the key is "Chapter 2 Day 5" and the value sent is
        // "300".
        string keyString = "Chapter " + chapter.ToString() + " Day " + day.ToString();

        dic.Add(keyString, profit.ToString());
        // Reads back the value just added, for the log line; Add cannot hit a duplicate here
        // because the dictionary is new on each call.
        dic.TryGetValue(keyString, out debugOutput); 
        Debug.Log("Profit when " + keyString + "is finished is " + debugOutput);
        
        FlurryAndroid.logEvent("Profit at finish", dic, false);
    }
    void OnAnalyticsCheckStar(int chapter, int day, int star)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>(GameData.Instance.unlockedLevels.Length);
        string keyString = "Chapter " + chapter.ToString() + " Day " + day.ToString();

        dic.Add(keyString, star.ToString());
        dic.TryGetValue(keyString, out debugOutput); 
        Debug.Log("Star collected when " + keyString + "is finished is " + debugOutput);
        
        FlurryAndroid.logEvent("Star at finish", dic, false);
    }
    void OnAnalyticsCheckUpgrade(int chapter, int day, string upgradeName)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>(GameData.Instance.unlockedLevels.Length);
        string keyString = "Chapter " + chapter.ToString() + " Day " + day.ToString();

        dic.Add(keyString, upgradeName);
        dic.TryGetValue(keyString, out debugOutput);
        Debug.Log("Upgrade purchased when " + keyString + " is " + debugOutput);
        FlurryAndroid.logEvent("Upgrade Purchased", dic, false);
    }
    void OnAnalyticsCheckIAP(string iapName)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>(GameData.Instance.unlockedLevels.Length);
        // A fixed key, so the purchased item's name is the value the event carries.
        string keyString = "IAP Purchased";
        
        dic.Add(keyString, iapName);
        dic.TryGetValue(keyString, out debugOutput);
        Debug.Log(keyString + " is " + debugOutput);
        
        FlurryAndroid.logEvent("Purchased IAP", dic, false);
    }
    void OnAnalyticsCheckGameover(int chapter, int day, int gameover)
    {
        // Same shape as the profit handler, with the game-over count as the value.
        Dictionary<string, string> dic = new Dictionary<string, string>(GameData.Instance.unlockedLevels.Length);
        string keyString = "Chapter " + chapter.ToString() + " Day " + day.ToString();

        dic.Add(keyString, gameover.ToString());
        dic.TryGetValue(keyString, out debugOutput);
        Debug.Log("Game Over times when " + keyString + "is finished is " + debugOutput);
        
        FlurryAndroid.logEvent("Game Over Times", dic, false);
    }
    void OnAnalyticsCheckDownloadLink(string selectedGame)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>(GameData.Instance.unlockedLevels.Length);
        // The selected game name is sent under a fixed key.
        string keyString = "Download Game Link";
        
        dic.Add(keyString, selectedGame);
        dic.TryGetValue(keyString, out debugOutput);
        Debug.Log(keyString + " is " + debugOutput);
        
        FlurryAndroid.logEvent("Download Game Link", dic, false);
    }
    void OnAnalyticsCheckCharacterGender(string charGender)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>(GameData.Instance.unlockedLevels.Length);
        // The chosen gender string is sent unchanged under a fixed key.
        string keyString = "Character Gender";
        
        dic.Add(keyString, charGender);
        dic.TryGetValue(keyString, out debugOutput);
        Debug.Log(keyString + " is " + debugOutput);
        
        FlurryAndroid.logEvent("Selected Character Gender", dic, false);
    }
    #endregion
}
