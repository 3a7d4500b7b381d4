/*
 * Plays the first-day tutorial through scripted taps and drags, then checks which step the
 * tutorial controller is in and which numbered instruction hints are active. At waits one tick
 * before checking, so each check sees the step after the preceding action has been handled. The
 * first test also makes wrong moves at several steps and expects them not to advance. The second
 * sets each step's public flag by reflection, in order, to show that the flag alone moves the step
 * on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using T = TutorialController;

public class TutorialTests : RestaurantTest
{
    static T Tutorial { get { return T.Instance; } }

    /// <summary>After the next tick: the tutorial's step and the hints on screen.</summary>
    void At(Type step, params int[] hints)
    {
        Run("wait 0.2");
        Assert.IsType(step, Tutorial.CurrentState);
        // Hint names are compared as an ordered sequence, so a missing or an extra active hint
        // both fail.
        Assert.Equal(hints.Select(i => "tutorialInstructions" + i), Engine.Active().Select(go => go.name).Where(n => n.StartsWith("tutorialInstructions")));
    }

    [Fact]
    public void ANewPlayersFirstDayWalksThroughEveryStepThenOpensTheDay()
    {
        OpenMenu();
        Run("tap OnNewGame", "wait 1", "tap goButton", "wait 0.5", "tap OnSkip", "wait 2");
        Assert.Equal("RCGame", Application.loadedLevelName);
        Assert.Null(Named("goButton"));
        Assert.NotNull(Named("chefImage"));
        At(typeof(T.GiveMenu), 1);
        Run("drag smallBowls table", "tap OnDrinkButtonPress", "tap Girl(Clone)", "wait 5.5");
        // The drink button tapped during the menu step must not open the tray.
        Assert.False(Level.trayIsOpened);
        At(typeof(T.DragBowl), 0, 2);
        // Large and medium bowls must be refused; only the small bowl reaches the table.
        Run("drag largeBowls table", "drag mediumBowls table");
        Assert.Null(BowlOnTable);
        Run("drag smallBowls table");
        Bowl bowl = BowlOnTable.GetComponent<Bowl>();
        At(typeof(T.DragNoodle), 0, 3);
        // In each ingredient step the earlier drags use slots that must not advance it.
        Run("drag slot1 Bowl(Clone)", "drag slot7 Bowl(Clone)", "drag slot0 Bowl(Clone)");
        At(typeof(T.DragBeef), 0, 4);
        Run("drag slot2 Bowl(Clone)", "drag slot1 Bowl(Clone)", "drag slot1 Bowl(Clone)");
        At(typeof(T.DragSoup), 0, 5);
        Run("drag slot0 Bowl(Clone)", "drag slot6 Bowl(Clone)", "drag slot7 Bowl(Clone)");
        // The finished bowl must equal the second recipe.
        Assert.Equal(RecipeController.Instance.recipeArray[1], bowl.ramenOrder);
        At(typeof(T.DragRamen), 6);
        Run("drag Bowl(Clone) Girl(Clone)");
        At(typeof(T.TapTray), 7);
        Run("tap OnDrinkButtonPress");
        At(typeof(T.MakeDrink), 8);
        Run("drag ocha Girl(Clone)", "tap drink2", "tap drink3", "wait 1.2");
        Assert.Equal(0, Named("drink2").GetComponent<DrinkSlots>().ingredientQuantity);
        At(typeof(T.DragDrink), 9);
        Run("drag drink3 Girl(Clone)");
        At(typeof(T.CleanTable), 10);
        // The wait lets the guest finish before the dirty bowl is tapped.
        Run("wait 6", "tap Bowl(Clone)");
        At(typeof(T.TrashRamen), 11);
        Assert.False(Level.trayIsOpened);
        Run("drag Bowl(Clone) trashCan");
        At(typeof(T.PurchaseStock), 12);
        // Tapping the last hint itself ends the tutorial.
        Run("tap tutorialInstructions12");
        At(typeof(T.TutorialEnd));
        Assert.Null(Named("chefImage"));

        // The tutorial hands back to a normal day: the level is in Begin, with the tutorial off,
        // under 120 seconds on the clock and guests present.
        Run("wait 3.5");
        Assert.IsType<LevelController.Begin>(Level.CurrentState);
        Assert.False(Level.isTutorial);
        Assert.True(Level.gameTimeInSecond < 120);
        Assert.NotEmpty(Customers());
    }

    [Fact]
    public void AStepMovesOnOnlyWhenItsFlagIsSet()
    {
        OpenMenu();
        Run("tap OnCompetitionTutorial", "wait 1.5");
        // flags[i] moves steps[i] to steps[i+1], so steps holds one entry more than flags.
        string[] flags = { "customerHasOrdered", "bowlHasDragged", "noodleHasDragged", "beefHasDragged", "soupHasDragged", "ramenHasDragged", "trayHasOpened", "drinkHasCreated", "drinkHasServed", "tableHasCleaned", "trashHasShown", "restockHasShown" };
        Type[] steps = { typeof(T.GiveMenu), typeof(T.DragBowl), typeof(T.DragNoodle), typeof(T.DragBeef), typeof(T.DragSoup), typeof(T.DragRamen), typeof(T.TapTray), typeof(T.MakeDrink), typeof(T.DragDrink), typeof(T.CleanTable), typeof(T.TrashRamen), typeof(T.PurchaseStock), typeof(T.TutorialEnd) };
        for (int i = 0; i < flags.Length; i++)
        {
            Run("wait 1");
            Assert.IsType(steps[i], Tutorial.CurrentState);
            // The field is found by name, so a renamed flag makes GetField return null and
            // SetValue throw.
            typeof(T).GetField(flags[i]).SetValue(Tutorial, true);
            Run("wait 0.2");
            Assert.IsType(steps[i + 1], Tutorial.CurrentState);
        }
    }
}
