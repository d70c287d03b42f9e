/*
 * Covers a program start and what it reads and writes on a fresh temporary data folder: the
 * loader's printed progress, the home screen, saved progress and settings across repeated starts,
 * the skin store, steering limits and the debug skip and reset calls. Each Start resets the host
 * and starts the shell again on the same folder, so a restart sees only what the game saved there.
 * Saves are written by running the host for three seconds, and some tests write a save file
 * themselves with BinaryFormatter.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

/// <summary>Loading, home, saved progress, settings, store, steering and the debug calls.</summary>
public class StartTests : PlayerTest
{
    [Fact]
    public void LoaderClimbsThenOpensMainAtHome()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Loader lines go straight to the console, so output is captured; finally restores the
        // real console even if Start throws.
        Console.SetOut(output);
        try { Start(); } finally { Console.SetOut(console); }

        string[] loading = output.ToString().Split('\n').Where(l => l.StartsWith("Loading ")).ToArray();
        // The first line is expected exactly as "Loading %0", and later lines in the form "75%".
        Assert.Equal("Loading %0", loading[0]);
        Assert.Contains("Loading 75%", loading);
        Assert.True(loading.Length > 4);
        Assert.Contains("GameAnalytics.Initialize", log);
        Assert.Contains(log, l => l.StartsWith("Adjust.start"));
        Assert.Contains("FB.Init", log);

        string screen = Shell.Screen();
        Assert.Contains("Haptic [button]", screen);
        Assert.Contains("Store [button]", screen);
        Assert.DoesNotContain("Ocean", screen);
        Assert.True(Shows("Logo") && Shows("Hand"));
        Assert.Equal(1, Game.level);
        // The first start must already have written the save file.
        Assert.True(File.Exists(Path.Combine(data, Global.DB_FILE)));
        NoErrors();
    }

    [Fact]
    public void ProgressSavesEveryThreeSecondsAndSurvivesARestart()
    {
        Start();
        Game.level = 7;
        Game.score = 321;
        Game.skins[2] = true;
        Game.skin = 2;
        Game.unlocked[4] = true;
        // Running three seconds lets the periodic save write these values before the second Start
        // reads them back.
        Host.Run(3f);

        Start();
        Assert.Equal(7, Game.level);
        Assert.Equal(321, Game.score);
        Assert.True(Game.skins[2]);
        Assert.Equal(2, Game.skin);
        Assert.True(Game.unlocked[4]);
        // Same checks reference identity: the picker renders with the skin material, and that
        // material holds texture 2.
        Assert.Same(Game.picker.mtrSkin, Game.picker.rndPicker[0].sharedMaterial);
        Assert.Same(Game.picker.txtSkins[2], Game.picker.mtrSkin.mainTexture);
    }

    [Fact]
    public void SaveHoldingAnotherTypeIsRefused()
    {
        using (FileStream file = File.Create(Path.Combine(data, Global.DB_FILE)))
            new BinaryFormatter().Serialize(file, new Hashtable { { "level", 3 }, { "skins", new ArrayList() } });

        Start();
        Assert.Contains(log, l => l.Contains("SerializationException: Unexpected type in save file: System.Collections.ArrayList"));
        // Game may be null if the start failed, so 0 stands in for its level, and level 3 must not
        // have been adopted.
        Assert.NotEqual(3, Game?.level ?? 0);
    }

    [Fact]
    public void MissingKeysOfASaveTakeTheirDefaults()
    {
        Directory.CreateDirectory(data);
        using (FileStream file = File.Create(Path.Combine(data, Global.DB_FILE)))
            new BinaryFormatter().Serialize(file, new Hashtable { { "level", 4 } });

        Start();
        Assert.Equal(4, Game.level);
        Assert.Equal(0, Game.score);
        // Keys missing from the save default to score 0, skin 8 and ten unlock slots.
        Assert.Equal(8, Game.skin);
        Assert.Equal(10, Game.unlocked.Length);
    }

    [Fact]
    public void HapticAndOceanSettingsAreKeptAcrossRestarts()
    {
        Start();
        Assert.Contains("Haptic [button]\n", Shell.Screen());
        Assert.Contains("Haptic [button] [dim]", Do("press Haptic"));
        // Ocean is not on the first home screen; slot 5 is unlocked and saved before the restart
        // where Ocean is pressed.
        Game.unlocked[5] = true;
        Host.Run(3f);

        Start();
        Assert.False(Game.Haptic());
        string screen = Do("press Ocean");
        Assert.Contains("Haptic [button] [dim]", screen);
        Assert.Contains("Ocean [button]\n", screen);
        Assert.True(Game.Lowpoly());
        // Pressing Ocean switches to low-poly water, which hides the ocean object and survives the
        // next restart.
        Assert.False(Game.currentLevel.goOcean.activeSelf);

        Start();
        Assert.True(Game.Lowpoly());
        Assert.True(Game.currentLevel.goPolyWater.activeSelf);
    }

    [Fact]
    public void StoreSellsSkinsForScoreAndSelectsOwnedOnes()
    {
        Start();
        string store = Do("press Store");
        Assert.Equal(9, Shell.Objects().Count(g => g.name == "Skin(Clone)"));
        // Three skins cost 500, and the default one shows "Default".
        Assert.Equal(3, store.Split('\n').Count(l => l.Contains("Cost \"500\"")));
        Assert.Contains("Cost \"Default\"", store);

        Do("press Select 1");
        Assert.False(Game.skins[0]);
        Game.score = 600;
        // "Select 1" maps to skins[0]; it fails at score 0, while at 600 it buys the skin for 500,
        // leaving 100.
        Do("press Select 1");
        Assert.True(Game.skins[0]);
        Assert.Equal(0, Game.skin);
        Assert.Equal(100, Game.score);
        Assert.Contains("Score \"100\"", Do("wait 0.1"));

        Do("press Select 9");
        Assert.Equal(8, Game.skin);
        // Selecting the ninth, default skin uses the normal material, not the skin material.
        Assert.Same(Game.picker.mtrNormal, Game.picker.rndPicker[0].sharedMaterial);

        Assert.Contains("UI Game", Do("press Close"));
        Assert.True(Shows("Logo"));
    }

    [Fact]
    public void SwipeStartsTheRunAndSteeringStaysOnTheTrack()
    {
        Start();
        Do("swipe 80");
        Assert.True(Game.IsPlaying());
        Assert.True(Shows("StageBar") && !Shows("Logo"));
        Assert.Contains("Level \"1\"", Shell.Screen());
        Assert.Contains("NextLevel \"2\"", Shell.Screen());
        float z = Game.picker.transform.position.z;
        Do("wait 1");
        Assert.True(Game.picker.transform.position.z > z + 3);

        float x = Game.picker.transform.position.x;
        Do("swipe 40");
        Assert.True(Game.picker.transform.position.x > x);
        // Six large left swipes must leave x clamped between -1.8 and -1.4.
        for (int i = 0; i < 6; i++) Do("swipe -500");
        Assert.InRange(Game.picker.transform.position.x, -1.8f, -1.4f);
    }

    [Fact]
    public void ResetAndSkipLevelReloadMainWithTheNewProgress()
    {
        Start();
        Game.SkipLevel(true);
        Host.Run(0.1f);
        Assert.Equal(2, Game.level);
        // After the skip, main has been reloaded with a single level under its parent.
        Assert.Equal(1, Game.currentLevel.transform.parent.childCount);

        Game.SkipLevel(false);
        Host.Run(0.1f);
        Assert.Equal(1, Game.level);

        Game.score = 50;
        Game.Reset();
        Host.Run(0.1f);
        // Reset clears the score, and the Debug object is gone after the reload.
        Assert.Equal(0, Game.score);
        Assert.False(Shows("Debug"));
        NoErrors();
    }
}
