using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The stand-in engine is one world: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes and typed commands, without its real-time pauses.</summary>
static class Game
{
    static Game()
    {
        EngineHost.PlayerPrefsFile = Path.Combine(Path.GetTempPath(), "christmas-board-tests-" + Guid.NewGuid() + ".json");
        Scenes.Register();
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Frames(2);
        EngineHost.Played.Clear();
    }

    /// <summary>Title, then Single player: the board with its eight bots.</summary>
    public static void SinglePlayer()
    {
        Load("MainScene");
        Do("click SinglePlayer", "wait 0.1");
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Frames(1 + Program.Run(command));
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            EngineHost.Frame();
    }

    /// <summary>Runs frames until the condition holds, for at most that many seconds of game time.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * Program.FramesPerSecond && !condition(); i++)
            EngineHost.Frame();
        Xunit.Assert.True(condition());
    }

    public static GamePlayer Player(string name)
    {
        return BaseGameController.Instance.CurrentPlayers.Find(p => p.PropertiesInstance.Name == name);
    }
}
