/*
 * Plays the title screen, from its splash to the main menu, and checks new and continued games,
 * profile slots, sound toggles, credits, the quit prompt, social posts, scenery taps, the
 * competition entry and the shared popup. Profiles are prepared as saved keys with the slot number
 * as suffix, and each test reads back scene names, on-screen texts and sprites, and saved keys.
 * Popups answer through buttons 0, 1 and 2, and the back key acts on whatever panel or popup is on
 * top.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MainMenuTests : GameTest
{
    /// <summary>
    /// Saves one profile slot as already played, with the given chapter, coins, diamonds and stars
    /// stored under keys ending in the slot number.
    /// </summary>
    static void SaveSlot(int slot, int chapter, int money, int diamond, int star)
    {
        ES2.Save(false, "firstTimePlay" + slot);
        ES2.Save(chapter, "chapter" + slot);
        ES2.Save(money, "money" + slot);
        ES2.Save(diamond, "diamond" + slot);
        ES2.Save(star, "star" + slot);
    }

    [Fact]
    public void ANewPlayerChoosesTheGirlAndGoesToTheStory()
    {
        OpenMenu();
        // A fresh save folder has no played profile, so no continue button appears.
        Assert.Null(GameObject.Find("continueButton"));
        Run("tap OnNewGame", "wait 1", "tap girlChar", "wait 1");
        Assert.Equal("chara-girl", SpriteOf("charImage"));
        Assert.Equal("Yumi", Text("nameText"));

        Run("tap goButton", "wait 0.1");
        Assert.Equal("RCCutscene", Application.loadedLevelName);
        Assert.Equal("girl", ES2.Load<string>("charGender0"));
        Assert.False(ES2.Load<bool>("firstTimePlay0"));
        // A new game starts at chapter 0, level 1, level index 0.
        Assert.Equal(new[] { 0, 1, 0 }, new[] { LevelData.Instance.chapter, LevelData.Instance.level, LevelData.Instance.levelIndex });
    }

    [Fact]
    public void AReturningPlayerIsWarnedBeforeStartingOver()
    {
        SaveSlot(0, 3, 500, 7, 12);
        OpenMenu();
        // With a played profile, pressing go asks before starting over and hides the go button
        // while the question is shown.
        Run("tap OnNewGame", "wait 1", "tap goButton", "wait 0.1");
        Assert.Equal("Starting a new game erases this profile's progress. Continue?", Text("popupText"));
        Assert.Null(GameObject.Find("goButton"));

        // Button 2 cancels: the popup closes, the go button comes back and the saved coins stay.
        Run("tap OnButton2Press", "wait 0.1");
        Assert.Null(GameObject.Find("PopUpScreen(Clone)"));
        Assert.NotNull(GameObject.Find("goButton"));
        Assert.Equal(500, ES2.Load<int>("money0"));

        // Button 0 confirms: the map loads with coins and diamonds reset to 0, and the character
        // is a boy because none was chosen this time.
        Run("tap goButton", "wait 0.1", "tap OnButton0Press", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
        Assert.Equal(0, ES2.Load<int>("money0"));
        Assert.Equal(0, ES2.Load<int>("diamond0"));
        Assert.Equal("boy", ES2.Load<string>("charGender0"));
    }

    [Fact]
    public void ContinueLoadsTheSavedGameIntoTheMap()
    {
        SaveSlot(0, 1, 250, 0, 4);
        OpenMenu();
        Run("tap continueButton", "wait 0.1");
        Assert.Equal("RCWorldMap", Application.loadedLevelName);
        Assert.Equal(250, GameData.Instance.money);
        Assert.Equal(1, GameData.Instance.chapter);
    }

    [Fact]
    public void ProfilesShowEachSlotAndTheChosenOneIsKept()
    {
        SaveSlot(0, 2, 300, 5, 9);
        ES2.Save(0f, "musicVolume1");
        OpenMenu();
        Run("tap profileButton", "wait 1");
        // The saved chapter 2 is listed as "Chapter 3", so the list shows the chapter plus one.
        Assert.Equal(new[] { "Profile 1", "Chapter 3", "300", "5", "9" },
            new[] { Text("ButtonTxt0"), Text("ChapterTxt0"), Text("MoneyTxt0"), Text("DiamondTxt0"), Text("StarsTxt0") });
        // An unused slot shows dash placeholders. The double space in the chapter text follows
        // from its empty chapter number.
        Assert.Equal(new[] { "Chapter  - ", " - ", " - ", " - " }, new[] { Text("ChapterTxt1"), Text("MoneyTxt1"), Text("DiamondTxt1"), Text("StarsTxt1") });

        // Choosing slot 1 applies that slot's music volume of 0, keeps its empty wealth and saves
        // the chosen index so that a restart returns to it.
        Run("tap OnProfile1", "wait 1");
        Assert.Equal("PROFILE 2", Text("ProfileText"));
        Assert.Null(GameObject.Find("continueButton"));
        Assert.Equal(0, GameData.Instance.diamond);
        Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
        Assert.Equal("music-off-button", SpriteOf("musicButton"));
        Assert.Equal(1, ES2.Load<int>("chosenPlayerIndex"));

        OpenMenu();
        Assert.Equal(1, GameData.Instance.PlayerIndex);
        Assert.Equal("PROFILE 2", Text("ProfileText"));
    }

    [Fact]
    public void TheSoundTogglesSwitchAndSurviveARestart()
    {
        OpenMenu();
        // Music is turned off once while sound is toggled twice, ending on again, and both states
        // survive the next start.
        Run("tap musicButton", "tap soundButton", "tap soundButton");
        Assert.Equal("music-off-button", SpriteOf("musicButton"));
        Assert.Equal("sound-on-button", SpriteOf("soundButton"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
        Assert.Equal(1f, AudioController.GetCategoryVolume("Sound"));

        OpenMenu();
        Assert.Equal("music-off-button", SpriteOf("musicButton"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("Music"));
    }

    [Fact]
    public void CreditsOpenAndTheBackKeyReturnsToTheMainPage()
    {
        OpenMenu();
        Run("tap OnCredits", "wait 1");
        Assert.NotNull(GameObject.Find("Credits(Clone)"));
        // The menu panel slides to x 1940 while the credits show and back to 0 when they close.
        Assert.Equal(1940f, GameObject.Find("menuPanel").transform.position.x);

        Run("back", "wait 1");
        Assert.Null(GameObject.Find("Credits(Clone)"));
        Assert.Equal(0f, GameObject.Find("menuPanel").transform.position.x);
        Assert.NotNull(GameObject.Find("exitButton"));

        Run("tap OnCredits", "wait 1", "tap backButton", "wait 1");
        Assert.Null(GameObject.Find("Credits(Clone)"));
    }

    [Fact]
    public void TheBackKeyOnTheMainPageAsksBeforeQuitting()
    {
        OpenMenu();
        Run("back");
        Assert.Equal("Quit the game?", Text("popupText"));
        // Button 2 dismisses the quit prompt without quitting.
        Run("tap OnButton2Press", "wait 0.1");
        Assert.Null(GameObject.Find("PopUpScreen(Clone)"));

        Run("back", "tap OnButton0Press");
        Assert.True(Engine.quitRequested);
        // The quit request also leaves the profile's coins written, even though this test saved
        // none beforehand.
        Assert.True(ES2.Exists("money0"));
    }

    [Fact]
    public void APostIsPrintedAndItsResultPopupCloses()
    {
        OpenMenu();
        Run("tap OnPostTwitter", "wait 0.2");
        Assert.Contains("twitter post: Just made", Output);
        Assert.Equal("Posted!", Text("popupText"));
        // A result popup has a single Close button, which is button 1.
        Assert.Equal("Close", GameObject.Find("OnButton1Press").GetComponentInChildren<tk2dTextMesh>().text);
        Run("tap OnButton1Press", "wait 0.1");
        Assert.Null(GameObject.Find("PopUpScreen(Clone)"));

        Run("tap OnPostFacebook", "wait 0.2");
        Assert.Contains("facebook post: link=", Output);
        Assert.Equal("Posted!", Text("popupText"));
        Run("back");
        Assert.Null(GameObject.Find("PopUpScreen(Clone)"));
    }

    [Fact]
    public void TheWindmillSpinsAndTheAntennaShakesBack()
    {
        OpenMenu();
        Run("tap windmill", "wait 0.1");
        // The windmill keeps its turn after the wait, while the antenna's shake settles back to an
        // angle of 0.
        float turned = GameObject.Find("windmill").transform.rotation.eulerAngles.z;
        Assert.True(turned > 0);
        Run("tap antenna", "wait 0.3");
        Assert.NotEqual(0f, GameObject.Find("antenna").transform.rotation.eulerAngles.z);
        Run("wait 1");
        Assert.Equal(0f, GameObject.Find("antenna").transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void TheCompetitionButtonsSetTheirLevelAndLoad()
    {
        OpenMenu();
        Run("tap OnCompetition", "wait 0.1");
        Assert.Equal("RCLoadingScreen", Application.loadedLevelName);
        // The competition is chapter 2, level 2, level index 21, loaded through the loading
        // screen.
        Assert.Equal(new[] { 2, 2, 21 }, new[] { LevelData.Instance.chapter, LevelData.Instance.level, LevelData.Instance.levelIndex });
        Assert.True(LevelData.Instance.isCompetition);
    }

    [Fact]
    public void ThePopupShowsOneTwoOrThreeButtonsAndSendsTheirCommands()
    {
        OpenMenu();
        List<string> actions = new List<string>();
        EventsManager.NotificationActionHandler record = a => actions.Add(a);
        EventsManager.onNotificationActionE += record;
        try
        {
            foreach (string[] labels in new[] { new[] { "A" }, new[] { "A", "B" }, new[] { "A", "B", "C" } })
            {
                // The popup prefab is created first so that the notification that follows has a
                // screen to fill. It is destroyed after each round.
                Object.Instantiate(Resources.Load("UI/PopUpScreen"));
                Dictionary<string, string> commands = new Dictionary<string, string>();
                foreach (string label in labels) commands.Add(label, "do" + label);
                EventsManager.OnNotification("text", commands);
                Run("wait 0.1");
                // One label uses the middle button only, and two labels use the outer buttons 0
                // and 2. Three labels fill all three buttons.
                string[] shown = labels.Length == 1 ? new[] { "OnButton1Press" } : labels.Length == 2 ? new[] { "OnButton0Press", "OnButton2Press" } : new[] { "OnButton0Press", "OnButton1Press", "OnButton2Press" };
                actions.Clear();
                for (int i = 0; i < shown.Length; i++)
                {
                    Assert.Equal(labels[i], GameObject.Find(shown[i]).GetComponentInChildren<tk2dTextMesh>().text);
                    Run("tap " + shown[i]);
                }
                // Each tap sends its label's command, in button order.
                Assert.Equal(System.Linq.Enumerable.Select(labels, l => "do" + l), actions);
                // The unused buttons are absent, so with two labels only button 1 is missing and
                // the count is 1.
                Assert.Equal(3 - shown.Length, System.Linq.Enumerable.Count(new[] { 0, 1, 2 }, i => GameObject.Find("OnButton" + i + "Press") == null));
                Object.Destroy(GameObject.Find("PopUpScreen(Clone)"));
                Run("wait 0.1");
            }
        }
        finally { EventsManager.onNotificationActionE -= record; }
    }
}
