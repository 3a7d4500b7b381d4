/*
 * Boots the game from the splash scene with Host.Start and checks what GameData loads: new-game
 * defaults with no save, a chosen player's saved progress and volumes, and the move of an old
 * unsuffixed save into slot 0.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SplashTests : GameTest
{
    [Fact]
    public void BootWithNoSaveGivesNewGameValuesThenTheTapOpensTheMenu()
    {
        Host.Start();
        GameData data = GameData.Instance;
        Assert.Equal(0, data.PlayerIndex);
        Assert.Equal(0, data.money);
        // Seventy days, ten per chapter, start locked except each chapter's first day.
        Assert.Equal(Enumerable.Range(0, 70).Select(i => i % 10 == 0), data.unlockedLevels);
        Assert.Contains("music: main_menu", Output);

        Run("tap OnStartGame", "wait 1");
        Assert.Equal("RCMainMenu", Application.loadedLevelName);
        // The same GameData instance survives the scene change.
        Assert.Same(data, GameData.Instance);
    }

    [Fact]
    public void BootBringsBackTheChosenPlayersSave()
    {
        Host.Start();
        GameData data = GameData.Instance;
        data.PlayerIndex = 1;
        data.money = 4321;
        data.unlockedLevels[3] = true;
        data.unlockedItems[2][4, 3] = true;
        data.purchasedItems[7][1, 2] = true;
        data.musicVolume = 0.25f;
        data.soundVolume = 0f;
        data.SaveProgress();
        data.SaveVolume();
        data.SaveChosenPlayerIndex();

        // A second Host.Start reloads everything from what was saved, and the volumes reach the
        // audio categories.
        Host.Start();
        data = GameData.Instance;
        Assert.Equal(1, data.PlayerIndex);
        Assert.Equal(4321, data.money);
        Assert.True(data.unlockedLevels[3]);
        Assert.False(data.unlockedLevels[4]);
        Assert.True(data.unlockedItems[2][4, 3]);
        Assert.True(data.purchasedItems[7][1, 2]);
        Assert.False(data.purchasedItems[7][1, 3]);
        Assert.Equal(0.25f, data.musicVolume);
        Assert.Equal(0.25f, AudioController.GetCategoryVolume("Music"));
        Assert.Equal(0f, AudioController.GetCategoryVolume("Sound"));
    }

    [Fact]
    public void ASaveFromVersionOneIsMovedIntoSlotZero()
    {
        // Keys without a slot suffix under version 1.0 are copied to slot-0 keys, player 0 is
        // chosen and the stored version is rewritten.
        ES2.Save("1.0", "appVersion");
        ES2.Save(777, "money");
        ES2.Save(2, "chapter");

        Host.Start();
        Assert.Contains("Data transfer finished.", Output);
        Assert.Equal(777, GameData.Instance.money);
        Assert.Equal(2, ES2.Load<int>("chapter0"));
        Assert.Equal(0, ES2.Load<int>("chosenPlayerIndex"));
        Assert.Equal("1.6.8", ES2.Load<string>("appVersion"));
    }

    [Fact]
    public void ANewerSaveIsNotMoved()
    {
        // A save marked 1.1 is left unmoved, so the game starts with no money.
        ES2.Save("1.1", "appVersion");
        ES2.Save(777, "money");

        Host.Start();
        Assert.Contains("Transfer will not be performed.", Output);
        Assert.Equal(0, GameData.Instance.money);
        Assert.False(ES2.Exists("money0"));
    }
}
