/*
 * Checks three device-facing effects through the shared player host: a single one-day reminder is
 * scheduled once a level past three is skipped, vibration is logged only while haptics is left on,
 * and a level's start and completion send events to GameAnalytics, Adjust and FB with the expected
 * level numbers.
 */
using System.IO;
using System.Linq;
using Unity.Notifications.iOS;
using UnityEngine;
using Xunit;

/// <summary>Reminder notification, haptics and analytics.</summary>
public class DeviceTests : PlayerTest
{
    [Fact]
    public void StartPastLevelThreeSchedulesOneReminder()
    {
        Start();
        Game.level = 3;
        Game.SkipLevel(true);
        Host.Run(0.2f);
        Assert.Contains(log, l => l.StartsWith("Notification authorization requested"));
        iOSNotification[] scheduled = iOSNotificationCenter.GetScheduledNotifications();
        Assert.Single(scheduled);
        Assert.Contains(scheduled[0].Body, Global.notificationMsg);
        Assert.Equal(1, scheduled[0].Trigger.TimeInterval.TotalDays);
        Assert.Equal(1, PlayerPrefs.GetInt(Global.PREF_NOTIFICATION));
        NoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BallsAndGateVibrateOnlyWithHapticOn(bool haptic)
    {
        Start();
        // A fresh start has haptics on, so pressing Haptic once turns it off for the false case.
        if (!haptic) Do("press Haptic");
        Do("swipe 30");
        RunTo(0);
        // Clearing the log drops everything logged on the way to the first gate, so only the gate
        // and the start of stage 2 decide the vibrate check.
        log.Clear();
        Do("wait 3");
        Assert.Equal(2, Game.stage);
        Assert.Equal(haptic, log.Contains("Handheld.Vibrate"));
    }

    [Fact]
    public void ProgressionAndMilestonesReachEveryAnalyticsService()
    {
        Start();
        Game.level = 4;
        Game.PlayGame();
        Game.LevelIntro();
        Assert.Contains("GameAnalytics.NewProgressionEvent Start Level 4", log);
        Assert.Contains("GameAnalytics.NewProgressionEvent Complete Level 4 score 0", log);
        Assert.Contains("Adjust.trackEvent " + Global.adjustToken[5], log);
        Assert.Contains("FB.LogAppEvent fb_mobile_level_achieved fb_level=4", log);
        Game.GameOver();
        Assert.Contains("FB.LogAppEvent GameOver fb_level=5", log);
    }
}
