using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays in a fresh save folder, with what the game prints caught for its checks.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string saveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", saveDir);
        Console.SetOut(output);
    }

    protected string Output { get { return output.ToString(); } }

    /// <summary>Runs the typed commands and checks that no script threw.</summary>
    protected void Run(params string[] commands)
    {
        foreach (string command in commands) Host.Run(command);
        Assert.False(Output.Contains("exception:"), Output);
    }

    /// <summary>Starts the game and taps through the splash into the main menu.</summary>
    protected void OpenMenu()
    {
        Host.Start();
        Run("tap OnStartGame", "wait 1");
    }

    /// <summary>A saved game (not a first play) with the given coins, diamonds and open chapters.</summary>
    protected static void SaveGame(int money = 0, int diamond = 0, int lastChapter = 0)
    {
        ES2.Save(false, "firstTimePlay0");
        ES2.Save(money, "money0");
        ES2.Save(diamond, "diamond0");
        bool[] open = new bool[7];
        for (int i = 0; i <= lastChapter; i++) open[i] = true;
        ES2.Save(open, "unlockedChapters0");
        ES2.Save(open, "purchasedResto0");
    }

    /// <summary>Continues the saved game into the world map and lets its clouds part.</summary>
    protected void OpenMap()
    {
        OpenMenu();
        Run("tap continueButton", "wait 3");
    }

    protected static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

    protected static string SpriteOf(string name) { return GameObject.Find(name).GetComponent<tk2dSprite>().spriteName; }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
