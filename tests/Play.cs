using System;
using System.IO;
using System.Linq;
using Ixmerel.Common;
using Ixmerel.Common.Interfaces;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Unity's static state (scene, time, input, prefs) is global.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, from a first start, and plays it through the host's commands.
/// </summary>
public static class Play
{
    public static GameManager Start()
    {
        PlayerPrefs.DeleteAll();
        return Restart();
    }

    /// <summary>A first start, then the given level built as the main menu builds it.</summary>
    public static GameManager StartAt(int level)
    {
        GameManager manager = Start();
        manager.DataManager.GetPlayerData().Data.currentLevel = level;
        manager.GameStateManager.SetCurrentState(GameState.MainMenu);
        return manager;
    }

    /// <summary>Runs the action with the ads stand-in's setting MOBILE_ADS ("no-fill" or "click").</summary>
    public static void WithAds(string setting, Action action)
    {
        Environment.SetEnvironmentVariable("MOBILE_ADS", setting);
        try
        {
            action();
        }
        finally
        {
            Environment.SetEnvironmentVariable("MOBILE_ADS", null);
        }
    }

    /// <summary>A new start that keeps the saved data.</summary>
    public static GameManager Restart()
    {
        Scene.Load(true);
        EngineLoop.RunFrame(Program.FrameSeconds);
        return GameManager.Instance;
    }

    /// <summary>Runs host commands and returns what the game printed.</summary>
    public static string Run(params string[] commands) => Output(() =>
    {
        foreach (string command in commands) Program.Execute(command);
    });

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Holds the screen until the condition holds; false when the time runs out first.</summary>
    public static bool HoldUntil(Func<bool> condition, float seconds = 30)
    {
        Input.SetMouse(true, Scene.ScreenCenter);
        for (float t = 0; t < seconds && !condition(); t += Program.FrameSeconds) EngineLoop.RunFrame(Program.FrameSeconds);
        Input.SetMouse(false, Scene.ScreenCenter);
        return condition();
    }

    public static T Find<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>().First(c => Program.Name(c.gameObject) == name);

    public static bool Shown(string name) => Object.FindObjectsOfType<Component>().Any(c => Program.Name(c.gameObject) == name);

    public static PlayerCarController Car => Object.FindObjectOfType<PlayerCarController>();

    public static int Gold => GameManager.Instance.DataManager.GetCurrency().Data.GetCurrencyByID(1).amount;

    public static GameState State => GameManager.Instance.GameStateManager.GetCurrentState();

    public static int Level => GameManager.Instance.DataManager.GetPlayerData().Data.currentLevel;
}

public static class Fields
{
    /// <summary>Sets a serialized field, private ones included, as the inspector would.</summary>
    public static T Set<T>(this T target, string field, object value)
    {
        Scene.Field(target, field).SetValue(target, value);
        return target;
    }

    public static object Get(this object target, string field) => Scene.Field(target, field).GetValue(target);
}
