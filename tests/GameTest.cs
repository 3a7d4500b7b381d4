using System;
using System.IO;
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
        Assert.DoesNotContain("exception:", Output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
