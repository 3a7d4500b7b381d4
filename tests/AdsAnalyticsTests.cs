/*
 * Reads the game's log in Output to check that analytics and ads fire at the right moments. It
 * covers scene timing from splash to menu to cutscene, purchase and character-choice events,
 * interstitials that stop once a removedAds0 flag is saved, a finished day's profit and stars, and
 * the more-games page.
 */
using System.Text.RegularExpressions;
using Xunit;

public class AdsAnalyticsTests : RestaurantTest
{
    /// <summary>
    /// Counts non-overlapping occurrences of line in text; Regex.Escape makes the line match
    /// literally, so dots or brackets in a log line are not read as a pattern.
    /// </summary>
    static int Count(string text, string line) { return Regex.Matches(text, Regex.Escape(line)).Count; }

    [Fact]
    public void EachSceneIsTimedAndTheGamesEventsReachFlurry()
    {
        OpenMenu();
        Assert.Contains("flurry: session", Output);
        // The splash scene's timer must end before the main menu's timer starts.
        Assert.True(Output.IndexOf("flurry: end Scene: Splash Screen") < Output.IndexOf("flurry: timed Scene: Main Menu"));
        Run("tap OnPremium", "wait 0.5", "tap OnBuyCoins2");
        Assert.Contains("flurry: Purchased IAP IAP Purchased=30 Diamonds", Output);
        Run("tap OnButton2Press", "tap OnBackButtonPress", "tap OnNewGame", "wait 1", "tap girlChar", "wait 1", "tap goButton", "wait 0.1");
        Assert.Contains("flurry: Selected Character Gender Character Gender=girl", Output);
        Assert.Contains("flurry: end Scene: Main Menu", Output);
        Assert.Contains("flurry: timed Scene: Cutscene Dialog", Output);

        OpenDay(0, 2);
        Run("tap goButton", "wait 3", "tap OnPause", "tap OnReturnMenu", "wait 0.1");
        Assert.Contains("flurry: Game Over Times Chapter 1 Day 2=0", Output);
    }

    /// <summary>Starts the day and lets the clock run out at once.</summary>
    void EndDay()
    {
        StartDay();
        // A one-second clock and an empty restaurant let the following one-second wait end the
        // day.
        Level.gameTimeInSecond = 1;
        Level.restaurantIsEmpty = true;
        Run("wait 1");
    }

    [Fact]
    public void AdsShowOnlyToAPlayerWhoKeptThem()
    {
        OpenDay(0, 2);
        Assert.Equal(1, Count(Output, "chartboost: show interstitial"));
        EndDay();
        // The second interstitial comes from the end of the day.
        Assert.Equal(2, Count(Output, "chartboost: show interstitial"));
        Run("background", "background");
        // Each of the two background events logs one full-screen ad from the exchanger.
        Assert.Equal(2, Count(Output, "exchanger: full screen ad"));

        ES2.Save(true, "removedAds0");
        OpenDay(0, 2);
        EndDay();
        Run("background", "background");
        // Only the log after the last splash scene is counted, so the interstitials shown before
        // the ads were removed are left out.
        Assert.Equal(0, Count(Output.Substring(Output.LastIndexOf("scene: RCSplashScreen")), "chartboost: show interstitial"));
        // Still two: the two background events after the ads were removed add no exchanger ad.
        Assert.Equal(2, Count(Output, "exchanger: full screen ad"));
    }

    [Fact]
    public void ADaysProfitAndStarsReachFlurryWithChapterAndDay()
    {
        OpenDay(0, 2);
        EndDay();
        Run("wait 3");
        // The profit may be negative, and the stars run from 0 to 3.
        Assert.Matches("flurry: Profit at finish Chapter 1 Day 2=-?[0-9]+", Output);
        Assert.Matches("flurry: Star at finish Chapter 1 Day 2=[0-3]", Output);
    }

    [Fact]
    public void MoreGamesShowsTheAdPage()
    {
        OpenMenu();
        Run("tap OnMoreGames");
        Assert.Contains("chartboost: show more apps", Output);
    }
}
