/*
 * Sets up two ad services at startup and shows their ads on request or when the app pauses. Start
 * initializes Chartboost and caches an interstitial and the more-apps page, which DisplayAds and
 * OnMoreGames later show, then starts the exchanger plugin with the fields below.
 * OnApplicationPause shows that plugin's full-screen ad on a pause, except on the first pause
 * callback and when GameData reports that ads were removed.
 */
using UnityEngine;

public class AdsManager : SingletonMonoBehaviour<AdsManager>
{
    #region Fields
    bool testMode = false;
    string applicationCode = "YOUR_EXCHANGER_APPLICATION_CODE";
    int orientation = 3;
    bool firstTime = true;
    #endregion

    #region Unity Methods
    void Start()
    {
        //init chartboost
        Chartboost.init("YOUR_CHARTBOOST_APP_ID_1",
                        "YOUR_CHARTBOOST_APP_SIGNATURE_1",
                        "YOUR_CHARTBOOST_APP_ID_2",
                        "YOUR_CHARTBOOST_APP_SIGNATURE_2",
                        true);
        Chartboost.cacheMoreApps();
        Chartboost.cacheInterstitial();

        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches the current thread to the Java VM before the Android plugin call below.
            AndroidJNI.AttachCurrentThread();
        }

        ExchangerPluginAndroid.Start(applicationCode, orientation, testMode);
    }
    #endregion

    #region Init
    public void DisplayAds()
    {
        // Shows the interstitial cached at Start.
        Chartboost.showInterstitial();
    }
    #endregion

    #region Call Back

    public void OnMoreGames()
    {
        Chartboost.showMoreApps();
    }
    #endregion

    #region Private Methods
    #endregion

    #region Overrides
    public void OnApplicationPause(bool status)
    {
        if (status && firstTime == false && !SingletonMonoBehaviour<GameData>.Instance.hasRemovedAds){
            ExchangerPluginAndroid.ShowFullScreen(false, false);
        }
        // Cleared after every callback, so only the very first callback is skipped.
        firstTime = false;
    }
    #endregion
}
