/*
 * Drives the end-of-day summary screen through scripted taps and waits, then checks its figures,
 * star display, saved progress, navigation buttons and sharing bonus. PlayDay reaches the summary
 * by actually playing a day. EndDay instead writes saved arrays for a single day slot, opens
 * chapter 0 day 2, and then overwrites the level's chapter, day, index, earnings and reputation
 * before the clock runs out, so the summary judges the chosen day. Stars reads the star objects
 * only after the summary's animation has had time to run. Every test writes to saved slot 0, so
 * each EndDay rewrites the arrays that its checks depend on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SummaryTests : RestaurantTest
{
    /// <summary>
    /// Plays a day to its end: the clock runs out once the first guests sit, each is served, a
    /// normal delivery is bought, the guests eat and leave and their bowls are cleared.
    /// </summary>
    void PlayDay(int chapter, int day, int money = 0)
    {
        OpenDay(chapter, day, money);
        StartDay();
        WaitForCustomer();
        Level.gameTimeInSecond = 2;
        Run("wait 2");
        foreach (NormalCustomer seated in Customers())
        {
            TakeOrder(seated);
            Serve(seated);
        }
        // The delivery bought here is the 200 of expenses that the first test expects.
        Run("tap OnShopButtonPress", "wait 0.2", "tap stock0", "tap OnNormalDeliveryPress", "tap OnShopButtonPress", "wait 7");
        ClearDirtyBowls();
        Run("wait 0.5");
        Assert.NotNull(Named("SummaryScreen(Clone)"));
    }

    /// <summary>
    /// Opens chapter 0's second day and ends it on the clock as the given day, with the given
    /// earnings and reputation; the saved game holds the day's best stars and score and has only
    /// that day open.
    /// </summary>
    void EndDay(int chapter, int day, float earned = 0, float reputation = 100, int savedStars = 0, int savedHigh = 0)
    {
        // Maps chapter and day to one of 70 saved slots, ten per chapter. For example, chapter 2
        // day 5 gives 2*10+5-1 = 24.
        int index = chapter * 10 + day - 1;
        // Each array is zero or false everywhere except that slot, so anything else found later
        // was written by the summary.
        ES2.Save(Enumerable.Range(0, 70).Select(i => i == index ? savedStars : 0).ToArray(), "levelStarCollected0");
        ES2.Save(Enumerable.Range(0, 70).Select(i => i == index ? savedHigh : 0).ToArray(), "levelHighScore0");
        ES2.Save(Enumerable.Range(0, 70).Select(i => i == index).ToArray(), "unlockedLevels0");
        ES2.Save(savedStars, "star0");
        // The scene is always chapter 0 day 2. The LevelData fields set after StartDay make the
        // summary treat it as the requested day.
        OpenDay(0, 2);
        StartDay();
        LevelData.Instance.chapter = chapter;
        LevelData.Instance.level = day;
        LevelData.Instance.levelIndex = index;
        Level.moneyEarned = earned;
        Level.reputation = reputation;
        // With one second left and an empty restaurant, the four-second wait lets the day end and
        // the summary appear.
        Level.gameTimeInSecond = 1;
        Level.restaurantIsEmpty = true;
        Run("wait 4");
    }

    /// <summary>The headline, then each star: * grown and lit, - left out.</summary>
    static string Stars()
    {
        // Any mix of scale and bright object gives '?', so a half-finished animation fails the
        // comparison.
        return SpriteOf("topText") + " " + string.Concat(Enumerable.Range(1, 3).Select(i =>
            Named("star" + i).transform.localScale.x == 0.7f && Named("bright" + i) != null ? '*'
            : Named("star" + i).transform.localScale.x == 0 && Named("bright" + i) == null ? '-' : '?'));
    }

    [Fact]
    public void TheDaysPayIsShownAddedToTheWalletAndSavedWithItsStars()
    {
        // Both events append to one list, so the final check also fixes their order: profit first,
        // then stars.
        List<int[]> analytics = new List<int[]>();
        EventsManager.AnalyticsCheckProfitHandler profit = (chapter, day, money) => analytics.Add(new[] { chapter, day, money });
        EventsManager.AnalyticsCheckStarGainedHandler stars = (chapter, day, star) => analytics.Add(new[] { chapter, day, star });
        EventsManager.onAnalyticsCheckProfitE += profit;
        EventsManager.onAnalyticsCheckStarE += stars;
        PlayDay(0, 2, 500);
        EventsManager.onAnalyticsCheckProfitE -= profit;
        EventsManager.onAnalyticsCheckStarE -= stars;

        // The total is the earnings truncated plus 300. This is the figure the high score and the
        // profit event must carry.
        int total = (int)Level.moneyEarned + 300;
        Assert.Equal(200f, Level.expenses);
        // Sales are the earnings rounded up plus the 200 spent. For example, earnings of 1000 read
        // 1200, -200, +300, 1300, 1300 and ¥1800 for a wallet of 500.
        Assert.Equal(new[] { (Mathf.CeilToInt(Level.moneyEarned) + 200).ToString(), "-200", "+300", total.ToString(), total.ToString(), "¥" + (500 + total) },
            Enumerable.Range(0, 6).Select(i => Text("scores" + i)));
        Assert.Equal(500 + total, ES2.Load<int>("money0"));
        // The stars are judged only after this further wait.
        Run("wait 3");
        Assert.Equal("good_job **-", Stars());
        // Counting pieces minus one gives the number of get_star sounds, one per lit star.
        Assert.Equal(2, Output.Split("sound: get_star").Length - 1);
        Assert.Equal(2, ES2.Load<int>("star0"));
        // Chapter 0 day 2 is slot 1, and finishing it opens slot 2.
        Assert.Equal(2, ES2.LoadArray<int>("levelStarCollected0")[1]);
        Assert.Equal(total, ES2.LoadArray<int>("levelHighScore0")[1]);
        Assert.True(ES2.LoadArray<bool>("unlockedLevels0")[2]);
        // The chapter is reported one-based, so chapter 0 day 2 arrives as 1, 2.
        Assert.Equal(new[] { new[] { 1, 2, total }, new[] { 1, 2, 2 } }, analytics);
    }

    [Fact]
    public void NextOpensTheNextDayRetryReplaysMenuAndShopReturnToTheMap()
    {
        PlayDay(0, 2);
        Run("tap OnNextLevel", "wait 0.1");
        // Next reloads the game scene for the following day with the time scale back at 1.
        Assert.Equal("RCGame", Application.loadedLevelName);
        Assert.Equal("Chapter 1, Day 3", Text("titleText"));
        Assert.Equal(1f, Time.timeScale);

        EndDay(0, 2);
        Run("tap OnRetry", "wait 0.1");
        Assert.Equal("Chapter 1, Day 2", Text("titleText"));
        Assert.Equal(1f, Time.timeScale);

        EndDay(0, 2);
        // A non-zero count is set so the later check shows that Menu resets it.
        LevelData.Instance.numGameover = 2;
        Run("tap OnReturnMenu", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
        Assert.Equal(0, LevelData.Instance.numGameover);
        EndDay(0, 2);
        // In a competition, Menu leads to the main menu instead of the map.
        LevelData.Instance.isCompetition = true;
        Run("tap OnReturnMenu", "wait 0.1");
        Assert.Equal("RCMainMenu", Application.loadedLevelName);

        EndDay(0, 2);
        Run("tap OnShopPress", "wait 2");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
        // Shop lands on the map with the level panel shifted to x -1585 and the goToLevelShop flag
        // cleared again.
        Assert.Equal(-1585f, Named("levelPanel").transform.localPosition.x);
        Assert.False(LevelData.Instance.goToLevelShop);
    }

    [Fact]
    public void ASharePaysATenthOfTheEarningsOnceANetworkAndItsPopupHoldsTheButtons()
    {
        PlayDay(0, 2);
        // The bonus is a tenth of the earnings, truncated. For example, 2345 earned pays 234.
        int wallet = GameData.Instance.money, bonus = (int)Level.moneyEarned / 10;
        Run("tap OnPostFacebook", "wait 0.1");
        Assert.Contains("description=", Output);
        Assert.Contains("¥" + Level.moneyEarned, Output);
        Assert.Equal("Posted!\nHere is a bonus for sharing.", Text("popupText"));
        Assert.Equal(wallet + bonus, ES2.Load<int>("money0"));
        Assert.Equal("¥" + (wallet + bonus), Text("scores5"));
        // While the popup is open, Retry and Twitter do nothing: the summary stays and nothing is
        // posted.
        Run("tap OnRetry", "tap OnPostTwitter", "wait 0.1");
        Assert.NotNull(Named("SummaryScreen(Clone)"));
        Assert.DoesNotContain("twitter", Output);

        // OnButton1Press closes the popup.
        Run("tap OnButton1Press", "wait 0.1");
        Assert.Null(Named("PopUpScreen(Clone)"));
        Run("tap OnPostFacebook", "wait 0.1");
        // A second Facebook post shows only "Posted!" and pays nothing. Twitter's first post still
        // pays, so the wallet gains two bonuses in all.
        Assert.Equal("Posted!", Text("popupText"));
        Run("tap OnButton1Press", "tap OnPostTwitter", "wait 0.1");
        Assert.Contains("twitter post: ", Output);
        Assert.Equal("Posted!\nHere is a bonus for sharing.", Text("popupText"));
        Assert.Equal(wallet + 2 * bonus, GameData.Instance.money);
    }

    [Fact]
    public void StarsComeForTheReputationStarAlwaysOneAndForBeatingTheGoal()
    {
        // Day 2's goal is 3000; the three teas left add 300 to the earnings.
        EndDay(0, 2, 2701);
        // 2701 plus 300 beats the 3000 goal by one and lights all three stars. 2700 only reaches
        // the goal and loses the third.
        Assert.Equal("perfect ***", Stars());
        EndDay(0, 2, 2700);
        Assert.Equal("good_job **-", Stars());
        EndDay(0, 2, 2701, 60);
        // Reputation 60 loses the first star, the middle star stays, and beating the goal still
        // lights the third.
        Assert.Equal("good_job -**", Stars());
        EndDay(0, 2, 0, 60);
        Assert.Equal("not_bad -*-", Stars());
    }

    [Fact]
    public void OnlyABetterResultRaisesTheSavedStarsAndHighScore()
    {
        // Three stars beat the saved one. The resulting 3001 stays below 5000, so 5000 is kept and
        // shown.
        EndDay(0, 2, 2701, 100, 1, 5000);
        Assert.Equal(new[] { 3, 3, 5000 }, new[] { ES2.Load<int>("star0"), ES2.LoadArray<int>("levelStarCollected0")[1], ES2.LoadArray<int>("levelHighScore0")[1] });
        Assert.Equal("5000", Text("scores4"));
        // Now 5300 beats 5000 and is saved. Reputation 60 earns only two stars, which stay below
        // the saved 3.
        EndDay(0, 2, 5000, 60, 3, 5000);
        Assert.Equal(new[] { 3, 3, 5300 }, new[] { ES2.Load<int>("star0"), ES2.LoadArray<int>("levelStarCollected0")[1], ES2.LoadArray<int>("levelHighScore0")[1] });
    }

    [Fact]
    public void EachDayButTheTenthOpensTheNextAndTheFifthOpensTheDishes()
    {
        // Slot 24 opens slot 25 and the third dishes entry.
        EndDay(2, 5);
        Assert.Equal(new[] { 24, 25 }, ES2.LoadArray<bool>("unlockedLevels0").Select((open, i) => open ? i : -1).Where(i => i >= 0));
        Assert.Equal(new[] { false, false, true }, ES2.LoadArray<bool>("unlockedMiniGames0").Take(3));
        // A tenth day opens no further slot, so only its own slot 19 stays open.
        EndDay(1, 10);
        Assert.Equal(new[] { 19 }, ES2.LoadArray<bool>("unlockedLevels0").Select((open, i) => open ? i : -1).Where(i => i >= 0));
        EndDay(6, 10);
        Assert.Equal(new[] { 69 }, ES2.LoadArray<bool>("unlockedLevels0").Select((open, i) => open ? i : -1).Where(i => i >= 0));
    }

    [Fact]
    public void NextGoesToTheDishesAfterDayFiveTheMapAfterDayTenAndTheEndingAfterTheFifthChapter()
    {
        string[] next = new string[4];
        int[][] days = { new[] { 0, 5 }, new[] { 1, 10 }, new[] { 4, 10 }, new[] { 3, 7 } };
        for (int i = 0; i < days.Length; i++)
        {
            EndDay(days[i][0], days[i][1]);
            Run("tap OnNextLevel", "wait 0.1");
            next[i] = Application.loadedLevelName + " " + LevelData.Instance.level + " " + LevelData.Instance.levelIndex;
        }
        // Each index moves to the next slot (4 to 5, 19 to 20, 49 to 50, 36 to 37). The level
        // moves on only when the game scene is loaded again.
        Assert.Equal(new[] { "RCDishes 5 5", "RCWorldMap 10 20", "RCEnding 10 50", "RCGame 8 37" }, next);
    }

    [Fact]
    public void InTheLastChaptersReputationStopsDrainingWhenTheDayEnds()
    {
        OpenDay(5, 7);
        StartDay();
        // With reputation this low, any drain during the ten-second wait would show in the
        // comparison or bring a game-over screen.
        Level.reputation = 5;
        Level.gameTimeInSecond = 1;
        Level.restaurantIsEmpty = true;
        Run("wait 2");
        Assert.NotNull(Named("SummaryScreen(Clone)"));
        float left = Level.reputation;
        Run("wait 10");
        Assert.Equal(left, Level.reputation);
        Assert.Null(Named("gameOverScreen"));
        Assert.Equal(1f, Time.timeScale);
    }
}
