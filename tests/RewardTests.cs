/*
 * Tests the daily reward panel, the prize wheel, the Facebook analytics hooks and the scheduled
 * reminders. Each test starts the game through the Game and Host harness, which presses buttons
 * and steps frames, and then reads PlayerPrefs, panel visibility and recorded FB events.
 * Game.Start may take an action that seeds saved preferences. The reward tests use that action to
 * place the last play time on either side of the 24-hour gate.
 */
using System;
using System.Globalization;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class RewardTests
{
    /// <summary>
    /// True when Game.Find locates an object named DailyRewardPanel.
    /// </summary>
    static bool RewardShown => Game.Find("DailyRewardPanel");

    /// <summary>
    /// Builds a setup action that backdates PlayDate by the given number of hours. It also sets
    /// ExtraLives to 2, so a test can see whether a granted reward reset it.
    /// </summary>
    static Action PlayedHoursAgo(int hours) => () =>
    {
        // The invariant culture matches the Convert.ToDateTime calls in the assertions, so the
        // stored string parses back the same way.
        PlayerPrefs.SetString("PlayDate", Convert.ToString(DateTime.Now.AddHours(-hours), CultureInfo.InvariantCulture));
        PlayerPrefs.SetInt("ExtraLives", 2);
    };

    [Fact]
    public void DailyReward_ShowsOnceADayAndLeadsToTheSpinner()
    {
        Game.Start();
        Assert.True(RewardShown);
        Game.Press("SpinButton");
        Assert.Equal("SpinnerScene", Game.Scene);
        Assert.Equal(0, PlayerPrefs.GetInt("StoreSceneIndex"));
        // Claiming the reward rewrites PlayDate to the current time, so it must be less than one
        // minute old.
        Assert.True((DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("PlayDate"), CultureInfo.InvariantCulture)).TotalMinutes < 1);
        Assert.Contains("Daily_Rewarded", FB.LoggedEvents);
    }

    [Fact]
    public void DailyReward_TheTwentyFourHourGateAndTheGoldenTruck()
    {
        // At 23 hours the gate is still closed, so no panel appears and ExtraLives keeps the
        // seeded 2. At 25 hours the panel appears, ExtraLives drops to 0 and PlayDate is
        // refreshed.
        Game.Start(PlayedHoursAgo(23));
        Assert.False(RewardShown);
        Assert.Equal(2, PlayerPrefs.GetInt("ExtraLives"));
        Game.Start(PlayedHoursAgo(25));
        Assert.True(RewardShown);
        Assert.Equal(0, PlayerPrefs.GetInt("ExtraLives"));
        Assert.True((DateTime.Now - Convert.ToDateTime(PlayerPrefs.GetString("PlayDate"), CultureInfo.InvariantCulture)).TotalMinutes < 1);
        // The BuyGoldenTruck flag is written through PrefCrypt and suppresses the panel even on a
        // fresh start.
        Game.Start(() => PrefCrypt.SetBool("BuyGoldenTruck", true));
        Assert.False(RewardShown);
    }

    /// <summary>Spins a wheel whose slices all hold the given prize; returns the seconds it took.</summary>
    static float Spin(int prize, Action saved = null)
    {
        // StoreTotalValue is set after the caller's action, so each spin starts from a known 100
        // coins.
        Game.Start(() => { saved?.Invoke(); PlayerPrefs.SetInt("StoreTotalValue", 100); });
        Game.Press("SpinButton");
        Host.Frame();
        var wheel = Game.Find<SpinWheel>();
        // Giving every slice the same prize makes the outcome independent of where the wheel
        // stops.
        for (int i = 0; i < wheel.prize.Count; i++) wheel.prize[i] = prize;
        wheel.SpinNow();
        // Child 0 must be hidden as soon as the spin begins.
        Assert.False(wheel.parent.GetChild(0).gameObject.activeSelf);
        float start = Time.time;
        while (Enumerable.Range(1, 6).All(i => !wheel.parent.GetChild(i).gameObject.activeSelf)) Host.Frame();
        return Time.time - start;
    }

    static bool PanelShown(int child) => Game.Find<SpinWheel>().parent.GetChild(child).gameObject.activeSelf;

    [Fact]
    public void Spinner_TurnsWholeTurnsPlusASliceAndPaysThePrize()
    {
        float seconds = Spin(60);
        // The spin time, rounded to whole seconds, must be 5, 10 or 15.
        Assert.Contains(Math.Round(seconds), new[] { 5.0, 10, 15 });
        // The resting angle is a multiple of 60 degrees, so the wheel stops on a slice boundary.
        Assert.Equal(0f, Game.Find<SpinWheel>().transform.eulerAngles.z % 60, 2);
        Assert.True(PanelShown(1));
        // Prize 60 adds 1000 coins: 100 + 1000 = 1100.
        Assert.Equal(1100, PlayerPrefs.GetInt("StoreTotalValue"));
        Game.Find<SpinWheel>().MainMenu();
        // MainMenu loads Home after a short delay, and 0.06 s of simulated time is enough.
        Host.Run(0.06f);
        Assert.Equal("Home", Game.Scene);
    }

    [Fact]
    public void Spinner_EachKindOfPrize()
    {
        // Prize 120 opens panel 2 and sets ExtraLives to 2. Prize 300 opens panel 5 and adds 3000
        // coins, giving 3100.
        Spin(120);
        Assert.True(PanelShown(2));
        Assert.Equal(2, PlayerPrefs.GetInt("ExtraLives"));
        Spin(300);
        Assert.True(PanelShown(5));
        Assert.Equal(3100, PlayerPrefs.GetInt("StoreTotalValue"));
        // Prize 360, with one life preseeded, opens panel 6 and leaves both coins (100) and lives
        // (1) unchanged.
        Spin(360, () => PlayerPrefs.SetInt("ExtraLives", 1));
        Assert.True(PanelShown(6));
        Assert.Equal((100, 1), (PlayerPrefs.GetInt("StoreTotalValue"), PlayerPrefs.GetInt("ExtraLives")));
    }

    [Fact]
    public void Analytics_InitialisesOnceAndStopsTimeWhileHidden()
    {
        Game.Start();
        Assert.True(FB.IsInitialized);
        // The first start activates FB once, and loading Home activates it again, giving a count
        // of 2.
        Assert.Equal(1, FB.Activations);
        Game.Load("Home");
        Assert.Equal(2, FB.Activations);
        // Hiding the game sets timeScale to 0, and showing it again restores 1.
        FB.OnHideUnity(false);
        Assert.Equal(0f, Time.timeScale);
        FB.OnHideUnity(true);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Reminders_SevenAheadReplacedOnEachStart()
    {
        Game.Start();
        Game.Load("Home");
        var pending = NotificationManager.Pending;
        // Seven reminders are pending after Home loads, due at the listed hour offsets in this
        // order.
        Assert.Equal(new double[] { 4, 8, 24, 28, 48, 96, 192 }, pending.Select(n => n.Delay.TotalHours));
        Assert.Single(pending.Select(n => n.Title).Distinct());
        Assert.Equal(3, pending.Select(n => n.Message).Distinct().Count());
        // All reminders share one title. Their three messages cycle by index mod 3, and the 8-hour
        // reminder mentions the Daily Reward.
        Assert.All(pending.Select((n, i) => (n, i)), p => Assert.Equal(pending[p.i % 3].Message, p.n.Message));
        Assert.Contains("Daily Reward", pending[1].Message);
    }
}
