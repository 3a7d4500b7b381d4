/*
 * Opens the world map from a saved game and checks how saved stars, open chapters and open days
 * shape the map, its dialogs and where taps lead. The local OpenMap saves the game, then
 * overwrites the total stars before continuing into the map. Days use flat 70-entry arrays with
 * ten slots per chapter, so a city's dialog must read only its own chapter's slots. Dialogs open
 * and close through taps, a simulated back key and timed waits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldMapTests : GameTest
{
    /// <summary>A saved game with the given stars and open chapters, continued into the map.</summary>
    void OpenMap(int stars, int lastChapter = 0)
    {
        SaveGame(0, 0, lastChapter);
        ES2.Save(stars, "star0");
        OpenMap();
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
    }

    /// <summary>
    /// Looks the child up under a parent found by name; a missing child ends in a null reference.
    /// </summary>
    static GameObject Child(string parent, string name) { return GameObject.Find(parent).transform.FindChild(name).gameObject; }

    [Fact]
    public void TheMapShowsTheStarsAndWhichCitiesAreOpen()
    {
        OpenMap(15);
        Assert.Equal("15", Text("totalStarsText"));
        // Hakodate is open: white, titled, no arrow. Kitakata's gate of 15 is met, so it is dark
        // with an arrow. Fukuoka's gate of 45 is out of reach, so it has no arrow.
        Assert.Equal(Color.white, GameObject.Find("hakodate").GetComponent<tk2dSprite>().color);
        Assert.False(Child("hakodate", "arrow").activeSelf);
        Assert.True(Child("hakodate", "titleText").activeSelf);
        Assert.Equal(Color.black, Child("kitakata", "house").GetComponent<tk2dSprite>().color);
        Assert.False(Child("kitakata", "titleText").activeSelf);
        Assert.True(Child("kitakata", "arrow").activeSelf);
        Assert.False(Child("fukuoka", "arrow").activeSelf);
    }

    [Fact]
    public void AnOpenCityListsItsDaysWithTheirStars()
    {
        // Slot 10 is chapter 1's first day and is not counted. 3 + 2 day stars plus the one
        // minigame star give 6.
        ES2.Save(new[] { 3, 2, 0, 0, 0, 0, 0, 0, 0, 0, 1 }, "levelStarCollected0");
        ES2.Save(new[] { true, true, true }, "unlockedLevels0");
        ES2.Save(new[] { 1 }, "minigameStarCollected0");
        OpenMap(6);
        Run("tap hakodate", "wait 0.5");
        Assert.Equal("6 / 33", Text("chapterStarText"));
        Assert.Equal(3, GameObject.Find("Day1").transform.children.Count(t => t.name.StartsWith("star") && t.gameObject.activeSelf));
        Assert.Equal(2, GameObject.Find("Day2").transform.children.Count(t => t.name.StartsWith("star") && t.gameObject.activeSelf));
        // Day3 is open but unplayed; Day4 is locked with its text hidden.
        Assert.Equal("block1", SpriteOf("Day3"));
        Assert.Equal("locked-level", SpriteOf("Day4"));
        Assert.False(Child("Day4", "text").activeSelf);

        // Tapping a locked day keeps the player on the map.
        Run("tap Day4", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
    }

    [Fact]
    public void AShortSavedMinigameStarListStillOpensALaterCity()
    {
        // The one-entry minigame list does not cover chapter 1's entry, yet the city opens and
        // counts 0.
        ES2.Save(new[] { 1 }, "minigameStarCollected0");
        OpenMap(15, 1);
        Run("tap kitakata", "wait 0.5");
        Assert.Equal("0 / 33", Text("chapterStarText"));
    }

    [Fact]
    public void AnOpenDayIsSavedAndPlayedAfterItsStoryOrLoadingScreen()
    {
        ES2.Save(new[] { true, true }, "unlockedLevels0");
        OpenMap(0);
        Run("tap hakodate", "wait 0.5", "tap Day2", "wait 0.1");
        Assert.Equal("RCLoadingScreen", Application.loadedLevelName);
        // Day 2 goes through the loading screen with chapter 0, level 2 and slot 1 set. Day 1 goes
        // to the cutscene instead.
        Assert.Equal(new[] { 0, 2, 1 }, new[] { LevelData.Instance.chapter, LevelData.Instance.level, LevelData.Instance.levelIndex });
        Assert.True(ES2.Exists("levelHighScore0"));

        OpenMap(0);
        Run("tap hakodate", "wait 0.5", "tap Day1", "wait 0.1");
        Assert.Equal("RCCutscene", Application.loadedLevelName);
    }

    [Fact]
    public void ALockedCityAsksForStarsThenSellsItsRestaurant()
    {
        OpenMap(15);
        Run("tap fukuoka", "wait 0.5");
        // 15 stars fall short of Fukuoka's 45, so no buy button appears.
        Assert.Equal("You need 45 stars to open this city.", Text("requiredStarText"));
        Assert.Null(GameObject.Find("buyButton"));
        Run("tap closeButton", "wait 0.1", "tap kitakata", "wait 0.5");
        Assert.Null(GameObject.Find("requiredStarObj"));

        // Buying saves both the chapter and its restaurant as owned, lights the city, closes the
        // dialog and shows its postcard.
        Run("tap buyButton", "wait 1");
        Assert.True(ES2.LoadArray<bool>("unlockedChapters0")[1]);
        Assert.True(ES2.LoadArray<bool>("purchasedResto0")[1]);
        Assert.Equal(Color.white, Child("kitakata", "house").GetComponent<tk2dSprite>().color);
        Assert.True(Child("kitakata", "titleText").activeSelf);
        Assert.Null(GameObject.Find("ChapterSelect(Clone)"));
        Assert.Equal("postcard_kitakata", SpriteOf("postcard"));
    }

    [Fact]
    public void DialogsCloseByButtonOrBackKeyAndBackOnTheMapLeavesIt()
    {
        OpenMap(0);
        Run("tap kitakata", "wait 0.5", "tap closeButton", "wait 0.1");
        Assert.Null(GameObject.Find("ChapterSelect(Clone)"));
        Run("tap hakodate", "wait 0.5", "tap backButton", "wait 0.1");
        Assert.Null(GameObject.Find("LevelDialog(Clone)"));
        // The waits between dialogs give the map time before the next tap.
        Run("wait 3", "tap hakodate", "wait 0.5", "back", "wait 0.1");
        Assert.Null(GameObject.Find("LevelDialog(Clone)"));
        Assert.Equal("RCWorldMap", Application.loadedLevelName);

        // With no dialog open, back leaves the map for the main menu.
        Run("wait 3", "back", "wait 0.1");
        Assert.Equal("RCMainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void TheMapsSoundTogglesAreSaved()
    {
        OpenMap(0);
        // Both toggles turn their volume to zero, save it and apply it to the Sound category.
        Run("tap musicButton", "tap soundButton");
        Assert.Equal("music-off-button", SpriteOf("musicButton"));
        Assert.Equal(0f, ES2.Load<float>("musicVolume0"));
        Assert.Equal(0f, ES2.Load<float>("soundVolume0"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("Sound"));
    }

    [Fact]
    public void TheDishesGameOpensOnlyOnceUnlocked()
    {
        OpenMap(0);
        Run("tap hakodate", "wait 0.5", "tap MinigameButton", "wait 0.1");
        Assert.Equal("locked-level", SpriteOf("MinigameButton"));
        Assert.Equal("RCWorldMap", Application.loadedLevelName);

        ES2.Save(new[] { true }, "unlockedMiniGames0");
        OpenMap(0);
        Run("tap hakodate", "wait 0.5", "tap MinigameButton", "wait 0.1");
        Assert.Equal("RCDishes", Application.loadedLevelName);
    }

    [Fact]
    public void TheScrollBarFollowsTheCameraAlsoOnceReenabled()
    {
        OpenMap(0);
        GameObject scrollBar = GameObject.Find("scrollBar");
        // Camera height 500 puts the bar at 0 and 1000 puts it at 200. The second check comes
        // after the bar is switched off and on, so following must resume.
        GameObject.Find("Main Camera").transform.position = new Vector3(0, 500, 0);
        Run("wait 0.1");
        Assert.Equal(0f, scrollBar.transform.position.y);
        scrollBar.SetActive(false);
        Run("wait 0.1");
        scrollBar.SetActive(true);
        GameObject.Find("Main Camera").transform.position = new Vector3(0, 1000, 0);
        Run("wait 0.1");
        Assert.Equal(200f, scrollBar.transform.position.y);
    }

    [Fact]
    public void EachCitySellsOnlyFromItsStarGate()
    {
        string[] cities = { "kitakata", "fukuoka", "sapporo", "tokyo" };
        int[] gates = { 15, 45, 85, 120 };
        for (int i = 0; i < cities.Length; i++)
        {
            // Each city is tried one star below its gate and exactly at it, with the chapter
            // before it as the last one open.
            foreach (int stars in new[] { gates[i] - 1, gates[i] })
            {
                OpenMap(stars, i);
                Run("tap " + cities[i], "wait 0.5");
                Assert.Equal(stars >= gates[i], GameObject.Find("buyButton") != null);
                // For whole numbers this is the same gate as the buy button's.
                Assert.Equal(stars > gates[i] - 1, Child(cities[i], "arrow").activeSelf);
            }
        }
    }

    [Fact]
    public void DaysOpenAndCountStarsInTheirOwnChaptersSlots()
    {
        // Chapter 2 uses slots 20 to 29. The 3 stars in slot 11 belong to chapter 1 and must not
        // count toward Fukuoka's 4.
        bool[] levels = new bool[70];
        int[] stars = new int[70];
        levels[20] = levels[21] = true;
        stars[20] = 3;
        stars[21] = 1;
        stars[11] = 3;
        ES2.Save(levels, "unlockedLevels0");
        ES2.Save(stars, "levelStarCollected0");
        OpenMap(45, 2);
        Run("tap fukuoka", "wait 0.5");
        Assert.Equal("4 / 33", Text("chapterStarText"));
        Assert.Equal(new[] { "block1", "block1", "locked-level" }, new[] { SpriteOf("Day1"), SpriteOf("Day2"), SpriteOf("Day3") });
        Run("tap Day2", "wait 0.1");
        // Fukuoka's Day2 maps to slot 21.
        Assert.Equal(21, LevelData.Instance.levelIndex);
        Assert.Equal(2, LevelData.Instance.chapter);
    }
}
