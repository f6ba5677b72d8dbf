/*
 * Drives the ad and store buttons through the test host and judges each press by the scene that
 * loads, the saved prefs and the events collected in FB.LoggedEvents. Ad primes a placement so
 * that the ad shown next reports a chosen ShowResult. Host.AdsShown tells whether an ad played,
 * and Host.StorePays decides whether a purchase goes through. A Host.Reset on Game.DataPath shows
 * which prefs survive a restart.
 */
using System;
using System.IO;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Monetization;
using UnityEngine.UI;
using Xunit;

public class AdsAndPurchaseTests
{
    static Action NoAds => () => PrefCrypt.SetBool("BuyLevels", true);
    static Button Button(string name) => Game.Find(name).GetComponent<Button>();

    /// <summary>
    /// AdResult is one value for every placement, so the last call sets the result of whichever ad
    /// is shown next.
    /// </summary>
    static void Ad(string placement, ShowResult result)
    {
        Host.SetAdReady(placement, true);
        Host.AdResult = result;
    }

    /// <summary>Presses the button and tells whether the scene restarted, and whether an ad was shown.</summary>
    static (bool restarted, bool shown) Restart(string button, string level = "Level5", Action saved = null, Action ads = null)
    {
        Game.Level(level, saved);
        Game.Find<MySceneManager>().endPanel.SetActive(true);
        Host.Frame();
        ads?.Invoke();
        Game.Press(button);
        // A restart is recognised by the level's own event, such as Level5_Restarted, and any
        // entry in Host.AdsShown counts as a shown ad.
        return (FB.LoggedEvents.Contains(level + "_Restarted"), Host.AdsShown.Count > 0);
    }

    [Fact]
    public void RestartButton_AdPathNotReadyAndNoAdPaths()
    {
        // With video ready, Finished and Skipped both restart after the ad, while Failed shows it
        // and stays. Without a ready ad, on Level1, or with ads removed, the level restarts with
        // no ad.
        Assert.Equal((true, true), Restart("RestartButton", ads: () => Ad("video", ShowResult.Finished)));
        Assert.Equal((true, true), Restart("RestartButton", ads: () => Ad("video", ShowResult.Skipped)));
        Assert.Equal((false, true), Restart("RestartButton", ads: () => Ad("video", ShowResult.Failed)));
        Assert.Equal((true, false), Restart("RestartButton"));
        Assert.Equal((true, false), Restart("RestartButton", "Level1", ads: () => Ad("video", ShowResult.Finished)));
        Assert.Equal((true, false), Restart("RestartButton", saved: NoAds, ads: () => Ad("video", ShowResult.Finished)));
    }

    [Fact]
    public void RestartAdButton_ShowsItsAdAboveIndexFourUnlessAdsAreRemoved()
    {
        Assert.Equal((true, true), Restart("RestartAdButton", ads: () => Ad("PersonalizedAd", ShowResult.Finished)));
        Assert.Contains("Ad_Restart", FB.LoggedEvents);
        Assert.Equal((true, false), Restart("RestartAdButton"));
        Assert.Contains("Ad_Restart_Failed", FB.LoggedEvents);
        Assert.Equal((true, false), Restart("RestartAdButton", "Level2", ads: () => Ad("PersonalizedAd", ShowResult.Finished)));
        Assert.Equal((true, false), Restart("RestartAdButton", saved: NoAds, ads: () => Ad("PersonalizedAd", ShowResult.Finished)));
        // The Ad_Restart_Failed from the unready press is gone after the later level loads, so
        // this shows that neither the Level2 press nor the ad-free press logs a failure.
        Assert.DoesNotContain("Ad_Restart_Failed", FB.LoggedEvents);
        // Unlike BuyLevels, the BuyUnlockAll flag alone leaves the ad in place.
        Assert.Equal((true, true), Restart("RestartAdButton", saved: () => PrefCrypt.SetBool("BuyUnlockAll", true),
            ads: () => Ad("PersonalizedAd", ShowResult.Finished)));
    }

    static bool WentToMenu() => Game.Scene == "LoadingScene" && PlayerPrefs.GetString("StoreSceneName") == "Home";

