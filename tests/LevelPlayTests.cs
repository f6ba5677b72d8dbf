/*
 * Plays a level scene through the test host and checks parking, hits and lives, buying lives back,
 * coins, stars, and the pause, restart and next-level flows. Each test starts with Game.Level,
 * which makes a fresh data folder and loads Level1 or a named level. Prefs can be written before
 * the start, and extra objects are built into the level as it comes up. Physics callbacks are sent
 * straight to objects through Host.Physics, and Host.Run and Host.Frame step time. The order and
 * spacing of hits and waits in a test therefore set the timing it checks.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPlayTests
{
    /// <summary>
    /// Looked up on every read, so after another Game.Level call it refers to the newly loaded
    /// scene's manager rather than a destroyed one.
    /// </summary>
    static ParkingManager Parking => Game.Find<ParkingManager>();
    static MySceneManager HUD => Game.Find<MySceneManager>();
    /// <summary>
    /// The driven vehicle is always the first entry; AddVehicle appends any others after it.
    /// </summary>
    static RCC_CarControllerV3 Truck => Parking.vehicles[0].GetComponent<RCC_CarControllerV3>();
    /// <summary>
    /// Zones are the parking manager's children in order; AddVehicle adds one per extra vehicle, so
    /// Zone(1) belongs to vehicles[1].
    /// </summary>
    static Transform Zone(int i = 0) => Parking.transform.GetChild(i);

    /// <summary>
    /// A bare box collider whose tag alone selects the branch a hit takes; the tests vary only the
    /// tag ("Wall", "AI", "Untagged").
    /// </summary>
    static Collider Obstacle(string tag)
    {
        var obstacle = Scenes.Make<BoxCollider>(tag + "Obstacle");
        obstacle.tag = tag;
        return obstacle;
    }

    /// <summary>
    /// Delivers the collision straight to the truck's root object, as if the obstacle had touched
    /// it.
    /// </summary>
    static void Hit(Collider obstacle) => Host.Physics(Truck.gameObject, "OnCollisionEnter", obstacle);
    /// <summary>
    /// Life icons are children of livesParent; with the default three lives, index 2 is the icon
    /// the first lost life hides.
    /// </summary>
    static bool LifeShown(int i) => HUD.livesParent.GetChild(i).gameObject.activeSelf;

    /// <summary>
    /// Same zone, three tries: rolling at speed 1 is green but not accepted, a 30° turn shows
    /// orange, and a 180° turn (reversed in) is accepted, hiding the zone and opening the next
    /// panel.
    /// </summary>
    [Fact]
    public void ParkingBranches_MovingMisalignedAndReversed()
    {
        Game.Level();
        var zone = Zone().GetComponent<Renderer>();
        Game.Park(Truck.transform, Zone(), speed: 1);
        Assert.Same(Parking.mat_Green, zone.material);
        Assert.True(zone.gameObject.activeSelf);
        Game.Park(Truck.transform, Zone(), turn: 30);
        Assert.Same(Parking.mat_Orange, zone.material);
        Assert.True(zone.gameObject.activeSelf);
        Game.Park(Truck.transform, Zone(), turn: 180);
        Assert.Same(Parking.mat_Green, zone.material);
        Assert.False(zone.gameObject.activeSelf);
        Assert.True(HUD.nextPanel.activeSelf);
    }

    /// <summary>
    /// Adds another vehicle 20 units behind the line at x, with control off, a "Vehicle"-tagged
    /// child collider and an optional behaviour type, plus an inactive orange zone at the same x.
    /// Tests call it from Game.Level's extra callback so the vehicle is part of the level as it
    /// comes up.
    /// </summary>
    static RCC_CarControllerV3 AddVehicle(string name, float x, System.Type kind = null)
    {
        var parking = Parking;
        var car = Scenes.Vehicle(name, new Vector3(x, 0, -20));
        car.canControl = false;
        Scenes.Make<BoxCollider>("Hitch", car.transform).tag = "Vehicle";
        if (kind != null) car.gameObject.AddComponent(kind);
        // Arrays can't grow, so a new array with the car on the end replaces the list; its index
        // then matches the zone added next.
        parking.vehicles = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Append(parking.vehicles, car.transform));
        Scenes.ParkZone(parking.transform, name + "Zone", new Vector3(x, 0, 0), parking.mat_Orange, active: false);
        return car;
    }

    /// <summary>
    /// Parking one of two vehicles swaps zones without ending the level. After 1.02 s the camera
    /// follows the second vehicle, which only gets control and a running engine 0.2 s later.
    /// Parking it ends the level.
    /// </summary>
    [Fact]
    public void TwoVehicles_TheSecondTakesOverAndTheLastEndsTheLevel()
    {
        Game.Level(extra: () => AddVehicle("Truck2", 10));
        var second = Parking.vehicles[1].GetComponent<RCC_CarControllerV3>();
        var camera = Game.Find<RCC_Camera>();
        Game.Park(Truck.transform, Zone());
        Assert.False(Zone().gameObject.activeSelf);
        Assert.True(Zone(1).gameObject.activeSelf);
        Assert.False(HUD.nextPanel.activeSelf);
        Host.Run(1.02f);
        Assert.Same(second.transform, camera.playerCar);
        Assert.False(second.canControl);
        Host.Run(0.2f);
        Assert.True(second.canControl);
        Assert.True(second.engineRunning);
        Game.Park(second.transform, Zone(1));
        Assert.True(HUD.nextPanel.activeSelf);
    }

    [Fact]
    public void Transporter_NeedsTheCentreAndMovesTheShutterAndTheCargo()
    {
        Game.Level(extra: () =>
        {
            // Turns the parking manager into transporter mode with a shutter raised 65° about x,
            // then adds the cargo car (vehicles[1], Zone(1)) and the transporter (vehicles[2],
            // Zone(2)).
            Parking.transporterTruck = true;
            Parking.shutter = Scenes.Make("Shutter").transform;
            Parking.shutter.rotation = Quaternion.Euler(65, 0, 0);
            AddVehicle("Car", 10, typeof(TransportCar));
            AddVehicle("Transporter", 20, typeof(TransporterTruck));
        });
        var car = Parking.vehicles[1];
        // A sideways offset of 0.45 is refused and 0.35 accepted, so the allowed offset lies
        // between the two.
        Game.Park(Truck.transform, Zone(), offset: 0.45f);
        Assert.True(Zone().gameObject.activeSelf);
        Game.Park(Truck.transform, Zone(), offset: 0.35f);
        Assert.False(Zone().gameObject.activeSelf);
        Host.Run(6f);
        // rotation.x here is a quaternion component, not degrees; at or below 0 means the shutter
        // has come down within 6 s of the truck parking.
        Assert.True(Parking.shutter.rotation.x <= 0);
        Game.Park(car, Zone(1));
        Host.Run(6f);
        // After the car parks, the shutter goes back up, and the car is made cargo: its mass is
        // 50, its gravity is off and its second child is untagged.
        Assert.True(Parking.shutter.rotation.x >= 0.53755f);
        Assert.Equal(50, car.GetComponent<Rigidbody>().mass);
        Assert.False(car.GetComponent<Rigidbody>().useGravity);
        Assert.Equal("Untagged", car.GetChild(1).tag);
    }

    /// <summary>
    /// The icon starts 25 above the zone. With the truck moved to z = -100, the icon moves to z =
    /// -70, 30 units from the truck toward the zone, instead of staying over the zone.
    /// </summary>
    [Fact]
    public void ZoneIconStaysWithinReachOfTheVehicleIndicator()
    {
        Game.Level();
        var icon = Zone().GetComponent<TargetIndicator>().iconLocation;
        Host.Frame();
        Assert.Equal(new Vector3(0, 25, 0), icon.position);
        Truck.transform.position = new Vector3(0, 0, -100);
        Host.Frame();
        Assert.Equal(new Vector3(0, 25, -70), icon.position);
    }

    [Fact]
    public void AWallHitTakesALifeAfterAMomentAndASecondHitBeforeItSettlesCountsNothing()
    {
        Game.Level();
        var wall = Obstacle("Wall");
        // The second AudioSource on the parking manager is read as the life-lost sound.
        var lifeLost = Parking.GetComponents<AudioSource>()[1];
        // An untagged hit first, to show it adds nothing before the wall hits are counted.
        Hit(Obstacle("Untagged"));
        Hit(wall);
        Host.Run(0.2f);
        // This repeat comes 0.2 s after the first wall hit, before that hit has settled, and must
        // cost nothing extra.
        Hit(wall);
        Assert.True(LifeShown(2));
        Host.Run(0.2f);
        // The icon goes between 0.2 s and 0.4 s after the hit, with the sound played just once for
        // both hits.
        Assert.False(LifeShown(2));
        Assert.True(LifeShown(1));
        Assert.Single(lifeLost.played);
        Host.Run(0.6f);
        // One second after the first hit, a wall hit counts again, giving a count of 2.
        Hit(wall);
        Host.Run(0.4f);
        Assert.False(LifeShown(1));
        Assert.Equal(2, Parking.wallHitCount);
    }

    /// <summary>
    /// Three fresh levels, one per hit forwarder. From the body, RigidHit leaves readyForHit true
    /// on an AI hit, while a wall hit clears it and counts one. TrailerHit destroys an AI obstacle
    /// within 0.4 s and costs no life. RCC_Car_RigidHit counts an AI hit on the cab as a wall hit.
    /// </summary>
    [Fact]
    public void HitForwarders_ReachTheCarController()
    {
        Game.Level();
        var body = Truck.transform.GetChild(0).gameObject;
        body.AddComponent<RigidHit>();
        Host.Physics(body, "OnCollisionEnter", Obstacle("AI"));
        Assert.True(Parking.readyForHit);
        Host.Physics(body, "OnCollisionEnter", Obstacle("Wall"));
        Assert.False(Parking.readyForHit);
        Assert.Equal(1, Parking.wallHitCount);

        Game.Level();
        var trailer = Scenes.Make<TrailerHit>("Trailer", Truck.transform).gameObject;
        var ai = Obstacle("AI");
        Host.Physics(trailer, "OnCollisionEnter", ai);
        Host.Run(0.4f);
        // A destroyed UnityEngine.Object converts to false, so this checks the obstacle was
        // destroyed.
        Assert.False(ai.gameObject);
        Assert.Equal(0, Parking.wallHitCount);
        Assert.False(LifeShown(2));

        Game.Level();
        var rigid = Scenes.Make<RCC_Car_RigidHit>("Cab", Truck.transform).gameObject;
        Host.Physics(rigid, "OnCollisionEnter", Obstacle("AI"));
        Assert.Equal(1, Parking.wallHitCount);
    }

    /// <summary>Three settled wall hits; the end panel is still 0.1 s away.</summary>
    static void SpendAllLives()
    {
        var wall = Obstacle("Wall");
        // Three hits 0.9 s apart, each past the window in which a repeat hit is ignored, so all
        // count; 2.7 s in all.
        for (int i = 0; i < 3; i++)
        {
            Hit(wall);
            Host.Run(0.9f);
        }
    }

    /// <summary>
    /// One more 0.1 s after the third settled hit shows the animated end panel. The truck is
    /// disabled, time is slowed to 0.01 and the status canvas is gone.
    /// </summary>
    [Fact]
    public void LosingTheLastLifeEndsTheLevel()
    {
        Game.Level();
        SpendAllLives();
        Assert.False(HUD.endPanel.activeSelf);
        Host.Run(0.1f);
        Assert.True(HUD.endPanel.activeSelf);
        Assert.True(HUD.endPanel.GetComponent<Animator>().enabled);
        Assert.False(Truck.enabled);
        Assert.Equal(0.01f, Time.timeScale);
        Assert.False(Game.Find("StatusCanvas"));
    }

    [Fact]
    public void AGoldenTruckLosesNothing()
    {
        // PrefCrypt writes the purchase before the start, so the level reads it as it comes up.
        Game.Level(saved: () => PrefCrypt.SetBool("BuyGoldenTruck", true));
        // The golden truck shows the extra last icon and hides the first one; a wall hit then
        // counts nothing and readyForHit stays true.
        Assert.True(HUD.livesParent.GetChild(HUD.livesParent.childCount - 1).gameObject.activeSelf);
        Assert.False(LifeShown(0));
        Hit(Obstacle("Wall"));
        Host.Run(1f);
        Assert.Equal(0, Parking.wallHitCount);
        Assert.True(Parking.readyForHit);
    }

    /// <summary>
    /// Ends the level by running out of lives, the starting point for the buy-back tests.
    /// </summary>
    static void EndByHits()
    {
        SpendAllLives();
        Host.Run(0.1f);
        Assert.True(HUD.endPanel.activeSelf);
    }

    [Fact]
    public void ThreeLivesBuyLivesWithCoinsAndTheFinishCarriesThePenalty()
    {
        // 45000 coins less the 30000 that three lives cost leaves 15000, which the coin text
        // shows.
        Game.Level(saved: () => PlayerPrefs.SetInt("StoreTotalValue", 45000));
        EndByHits();
        Game.Press("ThreeLivesButton");
        Game.Press("BuyLivesButton");
        Assert.Equal(15000, PlayerPrefs.GetInt("StoreTotalValue"));
        Assert.Equal("15000", HUD.steerValueText.text);
        Assert.Contains("Bough_3_Lives", FB.LoggedEvents);
        Assert.False(HUD.endPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Truck.enabled);
        Assert.True(LifeShown(2));
        // Buying lives resets the hit count, restores the third icon and undoes the slowdown. A
        // hit straight after is ignored.
        Assert.Equal(0, Parking.wallHitCount);
        Hit(Obstacle("Wall"));
        Assert.Equal(0, Parking.wallHitCount);
        Host.Run(3f);
        Game.Park(Truck.transform, Zone());
        // Three bought lives carry a 30 penalty at the finish, against 45 for two and 60 for one.
        Assert.Equal("30", HUD.carDamagePenaltyText.text);
    }

    [Fact]
    public void ThreeLivesWithTooFewCoinsOnlyOpensTheNotice()
    {
        // 29999 is one below the price of three lives, so only the not-enough-coins notice opens
        // and no coins are taken.
        Game.Level(saved: () => PlayerPrefs.SetInt("StoreTotalValue", 29999));
        EndByHits();
        HUD.ThreeLivesPanel();
        HUD.ThreeLives();
        Assert.True(HUD.notEnoughCoins.activeSelf);
        Assert.True(HUD.endPanel.activeSelf);
        Assert.Equal(29999, PlayerPrefs.GetInt("StoreTotalValue"));
    }

    [Fact]
    public void LevelButtons_HelpCoinsFromTheNoticeKeptWhenScoredGoldenTruckOfferTwoLivesAndTheLastLevelsMenu()
    {
        // No coins saved, so BuyLivesButton opens the notice. BuyCoins adds nothing until
        // Host.StorePays is set, then brings the total to 60000. The golden truck offer logs
        // "A_Promo" exactly once and hides the end sub-panel until it is closed.
        Game.Level("Level2");
        Game.Press("CloseButton");
        Assert.False(Game.Find("Help_Panel"));
        EndByHits();
        Game.Press("ThreeLivesButton");
        Game.Press("BuyLivesButton");
        Game.Press("BuyCoins");
        Assert.Equal("0", HUD.steerValueText.text);
        Host.StorePays = true;
        Game.Press("BuyCoins");
        Assert.Equal("60000", HUD.steerValueText.text);
        Game.Press("CloseButton");
        Game.Press("GoldenTruckButton");
        Assert.Single(FB.LoggedEvents, "A_Promo");
        Assert.False(HUD.endSubPanel.activeSelf);
        Game.Press("BuyGoldenTruck");
        Assert.True(PrefCrypt.GetBool("BuyGoldenTruck"));
        Game.Press("CloseButton");
        Assert.True(HUD.endSubPanel.activeSelf && !Game.Find("GoldenTruckPanel"));
        Game.Press("TwoLivesButton");
        // Two lives resume the level; finishing Level2 adds 110 coins, shows no NextButton and
        // sends MenuButton through LoadingScene.
        Assert.Equal(2, HUD.lives);
        Assert.False(HUD.endPanel.activeSelf);
        Host.Run(0.1f);
        Game.Park(Truck.transform, Zone());
        Assert.Equal(60000 + 110, PlayerPrefs.GetInt("StoreTotalValue"));
        Host.Frame();
        Assert.False(Game.Find("NextButton"));
        Game.Press("MenuButton");
        Assert.Equal("LoadingScene", Game.Scene);
    }

    [Fact]
    public void OneAndTwoLivesResumeAndCarryTheirPenalties()
    {
        // Each grant runs on its own fresh level: one life finishes with a penalty of 60, two
        // lives with 45.
        foreach (var (grant, penalty) in new (System.Action, string)[] { (() => HUD.OneLife(), "60"), (() => HUD.TwoLives(), "45") })
        {
            Game.Level();
            EndByHits();
            grant();
            Assert.False(HUD.endPanel.activeSelf);
            Assert.True(LifeShown(0));
            Host.Run(0.1f);
            Game.Park(Truck.transform, Zone());
            Assert.Equal(penalty, HUD.carDamagePenaltyText.text);
        }
    }

    /// <summary>
    /// The reset button lives in the pause panel, so pausing must come first.
    /// </summary>
    static void Reset()
    {
        Game.Press("PauseButton");
        Game.Press("ResetButton");
    }

    /// <summary>
    /// A reset puts the truck back, counts as one hit and closes the pause panel. The 1 s waits
    /// keep the resets apart. With one life left, a reset moves nothing and leaves the pause panel
    /// open with its fifth child shown.
    /// </summary>
    [Fact]
    public void TheResetButtonCostsALifeAndMovesTheTruckBackUntilTheLastLife()
    {
        Game.Level();
        var start = Truck.transform.position;
        Truck.transform.position = new Vector3(5, 0, 5);
        Reset();
        Assert.Equal(start, Truck.transform.position);
        Assert.Equal(1, Parking.wallHitCount);
        Assert.False(LifeShown(2) || HUD.pausePanel.activeSelf);
        Host.Run(1f);
        Reset();
        Assert.Equal(1, Parking.nLife);
        Host.Run(1f);
        Truck.transform.position = new Vector3(5, 0, 5);
        Reset();
        Assert.True(HUD.pausePanel.activeInHierarchy && HUD.pausePanel.transform.GetChild(4).gameObject.activeInHierarchy);
        Assert.Equal(new Vector3(5, 0, 5), Truck.transform.position);
    }

    [Fact]
    public void SavedExtraLivesAddToTheStartingLives()
    {
        Game.Level(saved: () => PlayerPrefs.SetInt("ExtraLives", 2));
        Assert.Equal(5, HUD.lives);
        Assert.True(LifeShown(4));
        Assert.False(LifeShown(5));
        // The same two saved extra lives give five lives normally, but only three when a
        // CalleroSixWheel is in the level.
        Game.Level(saved: () => PlayerPrefs.SetInt("ExtraLives", 2), extra: () => Scenes.Make<CalleroSixWheel>("Callero"));
        Assert.Equal(3, HUD.lives);
        Assert.False(LifeShown(3));
    }

    [Fact]
    public void PauseMenu_PauseResumeWarningsHelpAndRestart()
    {
        Game.Level();
        Game.Press("PauseButton");
        Assert.True(HUD.pausePanel.activeSelf);
        // Pausing slows time to 0.01 rather than 0, pauses all audio and brakes the truck fully.
        Assert.Equal(0.01f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Assert.Equal(1, Truck.brakeInput);
        Game.Press("RestartButton");
        Assert.True(HUD.warningRestart.activeSelf);
        Assert.False(HUD.mainButtons.activeSelf);
        Assert.False(HUD.pausePanel.transform.GetChild(3).gameObject.activeSelf);
        Game.Press("RestartNo");
        Assert.True(HUD.mainButtons.activeSelf);
        Assert.True(HUD.pausePanel.transform.GetChild(3).gameObject.activeSelf);
        HUD.MenuWarning();
        Assert.True(HUD.warningMenu.activeSelf);
        Game.Press("MenuNo");
        Assert.False(HUD.warningMenu.activeSelf);
        Game.Press("ResumeButton");
        Assert.False(HUD.pausePanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
        Assert.True(Game.Find("StatusCanvas"));
        HUD.CloseHelpPanel();
        Assert.False(Game.Find("Help_Panel"));

        // RestartScene reloads Level1 within 0.04 s with the help panel back and logs a restart
        // event; confirming the menu warning reaches Home within 0.06 s and unpauses audio.
        HUD.RestartScene();
        Host.Run(0.04f);
        Assert.Equal("Level1", Game.Scene);
        Assert.True(Game.Find("Help_Panel"));
        Assert.Contains("Level1_Restarted", FB.LoggedEvents);
        HUD.Paused();
        HUD.MenuWarning();
        Game.Press("MenuYes");
        Host.Run(0.06f);
        Assert.Equal("Home", Game.Scene);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void NextSceneGoesThroughTheLoaderToTheNextIndex()
    {
        Game.Level();
        // The loader is up one frame after NextScene, and the level after Level1 within 0.04 s.
        HUD.NextScene();
        Host.Frame();
        Assert.Equal("LoadingScene", Game.Scene);
        Host.Run(0.04f);
        Assert.Equal("Level2", Game.Scene);
        Assert.Contains("Level1_Completed", FB.LoggedEvents);
        HUD.Menu();
        Host.Run(0.06f);
        Assert.Equal("Home", Game.Scene);
    }

    /// <summary>
    /// Used as an extra callback: it expects two coins and builds a "Coins" holder with an
    /// AudioSource and two spinning box-collider coins.
    /// </summary>
    static void Coins()
    {
        Parking.numCoin = 2;
        var holder = Scenes.Make("Coins");
        holder.AddComponent<AudioSource>();
        for (int i = 0; i < 2; i++) Scenes.Make<BoxCollider>("Coin" + i, holder.transform).gameObject.AddComponent<RotateCoin>();
    }

    [Fact]
    public void CoinsCountForVehiclesOnlyAndSpin()
    {
        Game.Level(extra: Coins);
        // A level with coins shows coin sprite 0; the plain level later shows sprite 1.
        Assert.Same(HUD.coinsAndPackSprites[0], Game.Find("GoldCoin").GetComponent<Image>().sprite);
        var coin = Game.Find("Coin0");
        float before = coin.transform.eulerAngles.z;
        Host.Run(1f);
        // 30° per second about z, compared to one decimal place.
        Assert.Equal(30f, coin.transform.eulerAngles.z - before, 1);
        // Only a vehicle's collider collects a coin: a wall leaves it, the truck's body hides it,
        // counts 1 and plays the holder's sound once.
        Host.Physics(coin, "OnTriggerEnter", Obstacle("Wall"));
        Assert.True(coin.activeSelf);
        Host.Physics(coin, "OnTriggerEnter", Truck.transform.GetChild(0).GetComponent<Collider>());
        Assert.False(coin.activeSelf);
        Assert.Equal("1", HUD.collectedCoinText.text);
        Assert.Single(Game.Find("Coins").GetComponent<AudioSource>().played);

        Game.Level();
        Assert.Same(HUD.coinsAndPackSprites[1], Game.Find("GoldCoin").GetComponent<Image>().sprite);
    }

    [Fact]
    public void BothCoinsTakenScoreFullMarks()
    {
        Game.Level(extra: Coins);
        foreach (var name in new[] { "Coin0", "Coin1" })
            Host.Physics(Game.Find(name), "OnTriggerEnter", Truck.transform.GetChild(0).GetComponent<Collider>());
        Game.Park(Truck.transform, Zone());
        // Both coins and no hits give a reward of 1100 and three stars saved under the level's
        // name.
        Assert.Equal("1100", HUD.totalRewardText.text);
        Assert.Equal("2 / 2", HUD.coinsText.text);
        Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
    }

    [Fact]
    public void StarRules_HalfOneStarPenaltiesTwoAndASavedRatingIsNeverLowered()
    {
        Game.Level();
        // Setting the count directly skips the hit delays: four hits give a reward of 40 and one
        // star, and a single settled hit gives 85 and two.
        Parking.wallHitCount = 4;
        Game.Park(Truck.transform, Zone());
        Assert.Equal("40", HUD.totalRewardText.text);
        Assert.Same(HUD.starSprites[0], Game.Find("Stars").GetComponent<Image>().sprite);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));

        Game.Level();
        Hit(Obstacle("Wall"));
        Host.Run(1f);
        Game.Park(Truck.transform, Zone());
        Assert.Equal("85", HUD.totalRewardText.text);
        Assert.Same(HUD.starSprites[1], Game.Find("Stars").GetComponent<Image>().sprite);
        Assert.Equal(2, PlayerPrefs.GetInt("Level1"));

        // A saved three-star rating stays at 3 after a one-star finish.
        Game.Level(saved: () => PlayerPrefs.SetInt("Level1", 3));
        Parking.wallHitCount = 4;
        Game.Park(Truck.transform, Zone());
        Assert.Equal(3, PlayerPrefs.GetInt("Level1"));
    }
}
