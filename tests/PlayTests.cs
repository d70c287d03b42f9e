/*
 * Drives whole runs through the simulated frame loop and reads the results from the shell screen,
 * the log and the game's fields. A run starts with a swipe; RunTo advances frames until the picker
 * stops at a gate; timed waits then let the gate, game over, level complete and unlock screens
 * play out. Some tests skip the run and call GameManager methods directly to reach a state, such
 * as a set level. Steering with two 400 swipes is how the tests make the picker miss a stage's
 * balls.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Stages, gates, game over, level complete, unlocks, ads and bonus levels, through the frame loop.</summary>
public class PlayTests : PlayerTest
{
    [Fact]
    public void StraightRunGathersEachGoalAndFinishesTheLevel()
    {
        Start();
        Do("swipe 30");
        RunTo(0);
        Assert.False(Game.picker.play);
        Do("wait 1");
        // One second after stopping at the first gate, the door at z 30 and the score both read
        // 15.
        Assert.Contains("Door at 30.0: 15 / 10", Shell.Screen());
        Assert.Equal(15, Game.score);
        Do("wait 2.5");
        Assert.Equal(2, Game.stage);
        Assert.True(Game.picker.play);
        // Passing the gate sets the SizeUp1 trigger on the picker's animator.
        Assert.Equal(1, Game.picker.anim.parameters["SizeUp1"]);
        Assert.Contains("Stage1 (StageOrange)", Shell.Screen());

        RunTo(1);
        Do("wait 3.5");
        Assert.Equal(3, Game.stage);
        RunTo(2);
        Do("wait 3.5");
        // The extra 8 seconds after the third gate lets the level end and its complete screen
        // appear, which the asserts below read.
        Do("wait 8");
        string screen = Shell.Screen();
        Assert.Contains("Level \"LEVEL 1\"", screen);
        Assert.Contains("GiftLevel \"1 / 3\"", screen);
        Assert.Equal(2, Game.level);
        Assert.Contains(log, l => l.StartsWith("GameAnalytics.NewProgressionEvent Complete Level 1"));
        Assert.Contains("FB.LogAppEvent fb_mobile_level_achieved fb_level=1", log);

        screen = Do("press Continue", "wait 0.1");
        Assert.Contains("Level \"2\"", screen);
        Assert.Contains("MoPub: interstitial shown", log);
        Do("swipe 30", "wait 3");
        // Only one object may sit under the level layer once level 2 runs.
        Assert.Equal(1, Game.lyrLevel.transform.childCount);
        Assert.True(MoPubManager.bannerShown);
        NoErrors();
    }

    [Fact]
    public void StageContentWakesNearThePicker()
    {
        Start();
        Transform stage = Game.currentLevel.trnBalls[0].GetChild(0);
        Ball[] balls = stage.Cast<Transform>().Select(t => t.GetComponent<Ball>()).Where(b => b != null).ToArray();
        // Each First call throws if the first stage has no ball of that kind, so that stage must
        // hold a sleeper, an exploding ball and a charging ball.
        Ball sleeper = balls.First(b => b.sleep && !b.explode), exploding = balls.First(b => b.explode && !b.attack), charging = balls.First(b => b.attack);
        int count = Shell.Objects().Count(g => g.tag == "Ball");
        Do("swipe 30", "wait 3");
        // Checked with == rather than Assert.Null because a destroyed Unity object compares equal
        // to null while the C# reference stays set.
        Assert.True(exploding == null);
        Assert.True(Game.picker.isMagnetize || Game.picker.anim.parameters.Values.Any(v => v == 1));
        Assert.Null(stage.Find("PowerUp"));
        // More than ten balls must be added while the run passes this stage.
        Assert.True(Shell.Objects().Count(g => g.tag == "Ball") > count + 10);
        Assert.Contains(log, l => l == "Handheld.Vibrate");
        RunTo(0);
        Do("wait 1");
        Assert.True(charging == null);
        Assert.True(sleeper.rigidbody.useGravity);
        Assert.True(sleeper.transform.position.y < 0.5f);
        Assert.Null(stage.Find("Drone") ?? stage.Find("Blender") ?? stage.Find("Test"));
        Assert.True(Shows("Shattered(Clone)"));

        Ball prefab = Game.preBall.GetComponent<Ball>();
        // The flag is set on the prefab only for this one Instantiate, so the copy starts with
        // attack on and the prefab is restored.
        prefab.attack = true;
        Ball awake = Object.Instantiate(Game.preBall).GetComponent<Ball>();
        prefab.attack = false;
        Host.Frame();
        // After one frame the z velocity must be -7 divided by the mass, for example -3.5 for a
        // mass of 2, checked to three decimals.
        Assert.Equal(-7f / awake.rigidbody.mass, awake.rigidbody.velocity.z, 3);
        NoErrors();
    }

    [Fact]
    public void SideTriggersLightUpWhenSteeredAside()
    {
        Start();
        // Two 400-pixel swipes move the picker to the right, so only the right-hand trigger
        // lights.
        Do("swipe 400", "swipe 400", "wait 3");
        Assert.True(Game.currentLevel.transform.Find("Right1/GameObject").gameObject.activeSelf);
        Assert.False(Game.currentLevel.transform.Find("Left1/GameObject").gameObject.activeSelf);
    }

    [Fact]
    public void MissedGoalEndsTheGameAndContinueResumesPastTheGate()
    {
        Start();
        Do("swipe 400", "swipe 400");
        RunTo(0);
        Do("wait 3.5");
        Assert.True(Shows("UI GameOver"));
        Assert.Contains(log, l => l == "GameAnalytics.NewProgressionEvent Fail Level 1");
        // The NoThanks choice stays hidden at first and appears two seconds later.
        Assert.False(Shows("NoThanks"));
        Do("wait 2");
        Assert.True(Shows("NoThanks"));

        Do("press Continue", "wait 2.5");
        Assert.True(Shows("UI Game") && !Shows("UI Ad"));
        Assert.Equal(2, Game.stage);
        // Continuing after the ad places the picker 3 units past the first gate.
        Assert.Equal(Gate(0).transform.position.z + 3, Game.picker.transform.position.z, 2);
        Do("swipe 30");
        RunTo(1);
        Do("wait 3.5");
        Assert.Equal(3, Game.stage);
    }

    [Fact]
    public void SkippedAdOrRestartRestartsTheLevel()
    {
        Start();
        Do("swipe 400", "swipe 400");
        RunTo(0);
        // With the rewarded ad skipped, Continue restarts the level from stage 1 at the start
        // position.
        Do("wait 3.5", "ads skip", "press Continue", "wait 1.5");
        Assert.Equal(1, Game.stage);
        Assert.Equal(Global.pickerPos.z, Game.picker.transform.position.z, 2);
        Assert.True(Shows("Hand"));

        Do("ads fill", "swipe 400", "swipe 400");
        RunTo(0);
        // 3.5 seconds reach the game over screen and 2 more show NoThanks; declining counts one
        // game-over interstitial.
        Do("wait 5.5", "press NoThanks", "wait 0.1");
        Assert.Equal(1, Game.gameOverInterstital);
        Assert.Contains("MoPub: interstitial shown", log);
        Assert.Equal(Global.pickerPos.z, Game.picker.transform.position.z, 2);
    }

    [Fact]
    public void FailedAdShowsTheErrorOnceNoAdIsHeld()
    {
        // Set after the base constructor has set Fill, so a fill of None is in effect for this
        // Start.
        MoPubManager.fill = AdFill.None;
        Start();
        Game.GameOver();
        string screen = Do("wait 0.1", "press Continue");
        Assert.Contains("AD FAILED TO LOAD!", screen);
        // The ad failure is also tracked with Adjust token index 6.
        Assert.Contains("Adjust.trackEvent " + Global.adjustToken[6], log);
        Do("wait 1.1");
        Assert.False(Shows("UI Ad"));
        Assert.False(MoPubManager.bannerShown);
    }

    [Fact]
    public void UnlockOfferedEveryThirdLevelGivesItsReward()
    {
        Start();
        // Completing level 4 offers a skin, level 7 a power-up and level 10 a third unlock, which
        // is declined here.
        Game.level = 4;
        Game.LevelComplete();
        string screen = Do("wait 0.6");
        Assert.Contains("Title \"NEW SKIN\"", screen);
        Assert.Equal(1, Shell.Find<Animator>("UI Unlock").parameters["SunRotate"]);
        Do("press Ad", "wait 2.5");
        // Watching the ad sets unlock slot 0 and selects skin 6, which becomes owned.
        Assert.True(Game.unlocked[0]);
        Assert.Equal(6, Game.skin);
        Assert.True(Game.skins[6]);
        Assert.True(Shows("Hand"));

        Game.level = 7;
        Game.LevelComplete();
        Assert.Contains("Title \"NEW POWERUP\"", Do("wait 2.1"));
        Do("press Ad", "wait 2.5");
        Assert.True(Game.unlocked[1]);
        Assert.Equal(1, Game.picker.anim.parameters["Blade"]);
        Assert.Null(Game.currentLevel.trnBalls[0].GetChild(0).Find("PowerUp"));

        Game.level = 10;
        Game.LevelComplete();
        // Declining with NoThanks leaves slot 2 locked and returns to the game screen.
        Do("wait 2.1", "press NoThanks");
        Assert.False(Game.unlocked[2]);
        Assert.True(Shows("UI Game"));
        NoErrors();
    }

    [Fact]
    public void FifthLevelIsABonusLevelWithItsScreen()
    {
        Start();
        // Building the intro with level set to 4 gives a bonus level with a doubled picker and a
        // single ball group in its first stage.
        Game.level = 4;
        Game.LevelIntro();
        Assert.True(Game.currentLevel.isBonus);
        Assert.Equal(1, Game.picker.anim.parameters["Scale2x"]);
        Assert.True(Game.currentLevel.trnBalls[0].childCount == 1);
        Game.StartNextLevel();
        Assert.True(Shows("UI Bonus"));
        Do("wait 0.5");
        Assert.True(Shell.Find<UIBonus>("UI Bonus").sound.isPlaying);
        Do("wait 2.5");
        Assert.False(Shows("UI Bonus"));

        // A bonus level built directly at level 51 must also have one child in its first ball
        // group.
        Game.level = 51;
        Level level = Object.Instantiate(Game.preBonus).GetComponent<Level>();
        level.Build(Game);
        Assert.Equal(1, level.trnBalls[0].childCount);
    }

    [Fact]
    public void ManyHeartBallsTakeTheirColourWithoutError()
    {
        Start();
        for (int i = 0; i < 200; i++) Object.Instantiate(Game.preBall).GetComponent<Ball>().SetBall(Ball.Type.Heart);
        NoErrors();
    }
}
