using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's scene, loaded once in this process with its own player prefs, for the tests that
/// call the game's classes directly. The game's singletons live as long as the process.
/// </summary>
public class GameScene
{
    public GameScene()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json"));
        capture(() =>
        {
            Program.load();
            frames(25);
        });
    }

    public static void frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame();
        }
    }

    /// <summary>
    /// What the action wrote to standard output and error.
    /// </summary>
    public static string capture(Action action)
    {
        TextWriter output = Console.Out;
        TextWriter errors = Console.Error;
        StringWriter writer = new StringWriter();
        Console.SetOut(writer);
        Console.SetError(writer);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(errors);
        }
        return writer.ToString();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameScene>
{
}
