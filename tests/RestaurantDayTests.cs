/*
 * Plays whole restaurant days through the RestaurantTest hands: each test opens a chapter and day
 * with OpenDay, usually starts it with StartDay, advances scripted time with Run and reads the
 * outcome from LevelController, saved ES2 keys, sprite names and on-screen text. Because OpenDay
 * reloads the game scene, a test may open a second day midway and assert on fresh state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RestaurantDayTests : RestaurantTest
{
    [Fact]
    public void TheDayOpensWithItsChapterArtItsUpgradesAndTheClock()
    {
        // Saved before OpenDay loads the scene; the three bought cells are expected to give the
        // powerup values, trashcan level 3 and the lamp, lamp, fan sprites.
        bool[,] bought = new bool[5, 4];
        bought[0, 1] = bought[1, 0] = bought[4, 2] = true;
        ES2.Save(bought, "0purchasedItems1");
        OpenDay(1, 2);
        // Chapter 1 shows art with suffix _2: chapters are zero-based while sprite suffixes are
        // one-based.
        Assert.Equal(new[] { "day_2", "wall_2", "rack_2", "servingtable_2" }, new[] { SpriteOf("backgroundDay"), SpriteOf("wall"), SpriteOf("rack"), SpriteOf("table") });
        Assert.Equal(new[] { 0.2f, 2f, 0.6f }, new[] { Level.powerupProfit, Level.powerupPatience, Level.powerupRecycle });
        Assert.Equal(3, Level.trashcanLevel);
        Assert.Equal(new[] { "lamp_2", "lamp_2", "fan_1" }, Engine.Active().Where(go => go.name == "powerup(Clone)").Select(go => go.GetComponent<tk2dSprite>().spriteName));
        Assert.Equal(50f, Level.reputation);
        // 120 seconds shows as 2:00; chapter 6 expects a 180-second day.
        Assert.Equal(120, Level.gameTimeInSecond);
        Assert.Equal("2:00", Text("TimerView"));

        OpenDay(6, 1);
        Assert.Equal(180, Level.gameTimeInSecond);
    }

    [Fact]
    public void TheLoadoutSellsBoostsTakesThemBackAndGoClosesIt()
    {
        OpenDay(0, 2, 6000, 2);
        Assert.Equal("Chapter 1, Day 2", Text("titleText"));
        Assert.Equal("Earn 3000 to get the third star.", Text("objectiveText3"));
        // Turning the reputation boost on charges 5000, taking 6000 down to 1000, and updates the
        // saved money and the label at once.
        Run("tap ToggleRepBoost");
        Assert.True(Level.repBoostEnabled);
        Assert.Equal(1000, ES2.Load<int>("money0"));
        Assert.Equal("¥1000", Text("moneyText"));
        // A second tap refunds the reputation boost back to 6000, the ocha boost spends one of the
        // 2 diamonds, and the coin boost stays off with the wrong sound.
        Run("tap ToggleRepBoost", "tap ToggleOchaBoost", "tap ToggleCoinBoost");
        Assert.False(Level.repBoostEnabled);
        Assert.Equal(6000, ES2.Load<int>("money0"));
        Assert.True(Level.ochaBoostEnabled);
        Assert.False(Level.coinBoostEnabled);
        Assert.Equal(1, ES2.Load<int>("diamond0"));
        Assert.Contains("sound: wrong_sound", Output);

        Run("tap goButton", "wait 0.1");
        Assert.Null(Named("loadout"));
        Assert.True(Level.loadoutIsClosed);
    }

    [Fact]
    public void GuestsArriveOrderGrowImpatientAndLeaveAngry()
    {
        OpenDay(0, 2);
        StartDay();
        NormalCustomer first = WaitForCustomer();
        TapOn(first.gameObject);
        Run("wait 0.2");
        Assert.Equal("menu", first.GetComponent<tk2dSprite>().spriteName);
        Run("wait 5.5");
        Assert.True(first.hasOrdered);
        GameObject balloon = Named("OrderThumb(Clone)");
        // The order is mapped to its dish through the parallel recipeArray and recipeNameArray to
        // build the expected food sprite name.
        string dish = RecipeController.Instance.recipeNameArray[System.Array.IndexOf(RecipeController.Instance.recipeArray, first.customerOrder)];
        Assert.Equal("ramen_" + dish + "_" + first.orderBowlSize, balloon.transform.FindChild("Food").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("baloon1", balloon.GetComponent<tk2dSprite>().spriteName);

        // Patience runs in stages: 20 s later the guest is bored and the balloon shows its second
        // frame, and 12 s after that he is angry.
        Run("wait 20");
        Assert.Equal("idle_bored", first.GetComponent<tk2dSprite>().spriteName);
        Assert.Equal("baloon2", balloon.GetComponent<tk2dSprite>().spriteName);
        Run("wait 12");
        Assert.Equal("idle_angry", first.GetComponent<tk2dSprite>().spriteName);
        while (Level.reputation == 100f) Run("wait 0.02");
        // The loop above polls every 0.02 s until the angry guest's exit first lowers reputation
        // from 100, by one chapter-0 bar.
        Assert.Equal(100f - LevelData.Instance.singleBarLength[0], Level.reputation, 2);
    }

    [Fact]
    public void AtTimeUpTheLastOrdersAreServedThenTheDayEnds()
    {
        OpenDay(0, 2);
        StartDay();
        NormalCustomer guest = WaitForCustomer();
        Level.gameTimeInSecond = 2;
        // With 2 seconds left, up to 300 steps of 0.02 s (6 s) are allowed for the last-order
        // banner to slide down to y 0.
        for (int i = 0; i < 300 && Named("lastOrderText").transform.localPosition.y > 0.01f; i++) Run("wait 0.02");
        Assert.True(Level.isClosing);
        foreach (NormalCustomer seated in Customers())
        {
            TakeOrder(seated);
            Serve(seated);
        }
        // Served guests still eat and leave bowls, so the restaurant is not empty yet; the summary
        // appears only after they finish and the bowls are cleared.
        Assert.False(Level.restaurantIsEmpty);
        Run("wait 7");
        ClearDirtyBowls();
        Run("wait 0.5");
        Assert.NotNull(Named("SummaryScreen(Clone)"));
        Assert.Equal(1f, Time.timeScale);
        Run("tap OnPause");
        Assert.Null(Named("pauseScreen"));
    }

    [Fact]
    public void ReputationAtZeroEndsTheDayAndItsScreenRetriesOrLeaves()
    {
        OpenDay(0, 2);
        StartDay();
        // Sixty untended seconds drain reputation to zero; game over sets time scale to 0, so the
        // clock text holds over 2 more seconds.
        Run("wait 60");
        Assert.NotNull(Named("gameOverScreen"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, LevelData.Instance.numGameover);
        string clock = Text("TimerView");
        Run("wait 2");
        Assert.Equal(clock, Text("TimerView"));

        Run("tap OnReset", "wait 0.1");
        Assert.NotNull(Named("loadout"));
        Assert.Null(Named("gameOverScreen"));
        StartDay();
        Run("wait 60", "tap OnReturnMenu", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
        Assert.Equal(0, LevelData.Instance.numGameover);
    }

    [Fact]
    public void PauseStopsTheDayAndItsScreenResumesRetriesLeavesAndSavesTheSound()
    {
        OpenDay(0, 2);
        StartDay();
        Run("wait 1", "tap OnPause");
        string clock = Text("TimerView");
        Vector3 ready = Named("lastOrderText").transform.position;
        Run("wait 5");
        Assert.Equal(clock, Text("TimerView"));
        Assert.Equal(0f, Time.timeScale);
        // The music button mutes and saves 0 as the music volume.
        Run("tap musicButton");
        Assert.Equal(0f, ES2.Load<float>("musicVolume0"));
        Run("tap OnResume", "wait 2");
        Assert.NotEqual(clock, Text("TimerView"));

        Run("tap OnPause", "tap OnReset", "wait 0.1");
        Assert.NotNull(Named("loadout"));
        Assert.Equal(1f, Time.timeScale);
        Run("tap goButton", "wait 3", "tap OnPause", "tap OnReturnMenu", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
    }

    [Fact]
    public void OnANewspaperDayATapOnThePaperStartsTheDay()
    {
        OpenDay(0, 8);
        Run("tap goButton", "wait 3");
        Assert.Equal("monk-newspaper", SpriteOf("Newspaper(Clone)"));
        Assert.False(Level.gameIsStarted);
        Run("tap Newspaper(Clone)", "wait 3");
        Assert.Null(Named("Newspaper(Clone)"));
        Assert.True(Level.gameIsStarted);
    }

    [Fact]
    public void InTheLastChaptersReputationDrainsDuringTheDay()
    {
        OpenDay(5, 3);
        StartDay();
        float before = Level.reputation;
        Run("wait 2");
        // With nothing served, chapter 5 loses about 0.3 to 0.9 reputation over 2 seconds.
        Assert.InRange(before - Level.reputation, 0.3f, 0.9f);
    }

    [Fact]
    public void EachGuestsMoodMovesReputationByItsShareOfABar()
    {
        OpenDay(2, 2);
        float bar = LevelData.Instance.singleBarLength[2];
        Run("tap goButton", "wait 0.1");
        Level.reputation = 50;
        // Moods 3, 2 and 1 add bar/2, bar/3 and bar/6; from 50, mood 3 should give 50 + bar/2.
        foreach (int[] mood in new[] { new[] { 3, 2 }, new[] { 2, 3 }, new[] { 1, 6 } })
        {
            float before = Level.reputation;
            EventsManager.OnModifyRep(mood[0]);
            Assert.Equal(before + bar / mood[1], Level.reputation, 3);
        }
        // The reputation boost scales a gain by 1.5, so mood 3 adds bar/2 × 1.5.
        Level.repBoostEnabled = true;
        float boosted = Level.reputation;
        EventsManager.OnModifyRep(3);
        Assert.Equal(boosted + bar / 2 * 1.5f, Level.reputation, 3);
        // 95 plus a gain clamps at 100; then mood 0 takes a whole bar and OnReduceHalfHealth half
        // a bar, ending at 100 - 1.5 bars.
        Level.reputation = 95;
        EventsManager.OnModifyRep(3);
        Assert.Equal(100f, Level.reputation);
        EventsManager.OnModifyRep(0);
        Assert.Equal(100f - bar, Level.reputation, 3);
        EventsManager.OnReduceHalfHealth();
        Assert.Equal(100f - bar * 1.5f, Level.reputation, 3);
        // From exactly half a bar, OnReduceHalfHealth reaches 0 and opens game over.
        Level.reputation = bar / 2;
        EventsManager.OnReduceHalfHealth();
        Assert.Equal(0f, Level.reputation);
        Assert.NotNull(Named("gameOverScreen"));
    }

    [Fact]
    public void EachChapterHasItsSeatsAndASeatFreesOnlyWithoutGuestAndBowl()
    {
        for (int chapter = 0; chapter < 7; chapter++)
        {
            OpenDay(chapter, 2);
            CustomerSeat[] seats = Engine.Active().Select(go => go.GetComponent<CustomerSeat>()).Where(s => s != null).ToArray();
            // Chapters 0 to 6 seat 3, 4, 5, then 6 guests, numbered from 1 in scene order.
            Assert.Equal(new[] { 3, 4, 5, 6, 6, 6, 6 }[chapter], seats.Length);
            Assert.Equal(Enumerable.Range(1, seats.Length), seats.Select(s => s.seatNumber));
        }
        StartDay();
        CustomerSpawner spawner = Named("CustomerSpawner").GetComponent<CustomerSpawner>();
        // emptySeatList holds zero-based indices, so seat 3 is index 2; removing it first lets the
        // final Contains prove that the bowl removal added it back.
        spawner.emptySeatList.Remove(2);
        CustomerSeat third = spawner.customerSeats[2].GetComponent<CustomerSeat>();
        third.customerInSeat = 1;
        third.bowlInSeat = 1;
        EventsManager.RemoveCustomerFromSeat(3);
        Assert.DoesNotContain(2, spawner.emptySeatList);
        EventsManager.RemoveBowlFromSeat(3);
        Assert.Contains(2, spawner.emptySeatList);
    }

    [Fact]
    public void TheClockEndsTheDayAtOnceWhenEmptyAndOtherwiseClosesFirst()
    {
        OpenDay(0, 2);
        StartDay();
        // An empty restaurant at time-up goes straight to End without closing; otherwise Closing
        // waits until it empties.
        Level.gameTimeInSecond = 1;
        Level.restaurantIsEmpty = true;
        Run("wait 1");
        Assert.IsType<LevelController.End>(Level.CurrentState);
        Assert.False(Level.isClosing);

        OpenDay(0, 2);
        StartDay();
        Level.gameTimeInSecond = 1;
        Level.restaurantIsEmpty = false;
        Run("wait 1");
        Assert.IsType<LevelController.Closing>(Level.CurrentState);
        Level.restaurantIsEmpty = true;
        Run("wait 0.3");
        Assert.IsType<LevelController.End>(Level.CurrentState);
    }
}
