/*
 * Builds each scene of the game in code. Every builder creates GameObjects, attaches the game's
 * components and fills in their fields and button listeners. Register hands the builders to the
 * host paired by index with BuildOrder, so a scene's build index is its position in that array.
 * StoreButton and IapListener connect IAP buttons to an IAPManager's success and failure handlers.
 * Home builds the menu canvas with only HomePanel active; Level builds the HUD, result, pause and
 * end panels plus a truck and its park zone; Loading and Spinner build their single screens.
 */
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using taecg.tools.mobileFastShadow;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code with the real components, as the scene files would hold them.
/// Register adds them to the host in build order.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A name's position here is its build index, and it must match the builder at the same
    /// position in Register; reorder both together.
    /// </summary>
    public static readonly string[] BuildOrder = { "Home", "Level1", "Level2", "LoadingScene", "SpinnerScene" };

    /// <summary>Adds the scenes in build order; extra, when given, adds to a scene after its layout.</summary>
    public static void Register(Action<string> extra = null)
    {
        // Both Level1 and Level2 use Level(); only Level2 passes last: true. The loop runs to
        // BuildOrder.Length, so a builders array shorter than BuildOrder throws.
        Action[] builders = { Home, () => Level(), () => Level(last: true), Loading, Spinner };
        for (int i = 0; i < BuildOrder.Length; i++)
        {
            // Copying into locals gives each lambda its own name and builder. A lambda that
            // captured i would read it only when the scene is built, by which time the loop has
            // left it at 5.
            string name = BuildOrder[i];
            Action build = builders[i];
            // extra runs after the builder so that it sees the finished layout; a null extra is
            // skipped.
            Host.AddScene(name, () => { build(); extra?.Invoke(name); });
        }
    }

    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the child keeps its local position, rotation and scale
        // relative to the new parent.
        if (parent != null) go.transform.SetParent(parent, false);
        // The active flag is applied after parenting, so an object made active under an inactive
        // panel is still inactive in the hierarchy until that panel is shown.
        go.SetActive(active);
        return go;
    }

    public static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component =>
        Make(name, parent, active).AddComponent<T>();

    public static Button MakeButton(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        var button = Make<Button>(name, parent, active);
        button.gameObject.AddComponent<Image>();
        // With no onClick, the button gets its behaviour only from components added to it
        // afterward, as with the ad buttons in Level.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    public static Sprite Sprite(string name) => new Sprite { name = name };
    public static Material Material(string name) => new Material { name = name };
    /// <summary>
    /// The sample count is seconds × 44100 at 44100 Hz mono, so Clip("Theme1", 90) holds 3,969,000
    /// samples and lasts 90 seconds.
    /// </summary>
    public static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    public static Text MakeText(string name, Transform parent) => Make<Text>(name, parent);

    /// <summary>A codeless store button, as the "IAP Listener" set-up uses: its name serves as its productId.</summary>
    static Button StoreButton(string name, Transform parent, UnityAction bought, UnityAction failed)
    {
        var button = MakeButton(name, parent);
        var store = button.gameObject.AddComponent<IAPButton>();
        // The product id is the button's name, for example "BuyNoAds". Both listeners drop the
        // Product argument and call handlers that take none.
        store.productId = name;
        store.onPurchaseComplete.AddListener(product => bought());
        store.onPurchaseFailed.AddListener(product => failed());
        return button;
    }

    static IAPManager IapListener(Transform buttonsParent)
    {
        var iap = Make<IAPManager>("IAP Listener");
        // With a null parent, buyButtons is an empty array rather than null and no store buttons
        // are made. Level uses this case and builds its own store buttons at the golden truck and
        // coin panels.
        iap.buyButtons = buttonsParent == null ? new Button[0] : new[]
        {
            StoreButton("BuyNoAds", buttonsParent, iap.OnRemoveAds, iap.OnRemoveAdsFailed),
            StoreButton("BuyUnlockAll", buttonsParent, iap.UnlockAllLevels, iap.UnlockAllLevelsFailed),
            StoreButton("BuyGoldenTruck", buttonsParent, iap.BuyGoldenSuccess, iap.BuyGoldenFailed),
        };
        // BuyCoins is created under the same parent but is not included in buyButtons.
        if (buttonsParent != null) StoreButton("BuyCoins", buttonsParent, iap.BuyCoins, iap.BuyCoinFailed);
        return iap;
    }

    static void Home()
    {
        var canvas = Make("Canvas");
        var menu = canvas.AddComponent<LevelMenu>();
        var t = canvas.transform;
        menu.homePanel = Make("HomePanel", t);
        // Only HomePanel starts active. The shop, control, credit, help and level menus start
        // hidden.
        menu.shopPanel = Make("ShopPanel", t, false);
        menu.controlPanel = Make("ControlPanel", t, false);
        menu.creditPanel = Make("CreditPanel", t, false);
        menu.helpPanel = Make("HelpPanel", t, false);
        menu.parkingMenu = Make("ParkingMenu", t, false);
        menu.operatingMenu = Make("OperatingMenu", t, false);
        menu.advancedMenu = Make("AdvancedMenu", t, false);
        // The store buttons sit under ShopPanel, so they are hidden until the shop panel is
        // activated.
        IapListener(menu.shopPanel.transform);
        var home = menu.homePanel.transform;
        MakeButton("PlayButton", home, menu.PlayButton);
        MakeButton("ShopButton", home, menu.ShopButton);
        MakeButton("ControlButton", home, menu.ControlButton);
        MakeButton("CreditsButton", home, menu.CreditsButton);
        MakeButton("HelpButton", home, menu.HelpButton);
        // MusicButton calls MuteMusic and MuteButton calls UnMuteMusic. Both objects start active
        // and are kept on the menu.
        menu.musicBtn = MakeButton("MusicButton", home, menu.MuteMusic).gameObject;
        menu.muteBtn = MakeButton("MuteButton", home, menu.UnMuteMusic).gameObject;
        menu.bgm = Make("BGM", t);
        menu.bgm.AddComponent<AudioSource>();
        menu.bgm.AddComponent<MusicManager>().musics = new[] { Clip("Theme1", 90), Clip("Theme2", 120) };
        menu.star01 = Sprite("Star1");
        menu.star02 = Sprite("Star2");
        menu.star03 = Sprite("Star3");
        menu.unlockSprite = Sprite("Lock");
        menu.playSprite = Sprite("Play");

        var row = Make("ControllerRow", menu.controlPanel.transform).transform;
        var choices = new UnityAction[] { menu.SetAccelerometer, menu.SetSteering, menu.SetArrow };
        menu.controllerButtons = new Button[3];
        // Controller1 calls SetAccelerometer, Controller2 SetSteering and Controller3 SetArrow.
        // Listeners run in the order they were added, so the setting is applied before
        // SetInActive.GetParentObject.
        for (int i = 0; i < 3; i++)
        {
            var button = MakeButton("Controller" + (i + 1), row, choices[i]);
            button.onClick.AddListener(button.gameObject.AddComponent<SetInActive>().GetParentObject);
            menu.controllerButtons[i] = button;
        }

        var levels = menu.parkingMenu.transform;
        // The button's name is the scene name it loads. Level1 is unlocked. Level2's icon is named
        // with the same string that Program reads from PlayerPrefs as "Level1+1_Unlock".
        LevelButton(menu, levels, "Level1", "Play", locked: false);
        LevelButton(menu, levels, "Level2", "Level1+1_Unlock", locked: true);
        MakeButton("OperatingButton", levels, menu.Operating);
        // OperatingMenu and AdvancedMenu each get a button named BackButton. The button that calls
        // BackToOperating lives under AdvancedMenu.
        MakeButton("BackButton", menu.operatingMenu.transform, menu.BackToParking);
        MakeButton("AdvancedButton", menu.operatingMenu.transform, menu.Advanced);
        MakeButton("BackButton", menu.advancedMenu.transform, menu.BackToOperating);
        MakeButton("JumpToShopButton", menu.advancedMenu.transform, menu.JumpToShop);
        // Every home-panel submenu except OperatingMenu and AdvancedMenu gets a HomeButton; those
        // two go back through BackButton instead.
        foreach (var panel in new[] { menu.shopPanel, menu.controlPanel, menu.creditPanel, menu.helpPanel, menu.parkingMenu })
            MakeButton("HomeButton", panel.transform, menu.HomeButton);

        var reward = Make<DailyReward>("DailyRewardPanel", t);
        MakeButton("SpinButton", reward.transform, reward.GotoSpinnerScene);
        // Services is a separate root object, not a child of the canvas.
        var services = Make("Services");
        services.AddComponent<FaceBookInit>();
        services.AddComponent<UnityAdInit>();
        services.AddComponent<Notification_Android>();
    }

    static void LevelButton(LevelMenu menu, Transform parent, string scene, string iconName, bool locked)
    {
        // The variable is declared before the lambda so that, at click time, the lambda hands
        // GoToLoading the finished button rather than null.
        Button button = null;
        button = MakeButton(scene, parent, () => menu.GoToLoading(button));
        // Child order is fixed here: the icon is child 0 and Stars is child 1, and
        // Program.ShowLevels reads GetChild(1). Stars starts with the sprite "NoStars".
        Make<Image>(iconName, button.transform);
        Make<Image>("Stars", button.transform).sprite = Sprite("NoStars");
        // Only a locked level button gets LevelUnlockSystem; every level button gets
        // StarRatingLabour.
        if (locked) button.gameObject.AddComponent<LevelUnlockSystem>();
        button.gameObject.AddComponent<StarRatingLabour>();
    }

    static void Loading()
    {
        var loading = Make<LoadingScene>("Loading");
        loading.loadingText = MakeText("LoadingText", loading.transform);
        // Both platform panels start inactive.
        loading.iosPanel = Make("iOSPanel", loading.transform, false);
        loading.androidPanel = Make("AndroidPanel", loading.transform, false);
        var background = Make<Image>("Background");
        background.gameObject.AddComponent<AutoBgLoading>().screens = new[] { Sprite("Screen1"), Sprite("Screen2"), Sprite("Screen3") };
    }

    static void Spinner()
    {
        var panel = Make("WheelPanel").transform;
        var wheel = Make<SpinWheel>("Wheel");
        // Six prize values spaced 60 apart, from 60 to 360, and one straight curve from (0,0) to
        // (1,1).
        wheel.prize = new List<int> { 60, 120, 180, 240, 300, 360 };
        wheel.animationCurves = new List<AnimationCurve> { AnimationCurve.Linear(0, 0, 1, 1) };
        wheel.parent = panel;
        MakeButton("SpinButton", panel, wheel.SpinNow);
        // Each of the six result objects starts inactive and holds its own MainMenuButton calling
        // wheel.MainMenu, so all six buttons share one name.
        foreach (var result in new[] { "Coins1000", "Lives2", "Coins5000", "Lives1", "Coins3000", "NoLuck" })
            MakeButton("MainMenuButton", Make(result, panel, false).transform, wheel.MainMenu);
    }

    /// <summary>Level1 and Level2: the HUD, one park zone and one truck. The last level of the build has no Next.</summary>
    public static void Level(bool last = false)
    {
        // A listener with an empty buyButtons. Its handlers are connected only through the golden
        // truck and coin store buttons built further down.
        var iap = IapListener(null);
        var hud = Make("HUD").transform;
        var scene = hud.gameObject.AddComponent<MySceneManager>();
        var status = Make("StatusCanvas", hud).transform;
        Make<Image>("Steering Wheel", status).gameObject.AddComponent<RCC_UISteeringWheelController>();
        Make<Image>("GoldCoin", status);
        scene.currentLevel = MakeText("CurrentLevel", status);
        scene.collectedCoinText = MakeText("CollectedCoins", status);
        scene.numCoinText = MakeText("NumCoins", status);
        scene.steerValueText = MakeText("Balance", status);
        scene.livesParent = Make("Lives", status).transform;
        // Six life images: i < 3 leaves Life1 to Life3 active and Life4 to Life6 inactive.
        // GoldenLife also starts inactive.
        for (int i = 0; i < 6; i++) Make<Image>("Life" + (i + 1), scene.livesParent, i < 3);
        Make<Image>("GoldenLife", scene.livesParent, false);
        MakeButton("PauseButton", status, scene.Paused);
        // These buttons have no listener from here; their click behaviour comes from the ad
        // components added to them.
        MakeButton("RestartButton", status).gameObject.AddComponent<NonRewardAds>();
        MakeButton("MenuButton", status).gameObject.AddComponent<NonRewardAdsMenu>();
        MakeButton("SkipLevelButton", status).gameObject.AddComponent<SkipNonRewardedAd>();
        MakeButton("CloseButton", Make("Help_Panel", hud).transform, scene.CloseHelpPanel);

        // NextPanel starts hidden. Program reads its texts after the truck is parked.
        scene.nextPanel = Make("NextPanel", hud, false);
        var next = scene.nextPanel.transform;
        Make<Image>("Stars", next);
        scene.objectiveRewardText = MakeText("ObjectiveReward", next);
        scene.coinsText = MakeText("Coins", next);
        scene.coinRewardText = MakeText("CoinReward", next);
        scene.carDamagePenaltyText = MakeText("CarDamagePenalty", next);
        scene.trafficDamagePenaltyText = MakeText("TrafficDamagePenalty", next);
        scene.totalRewardText = MakeText("TotalReward", next);
        scene.numLevelCompleteText = MakeText("LevelComplete", next);
        // Only a level that is not last gets a NextButton.
        if (!last) MakeButton("NextButton", next).gameObject.AddComponent<NonRewardedNext>();
        MakeButton("MenuButton", next).gameObject.AddComponent<NonRewardAdsMenu>();

        scene.pausePanel = Make("PausePanel", hud, false);
        var pause = scene.pausePanel.transform;
        scene.mainButtons = Make("MainButtons", pause);
        scene.warningMenu = Make("WarningMenu", pause, false);
        scene.warningRestart = Make("WarningRestart", pause, false);
        Make("PauseTitle", pause);
        // These two panels are created hidden and are not stored in any field.
        Make("LastLifePanel", pause, false);
        Make("CalleroLastLifePanel", pause, false);
        MakeButton("ResumeButton", scene.mainButtons.transform, scene.Resume);
        MakeButton("RestartButton", scene.mainButtons.transform, scene.RestartSceneWarning);
        MakeButton("MenuButton", scene.mainButtons.transform, scene.MenuWarning);
        MakeButton("ResetButton", scene.mainButtons.transform, scene.CheckReadyToReset);
        MakeButton("RestartYes", scene.warningRestart.transform, scene.RestartYes);
        MakeButton("RestartNo", scene.warningRestart.transform, scene.RestartNo);
        MakeButton("MenuYes", scene.warningMenu.transform, scene.MenuYes);
        MakeButton("MenuNo", scene.warningMenu.transform, scene.MenuNo);

        scene.endPanel = Make("EndPanel", hud, false);
        scene.endPanel.AddComponent<Animator>();
        scene.endSubPanel = Make("EndSubPanel", scene.endPanel.transform);
        scene.confirmPanel = Make("ConfirmPanel", scene.endPanel.transform, false);
        scene.notEnoughCoins = Make("NotEnoughCoins", scene.confirmPanel.transform, false);
        var end = scene.endSubPanel.transform;
        MakeButton("ExtraLifeButton", end).gameObject.AddComponent<RewardedAds>();
        // The component is kept so that GoldenTruckButton can call its LogPromoTruck.
        var restartAd = MakeButton("RestartAdButton", end).gameObject.AddComponent<NonRewardedRestartAd>();
        MakeButton("ThreeLivesButton", end, scene.ThreeLivesPanel);
        MakeButton("TwoLivesButton", end, scene.TwoLives);
        var golden = Make("GoldenTruckPanel", scene.endPanel.transform, false);
        // Its listeners run in this order: BuyGoldeTruckPanel, then showing the golden panel, then
        // LogPromoTruck.
        var goldenTruckButton = MakeButton("GoldenTruckButton", end, scene.BuyGoldeTruckPanel);
        goldenTruckButton.onClick.AddListener(() => golden.SetActive(true));
        goldenTruckButton.onClick.AddListener(restartAd.LogPromoTruck);
        StoreButton("BuyGoldenTruck", golden.transform, iap.BuyGoldenSuccess, iap.BuyGoldenFailed);
        // Closing calls CloseBuyPanel first and then hides the golden panel.
        MakeButton("CloseButton", golden.transform, scene.CloseBuyPanel).onClick.AddListener(() => golden.SetActive(false));
        MakeButton("BuyLivesButton", scene.confirmPanel.transform, scene.ThreeLives);
        MakeButton("CloseButton", scene.confirmPanel.transform, scene.CloseThreeLivesPanel);
        StoreButton("BuyCoins", scene.notEnoughCoins.transform, iap.BuyCoins, iap.BuyCoinFailed);
        scene.starSprites = new[] { Sprite("Star1"), Sprite("Star2"), Sprite("Star3") };
        scene.coinsAndPackSprites = new[] { Sprite("Coin"), Sprite("Pack") };

        var cameraObj = Make<RCC_Camera>("Camera");
        Make<MobileFastShadow>("Shadow");
        // The truck starts at (0, 0, −20), 20 units from the park zone at the origin.
        var truck = Vehicle("Truck", new Vector3(0, 0, -20));
        // ParkingManager sits on a child of "Parking", not on a root object.
        var parking = Make<ParkingManager>("ParkingManager", Make("Parking").transform);
        // Two AudioSources on one object, added in this order: EngineStop, then LifeLost.
        parking.gameObject.AddComponent<AudioSource>().clip = Clip("EngineStop", 1);
        parking.gameObject.AddComponent<AudioSource>().clip = Clip("LifeLost", 1);
        parking.mat_Orange = Material("Orange");
        parking.mat_Green = Material("Green");
        parking.cameraObj = cameraObj.transform;
        parking.vehicles = new[] { truck.transform };
        // The zone is the first child of ParkingManager, so Program's GetChild(0) finds it. It
        // starts with the same Orange material that mat_Orange holds.
        ParkZone(parking.transform, "ParkZone", Vector3.zero, parking.mat_Orange);
    }

    /// <summary>A drivable vehicle with its body collider tagged "Vehicle" as child 0.</summary>
    public static RCC_CarControllerV3 Vehicle(string name, Vector3 position)
    {
        var car = Make<RCC_CarControllerV3>(name);
        car.transform.position = position;
        // Mass is 2000.
        car.gameObject.AddComponent<Rigidbody>().mass = 2000;
        car.gameObject.AddComponent<RCC_CameraConfig>();
        // The body collider is always child 0 of the vehicle, and Program reads it as
        // truck.GetChild(0).
        Make<BoxCollider>("Body", car.transform).tag = "Vehicle";
        return car;
    }

    /// <summary>A park zone (MeshRenderer) with its trigger child (BoxCollider, ChildTrigger).</summary>
    public static Transform ParkZone(Transform parking, string name, Vector3 position, Material material, bool active = true)
    {
        var zone = Make<MeshRenderer>(name, parking, active);
        zone.material = material;
        // The position is set after parenting, so it is a world position no matter where the
        // parent is.
        zone.transform.position = position;
        var trigger = Make<BoxCollider>("Trigger", zone.transform);
        // Trigger is child 0 of the zone and carries the ChildTrigger that Program sends
        // OnTriggerStay to.
        trigger.isTrigger = true;
        trigger.gameObject.AddComponent<ChildTrigger>();
        return zone.transform;
    }
}
