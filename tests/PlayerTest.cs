using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player on a fresh data folder and reads what the game logs.</summary>
public abstract class PlayerTest : IDisposable
{
    protected readonly string data = Directory.CreateTempSubdirectory("picker").FullName;
    protected readonly List<string> log = new List<string>();

    protected PlayerTest()
    {
        Application.logMessageReceived += Logged;
        MoPubManager.fill = AdFill.Fill;
    }

    void Logged(string condition, string stackTrace, LogType type) => log.Add((type == LogType.Error ? "Error: " : "") + condition);

    public void Dispose()
    {
        Application.logMessageReceived -= Logged;
        Host.Reset();
        Directory.Delete(data, true);
    }

    protected static GameManager Game => GameManager.instance;

    /// <summary>A new start of the program on the same data folder.</summary>
    protected GameManager Start()
    {
        Host.Reset();
        Shell.Start(data);
        return Game;
    }

    protected string Do(params string[] commands)
    {
        foreach (string command in commands) Shell.Run(command);
        return Shell.Screen();
    }

    protected static bool Shows(string name) => Shell.Objects().Any(g => g.name == name);

    protected static Door Gate(int stage) => Game.currentLevel.trnDoors[stage].GetComponent<Door>();

    protected void NoErrors() => Assert.DoesNotContain(log, l => l.StartsWith("Error"));

    /// <summary>Runs until the picker stops, which must be at the given gate of the current level.</summary>
    protected void RunTo(int stage)
    {
        for (int i = 0; i < 3000 && Game.picker.play; i++) Host.Frame();
        Assert.InRange(Game.picker.transform.position.z, Gate(stage).transform.position.z - 1, Gate(stage).transform.position.z);
    }
}
