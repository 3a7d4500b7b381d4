/*
 * Plays the dish-washing minigame with tap, drag and scrub commands and checks its intro, clock,
 * washing rules, grading and summary. OpenDishes saves a game with the first minigame unlocked and
 * enters it from the world map. Play then steps past the intro and tutorial and waits out ready
 * and go, so each test starts with the clock running. A bowl counts only when it is dragged from
 * the sink to a station after being scrubbed clean. Grade skips the play by setting the score and
 * a one-second game time, then reads the summary's stars.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DishesTests : GameTest
{
    /// <summary>One bowl from the spawner into the sink, scrubbed clean and dragged out onto a station.</summary>
    static readonly string[] Wash = { "drag BowlSpawner SinkController", "scrub bowl 12", "drag SinkController station1" };

    /// <summary>
    /// Where a bowl sits while it is in the sink; a drag that the game refuses leaves it here.
    /// </summary>
    static readonly Vector3 InSink = new Vector3(0, -80, 200);

    static DishesController Dishes { get { return DishesController.Instance; } }

    /// <summary>A saved game with the first chapter's minigame open, started from the world map's button.</summary>
    void OpenDishes(int money = 0)
    {
        SaveGame(money);
        ES2.Save(new[] { true }, "unlockedMiniGames0");
        OpenMap();
        // The half second lets the map's selection settle before the minigame button is tapped.
        Run("tap hakodate", "wait 0.5", "tap MinigameButton", "wait 0.1");
        Assert.Equal("RCDishes", Application.loadedLevelName);
    }

    /// <summary>Next past the intro panel and the tutorial, then ready and go.</summary>
    void Play()
    {
        // The first next leaves the intro panel and the second the tutorial; after the 3.5 seconds
        // the ready text is gone and the clock reads 0:59, as the intro test checks.
        Run("tap nextButton", "wait 0.3", "tap nextButton", "wait 3.5");
    }

    /// <summary>
    /// Turns m:ss into seconds; 0:57 gives 0 * 60 + 57 = 57.
    /// </summary>
    static int Seconds(string clock) { return int.Parse(clock.Split(':')[0]) * 60 + int.Parse(clock.Split(':')[1]); }

    [Fact]
    public void TheIntroAndTutorialGiveWayToReadyGoAndTheClock()
    {
        OpenDishes();
        Assert.Equal("Mini Game 1", Text("minigameText"));
        Assert.Equal("Wash 15 bowls clean before the time runs out!", Text("cleanText"));
        // The water appears only once go is shown.
        Assert.Null(GameObject.Find("water"));
        Run("tap nextButton", "wait 0.3");
        Assert.Null(GameObject.Find("loadout"));
        Assert.NotNull(GameObject.Find("tutorial"));
        Run("tap nextButton", "wait 2.2");
        Assert.Null(GameObject.Find("tutorial"));
        Assert.Null(GameObject.Find("nextButton"));
        Assert.Equal("start", SpriteOf("readyText"));
        // The clock holds at 1:00 while the ready text is up.
        Assert.Equal("1:00", Text("textTime"));
        Run("wait 1.3");
        Assert.Null(GameObject.Find("readyText"));
        Assert.Equal("tap_1", SpriteOf("faucetLeft"));
        Assert.NotNull(GameObject.Find("water"));
        Assert.Equal("0:59", Text("textTime"));
        Run("wait 1");
        Assert.Equal("0:58", Text("textTime"));

        // With chapter set to 1, the reset loads the second minigame, whose single next goes
        // straight to ready and go: 0.3 plus 2.7 seconds brings the clock to 0:59.
        LevelData.Instance.chapter = 1;
        Run("tap OnPause", "tap OnReset", "wait 0.1");
        Assert.Equal("Mini Game 2", Text("minigameText"));
        Run("tap nextButton", "wait 0.3");
        Assert.Null(GameObject.Find("nextButton"));
        Assert.Null(GameObject.Find("tutorial"));
        Run("wait 2.7");
        Assert.Equal("0:59", Text("textTime"));
    }

    [Fact]
    public void AWashedBowlDraggedOntoAStationIsCountedScoredAndStacked()
    {
        OpenDishes();
        Play();
        GameObject bowl = GameObject.Find("bowl");
        Run("drag BowlSpawner SinkController");
        Assert.Equal(InSink, bowl.transform.position);
        Assert.True(bowl.transform.FindChild("Sprite").GetComponent<MeshRenderer>().enabled);
        Assert.Equal("water_washing", SpriteOf("water"));
        // A bowl still dirty is refused by the station and stays in the sink.
        Run("drag SinkController station1");
        Assert.Equal(InSink, bowl.transform.position);
        Run("scrub bowl 12");
        Assert.True(Dishes.bowlIsClean);
        // A clean bowl dropped on the faucet also stays in the sink and is not counted.
        Run("drag SinkController faucetLeft");
        Assert.Equal(InSink, bowl.transform.position);
        Assert.Equal(0, Dishes.cleanBowlNum);

        string size = bowl.GetComponent<PlateController>().bowlSize;
        Run("drag SinkController station1");
        Assert.Equal(1, Dishes.cleanBowlNum);
        // Each clean bowl is worth 250 points, while textScore shows the count of bowls, not the
        // points.
        Assert.Equal(250, Dishes.score);
        Assert.Equal("1", Text("textScore"));
        Assert.False(Dishes.bowlInSink);
        Assert.Equal("water_normal", SpriteOf("water"));
        // The delivered bowl's own picture is hidden, and a clean copy of its size is drawn on the
        // stack.
        Assert.False(bowl.transform.FindChild("Sprite").GetComponent<MeshRenderer>().enabled);
        Assert.Equal("bowl" + size, SpriteOf("CleanBowl(Clone)"));
        // Each bowl size has its own stack, so the size read before delivery picks where the clean
        // copy must sit.
        Dictionary<string, Vector3> stacks = new Dictionary<string, Vector3>
        {
            { "big", new Vector3(-480, 0, 400) }, { "medium", new Vector3(-490, -100, 380) }, { "small", new Vector3(-500, -200, 360) },
        };
        Assert.Equal(stacks[size], GameObject.Find("CleanBowl(Clone)").transform.position);
    }

    [Fact]
    public void PauseHoldsTheClockResumeGoesOnAndResetStartsOver()
    {
        OpenDishes();
        Play();
        Run("wait 2", "tap OnPause");
        Assert.NotNull(GameObject.Find("pauseScreen"));
        string paused = Text("textTime");
        Run("wait 5");
        // While paused, five seconds pass without the clock moving.
        Assert.Equal(paused, Text("textTime"));
        Run("tap OnResume", "wait 3");
        Assert.Null(GameObject.Find("pauseScreen"));
        // After resuming, three seconds take exactly three seconds off the clock held at the
        // pause.
        Assert.Equal(Seconds(paused) - 3, Seconds(Text("textTime")));

        Run("tap OnPause", "tap OnReset", "wait 5");
        Assert.Equal("RCDishes", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("loadout"));
        Assert.Equal("1:00", Text("textTime"));
        // Time scale is back to 1 after a reset from pause.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AtZeroTheSummaryGradesPaysSavesAndLeadsOn()
    {
        OpenDishes(1000);
        Play();
        // Eleven bowls at 250 points give 2750, which grades two stars in chapter 0; the score is
        // added to the saved 1000 yen, giving 3750.
        for (int i = 0; i < 11; i++) Run(Wash);
        Run("wait 60");
        Assert.NotNull(GameObject.Find("summaryScreen"));
        Assert.Equal(new[] { "2750", "11", "¥3750" }, new[] { Text("score1"), Text("score2"), Text("totalMoney") });
        Assert.Equal("good_job", SpriteOf("topText"));
        Assert.Equal(3750, ES2.Load<int>("money0"));
        Assert.Equal(2, ES2.Load<int>("star0"));
        Assert.Equal(2, ES2.LoadArray<int>("minigameStarCollected0")[0]);

        // Two of the three shares pay 275 each: the repeated Facebook post adds nothing, so money
        // goes from 3750 to 4300.
        Run("tap OnPostFacebook", "wait 0.1", "tap OnButton1Press", "tap OnPostFacebook", "wait 0.1", "tap OnButton1Press");
        Run("tap OnPostTwitter", "wait 0.2", "tap OnButton1Press");
        Assert.Equal(3750 + 275 + 275, GameData.Instance.money);
        Assert.Equal("¥4300", Text("totalMoney"));

        Run("tap OnReturnMenu", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
        Run("wait 3", "tap hakodate", "wait 0.5", "tap MinigameButton", "wait 0.1");
        Play();
        // A retry after a game with no bowls washed reloads the minigame and leaves the two saved
        // stars as they were.
        Run("wait 60", "tap OnRetry", "wait 0.1");
        Assert.Equal("RCDishes", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("loadout"));
        Assert.Equal(2, ES2.Load<int>("star0"));
        Play();
        Run("wait 60", "tap OnNextLevel", "wait 0.1");
        Assert.Equal("RCGame", Application.loadedLevelName);
        // Next level leads into the restaurant at chapter 0, level 6, level index 5.
        Assert.Equal(new[] { 0, 6, 5 }, new[] { LevelData.Instance.chapter, LevelData.Instance.level, LevelData.Instance.levelIndex });
    }

    [Fact]
    public void TheBowlsPictureFollowsItsDirtinessPhase()
    {
        OpenDishes();
        Play();
        Run("drag BowlSpawner SinkController");
        string size = GameObject.Find("bowl").GetComponent<PlateController>().bowlSize;
        List<string> pictures = new List<string>();
        for (int i = 0; i < 10; i++)
        {
            Assert.False(Dishes.bowlIsClean);
            Run("scrub bowl 2");
            pictures.Add(SpriteOf("Sprite"));
        }
        // The phase drops from 3 to 0, three scrubs per phase, and the picture's name joins bowl,
        // size and phase, for example bowl_medium_2; the bowl is clean only after the tenth scrub.
        Assert.Equal(new[] { 3, 3, 3, 2, 2, 2, 1, 1, 1, 0 }.Select(phase => "bowl_" + size + "_" + phase), pictures);
        Assert.True(Dishes.bowlIsClean);
    }

    /// <summary>The stars for a score at the end of a chapter's minigame, and the stars then saved.</summary>
    int[] Grade(int chapter, int score, int saved)
    {
        GameData.Instance.minigameStarCollected[chapter] = saved;
        GameData.Instance.star = saved;
        LevelData.Instance.chapter = chapter;
        Application.LoadLevel("RCDishes");
        Run("wait 0.1");
        Dishes.score = score;
        // A game time of 1 ends the clock a second after go; chapter 0 shows a tutorial, so it
        // needs a second next.
        Dishes.gameTime = 1;
        Run("tap nextButton", "wait 0.3");
        if (chapter == 0) Run("tap nextButton");
        Run("wait 8");
        // Counts the star highlights on screen, which must agree with the summary's totalStars.
        int popped = new[] { "bright1", "bright2", "bright3" }.Count(name => GameObject.Find(name) != null);
        Assert.Equal(GameObject.Find("summaryScreen").GetComponent<DishesSummaryScreen>().totalStars, popped);
        // Returns the stars shown, the stars then saved for the chapter and the overall star
        // count.
        return new[] { popped, GameData.Instance.minigameStarCollected[chapter], GameData.Instance.star };
    }

    [Fact]
    public void StarsAreGradedAgainstTheChaptersGoalAndOnlyGainsAreAdded()
    {
        OpenMenu();
        // In chapter 0, 1250 earns no star, 1500 and 2500 one, 2750 two, and 3750 or more three;
        // chapter 3 needs 6250 for three.
        Assert.Equal(new[] { 0, 0, 0 }, Grade(0, 1250, 0));
        Assert.Equal(new[] { 1, 1, 1 }, Grade(0, 1500, 0));
        Assert.Equal(new[] { 1, 1, 1 }, Grade(0, 2500, 0));
        Assert.Equal(new[] { 2, 2, 2 }, Grade(0, 2750, 0));
        Assert.Equal(new[] { 3, 3, 3 }, Grade(0, 3750, 0));
        Assert.Equal(new[] { 3, 3, 3 }, Grade(0, 3800, 0));
        Assert.Equal(new[] { 2, 2, 2 }, Grade(3, 6000, 0));
        Assert.Equal(new[] { 3, 3, 3 }, Grade(3, 6250, 0));
        // Three stars over one saved raises the chapter to 3 and adds only the gain of 2 to the
        // total, from 1 to 3.
        Assert.Equal(new[] { 3, 3, 3 }, Grade(2, 5250, 1));
        // A worse result keeps the saved best: one star is shown, but the chapter stays at 2 and
        // the total is not lowered.
        Assert.Equal(new[] { 1, 2, 2 }, Grade(2, 2000, 2));
    }

    [Fact]
    public void OnlyBowlsFinishedOnAStationAreCounted()
    {
        OpenDishes();
        Play();
        Run(Wash);
        // The second bowl, clean but dropped on the faucet, stays in the sink uncounted until it
        // is dragged to station2.
        Run("drag BowlSpawner SinkController", "scrub bowl 12", "drag SinkController faucetLeft");
        Assert.Equal(1, Dishes.cleanBowlNum);
        Assert.Equal(InSink, GameObject.Find("bowl").transform.position);
        Run("drag SinkController station2");
        Assert.Equal(2, Dishes.cleanBowlNum);
        Assert.Equal(500, Dishes.score);
    }

    [Fact]
    public void ATapOnTheSpawnerLeavesALaterDragElsewhereAlone()
    {
        OpenDishes();
        Play();
        // A tap on the spawner starts no drag, so a later drag from the faucet to the sink leaves
        // the bowl at the spawner.
        Run("tap BowlSpawner", "drag faucetLeft SinkController");
        Assert.False(Dishes.bowlInSink);
        Assert.Equal(GameObject.Find("BowlSpawner").transform.position, GameObject.Find("bowl").transform.position);
    }

    [Fact]
    public void AScrubEndingOffTheSinkLeavesALaterDragElsewhereAlone()
    {
        OpenDishes();
        Play();
        Run("drag BowlSpawner SinkController", "scrub bowl 9", "drag SinkController faucetLeft");
        Assert.True(Dishes.bowlIsClean);
        // A drag starting at the faucet does not carry the clean bowl out of the sink to the
        // station.
        Run("drag faucetLeft station1");
        Assert.Equal(0, Dishes.cleanBowlNum);
        Assert.Equal(InSink, GameObject.Find("bowl").transform.position);
    }
}