    [Fact]
    public void MenuButton_AdOnEveryIndexUnlessAdsAreRemoved()
    {
        // On Level1 the menu ad still plays. A Skipped result goes on to the menu, a Failed one
        // keeps the player on Level1, and with ads removed the menu opens with no ad.
        Game.Level("Level1");
        Ad("video", ShowResult.Skipped);
        Game.Press("MenuButton");
        Assert.True(WentToMenu());
        Assert.Single(Host.AdsShown);
        Game.Level("Level1");
        Ad("video", ShowResult.Failed);
        Game.Press("MenuButton");
        Assert.Equal("Level1", Game.Scene);
        Game.Level("Level1", NoAds);
        Ad("video", ShowResult.Finished);
        Game.Press("MenuButton");
        Assert.True(WentToMenu());
        Assert.Empty(Host.AdsShown);
    }

    static void Finish() => Game.Park(Game.Find<ParkingManager>().vehicles[0], Game.Find<ParkingManager>().transform.GetChild(0));

    [Fact]
    public void NextButton_WaitsThenShowsItsAdOrGoesOnWithout()
    {
        Game.Level("Level5");
        Finish();
        Host.Frame();
        // Right after the level ends the Next button is locked. Once 1.52 seconds have run, a
        // finished NextAd loads LoadingScene with StoreSceneIndex 6 and logs Ad_Next.
        Assert.False(Button("NextButton").interactable);
        Host.Run(1.52f);
        Ad("NextAd", ShowResult.Finished);
        Game.Press("NextButton");
        Assert.Equal(("LoadingScene", 6), (Game.Scene, PlayerPrefs.GetInt("StoreSceneIndex")));
        Assert.Contains("Ad_Next", FB.LoggedEvents);
        // This time Ad_Next_Failed is logged, yet Next still leaves for LoadingScene, and on
        // Level1 no Ad_ event is logged at all.
        Game.Level("Level5");
        Finish();
        Host.Run(1.6f);
        Game.Press("NextButton");
        Assert.Equal("LoadingScene", Game.Scene);
        Assert.Contains("Ad_Next_Failed", FB.LoggedEvents);
        Game.Level("Level1");
        Finish();
        Host.Frame();
        Game.Press("NextButton");
        Assert.Equal("LoadingScene", Game.Scene);
        Assert.Empty(FB.LoggedEvents.FindAll(e => e.StartsWith("Ad_")));
    }

    [Fact]
    public void SkipButton_UnlocksTheNextLevelAfterItsAdAndHidesForAdFreeLateLevels()
    {
        Game.Level("Level5");
        // Skip stays locked until its video ad is ready and a frame has run. Even a Skipped ad
        // sets Level5+1_Unlock to 1 and loads the next level through LoadingScene; with ads
        // removed the button is still found on Level10 but not on Level11.
        Assert.False(Button("SkipLevelButton").interactable);
        Ad("video", ShowResult.Skipped);
        Host.Frame();
        Game.Press("SkipLevelButton");
        Assert.Equal(1, PlayerPrefs.GetInt("Level5+1_Unlock"));
        Assert.Equal(("LoadingScene", 6), (Game.Scene, PlayerPrefs.GetInt("StoreSceneIndex")));
        Assert.Contains("Ad_SkipBtn", FB.LoggedEvents);
        Game.Level("Level10", NoAds);
        Assert.True(Game.Find("SkipLevelButton"));
        Game.Level("Level11", NoAds);
        Assert.False(Game.Find("SkipLevelButton"));
    }

    [Fact]
    public void ExtraLifeButton_RewardsAFinishedAdOnce()
    {
        Game.Level();
        var scene = Game.Find<MySceneManager>();
        scene.endPanel.SetActive(true);
        Host.Frame();
        // A Skipped rewardedVideo gives nothing. A Finished one sets extraOneLife, leaves one life
        // and logs Ad_Rewarded, and afterwards the button stays interactable even with the ad
        // unavailable.
        Assert.False(Button("ExtraLifeButton").interactable);
        Ad("rewardedVideo", ShowResult.Skipped);
        Host.Frame();
        Game.Press("ExtraLifeButton");
        Assert.False(scene.extraOneLife);
        Host.AdResult = ShowResult.Finished;
        Game.Press("ExtraLifeButton");
        Assert.True(scene.extraOneLife);
        Assert.Equal(1, scene.lives);
        Assert.Contains("Ad_Rewarded", FB.LoggedEvents);
        scene.endPanel.SetActive(true);
        Host.SetAdReady("rewardedVideo", false);
        Host.Frame();
        Assert.True(Button("ExtraLifeButton").interactable);
    }

    static readonly string[] ShopButtons = { "BuyNoAds", "BuyUnlockAll", "BuyGoldenTruck", "BuyCoins" };

    [Fact]
    public void ShopButtons_FailUnpaidAndWhenPaidGreyAndAreRestoredOnTheNextStart()
    {
        // While Host.StorePays is false, every purchase fails. The flags stay off, their prefs
        // exist but read false, the buttons stay usable and no coins are added.
        Game.Start();
        Assert.True(Monetization.isInitialized);
        var iap = Game.Find<IAPManager>();
        Game.Press("ShopButton");
        foreach (var name in ShopButtons) Game.Press(name);
        Assert.False(iap.removeAds || iap.unlockLevels || iap.goldenLive);
        Assert.All(new[] { "BuyLevels", "BuyUnlockAll", "BuyGoldenTruck" }, key => Assert.True(PlayerPrefs.HasKey(key) && !PrefCrypt.GetBool(key)));
        Assert.All(iap.buyButtons, b => Assert.True(b.interactable));
        Assert.Equal(0, PlayerPrefs.GetInt("StoreTotalValue"));
        // Once the store pays, each button greys out, three Bought_ events are logged with none
        // for coins, and BuyCoins adds 60000. BuyLevels is kept through PrefCrypt, not as a plain
        // "1".
        Host.StorePays = true;
        foreach (var name in ShopButtons) Game.Press(name);
        Assert.All(iap.buyButtons, b => Assert.False(b.interactable));
        Assert.Equal(new[] { "Bought_No_Ads", "Bought_Unlock_Levels", "Bought_Truck" }, FB.LoggedEvents);
        Assert.Equal(60000, PlayerPrefs.GetInt("StoreTotalValue"));
        Assert.NotEqual("1", PlayerPrefs.GetString("BuyLevels"));
        // Quitting, resetting the host on the same data path and registering the scenes again acts
        // as a fresh launch. The flags return from the saved prefs and the buttons start grey.
        Application.Quit();
        Host.Reset(Game.DataPath);
        Scenes.Register();
        Host.Start();
        iap = Game.Find<IAPManager>();
        Assert.True(iap.removeAds && iap.unlockLevels && iap.goldenLive);
        Assert.All(iap.buyButtons, b => Assert.False(b.interactable));
    }

    /// <summary>The store's id for a product, read from the handler's own literals.</summary>
    static string ProductId(string suffix)
    {
        var method = typeof(IAPManager).GetMethod("OnPurchaseCompleted");
        var il = method.GetMethodBody().GetILAsByteArray();
        // Scans the method body for a load-string opcode (0x72) whose four-byte operand has 0x70,
        // the user-string table tag, as its top byte. It resolves each such token through the
        // module and returns the first string that ends in the suffix.
        for (int i = 0; i + 4 < il.Length; i++)
            if (il[i] == 0x72 && il[i + 4] == 0x70 && method.Module.ResolveString(BitConverter.ToInt32(il, i + 1)) is var s && s.EndsWith(suffix))
                return s;
        throw new InvalidOperationException(suffix);
    }

    [Fact]
    public void PurchaseCompleted_OnlyWithAReceipt()
    {
        Game.Level();
        var iap = Game.Find<IAPManager>();
        iap.OnPurchaseCompleted(Host.Product(ProductId("levels"), false));
        iap.OnPurchaseCompleted(Host.Product(ProductId("60000coins"), false));
        Assert.False(iap.removeAds);
        Assert.Equal(0, PlayerPrefs.GetInt("StoreTotalValue"));
        foreach (var suffix in new[] { "levels", "unlock", "goldentruck", "60000coins" })
            iap.OnPurchaseCompleted(Host.Product(ProductId(suffix), true));
        Assert.True(iap.removeAds && iap.unlockLevels && iap.goldenLive);
        Assert.True(PrefCrypt.GetBool("BuyUnlockAll"));
        Assert.Equal("60000", Game.Find<MySceneManager>().steerValueText.text);
        // Console output is captured to find the message for an unknown product id, then pointed
        // back at standard output with AutoFlush so that later writes are not held in a buffer.
        var output = new StringWriter();
        Console.SetOut(output);
        iap.OnPurchaseCompleted(Host.Product("other", true));
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("not defined", output.ToString());
        iap.BuyCoins();
        Assert.Equal(120000, PlayerPrefs.GetInt("StoreTotalValue"));
        Assert.Equal("120000", Game.Find<MySceneManager>().steerValueText.text);
    }

    [Fact]
    public void TheBackKeyQuitsAndSaves()
    {
        Game.Start();
        PlayerPrefs.SetInt("StoreTotalValue", 7);
        Host.HoldKey("escape");
        Host.Frame();
        Host.Reset(Game.DataPath);
        Assert.Equal(7, PlayerPrefs.GetInt("StoreTotalValue"));
    }
}
