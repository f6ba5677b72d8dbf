/*
 * Tests the cargo, docking, hydraulic, trailer and gate scripts by building small objects into a
 * loaded level and sending them trigger and collision messages through Host.Physics instead of
 * simulating physics. Time moves only with Host.Frame and Host.Run, so a Frame lets Start or
 * Update react to what the test has just set. Scoring is read from ParkingManager's collectedCoin
 * and the HUD's coin text. In these tests ParkingManager's first child, hidden beforehand, becomes
 * active once the count reaches numCoin.
 */
using _1EasyParking.Scripts;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CargoTests
{
    /// <summary>
    /// The scripts swap renderer materials between these two, and the tests compare them by
    /// reference with Assert.Same.
    /// </summary>
    static readonly Material Green = Scenes.Material("Green"), Red = Scenes.Material("Red");
    static ParkingManager Parking => Game.Find<ParkingManager>();
    static MySceneManager HUD => Game.Find<MySceneManager>();

    static Collider Tagged(string tag, Transform parent = null)
    {
        var collider = Scenes.Make<BoxCollider>(tag, parent);
        collider.tag = tag;
        return collider;
    }

    /// <summary>A tray, pack or container: body, sound and four parts (part 3 is its marker).</summary>
    static Collider Cargo(string tag)
    {
        var cargo = Tagged(tag);
        cargo.gameObject.AddComponent<Rigidbody>();
        cargo.gameObject.AddComponent<AudioSource>();
        for (int i = 0; i < 4; i++) Scenes.Make("Part" + i, cargo.transform);
        return cargo;
    }

    static Docking Spot(Transform parent = null)
    {
        var mesh = Scenes.Make<MeshRenderer>("Spot", parent);
        mesh.material = Green;
        var spot = mesh.gameObject.AddComponent<Docking>();
        (spot.mat_green, spot.mat_red, spot.dock) = (Green, Red, true);
        return spot;
    }

    static T Dock<T>(GameObject spot) where T : MonoBehaviour
    {
        // T sits on a child of a new Rigidbody named Body, so the dock's parent carries the body
        // that cargo is joined to. The spot goes into the field named docking by reflection, so
        // one helper serves every dock type.
        var dock = Scenes.Make<T>(typeof(T).Name, Scenes.Make<Rigidbody>("Body").transform);
        typeof(T).GetField("docking").SetValue(dock, spot);
        return dock;
    }

    /// <summary>
    /// Delivers the named physics message to the receiver's object as if other had touched it.
    /// </summary>
    static void Touch(Component receiver, string message, Collider other) => Host.Physics(receiver.gameObject, message, other);

    [Fact]
    public void DockingSpots_TurnRedWhileOccupied()
    {
        Game.Level();
        var spot = Spot();
        var inside = Spot();
        inside.packInsideTheContainer = true;
        var onTruck = Spot(Parking.vehicles[0]);
        var barrels = Scenes.Make<MeshRenderer>("Barrels").gameObject.AddComponent<LoadInContainer>();
        (barrels.mat_green, barrels.mat_red) = (Green, Red);
        // The first frame gives each spot a TargetIndicator aimed at the target camera with a
        // spawned SpotIndicator icon. It also hides a spot carried on a vehicle while that vehicle
        // can be driven.
        Host.Frame();
        Assert.Same(Parking.targetCamera.transform, spot.GetComponent<TargetIndicator>().target);
        Assert.Equal("SpotIndicator(Clone)", spot.GetComponent<TargetIndicator>().iconLocation.name);
        Assert.False(onTruck.GetComponent<MeshRenderer>().enabled);
        Parking.vehicles[0].GetComponent<RCC_CarControllerV3>().canControl = false;
        Host.Frame();
        Assert.True(onTruck.GetComponent<MeshRenderer>().enabled);

        // A pack makes a plain spot red and undockable. A spot marked packInsideTheContainer stays
        // dockable with the pack but not with an Area, and a Barrel blocks the barrel loader. Each
        // exit undoes its case.
        var pack = Tagged("Pack");
        var area = Tagged("Area");
        Touch(spot, "OnTriggerStay", pack);
        Touch(inside, "OnTriggerStay", pack);
        Touch(barrels, "OnTriggerStay", Tagged("Barrel"));
        Assert.Same(Red, spot.GetComponent<Renderer>().material);
        Assert.False(spot.dock);
        Assert.True(inside.dock);
        Assert.False(barrels.dock);
        Touch(inside, "OnTriggerStay", area);
        Assert.False(inside.dock);
        Touch(spot, "OnTriggerExit", pack);
        Touch(inside, "OnTriggerExit", area);
        Touch(barrels, "OnTriggerExit", Tagged("Barrel"));
        Assert.Same(Green, spot.GetComponent<Renderer>().material);
        Assert.True(spot.dock && inside.dock && barrels.dock);
        // The dock flag follows the renderer's material on the next frame.
        spot.GetComponent<Renderer>().material = Red;
        Host.Frame();
        Assert.False(spot.dock);
    }

    [Fact]
    public void PackDocked_ScoresAPackTrayOnceOnADockableSpot()
    {
        Game.Level();
        // With numCoin 1 the single load finishes the level.
        Parking.numCoin = 1;
        Parking.transform.GetChild(0).gameObject.SetActive(false);
        var spot = Spot();
        var dock = Dock<PackDocked>(spot.gameObject);
        dock.notAPack = Scenes.Make("NotAPack", null, false);
        Host.Frame();
        // A car tray on a pack dock shows the notAPack hint, which is hidden again within 1.22
        // seconds.
        Touch(dock, "OnCollisionEnter", Cargo("CarTray"));
        Assert.True(dock.notAPack.activeSelf);
        Host.Run(1.22f);
        Assert.False(dock.notAPack.activeSelf);
        // While the spot cannot dock, the tray is left free.
        spot.dock = false;
        var tray = Cargo("PackTray");
        Touch(dock, "OnCollisionEnter", tray);
        Assert.False(tray.GetComponent<Rigidbody>().isKinematic);
        spot.dock = true;
        // A second touch by the same tray adds nothing: one sound and one coin. The docked tray is
        // frozen, and its marker part and the spot are hidden.
        Touch(dock, "OnCollisionEnter", tray);
        Touch(dock, "OnCollisionEnter", tray);
        Assert.True(tray.GetComponent<Rigidbody>().isKinematic);
        Assert.False(tray.transform.GetChild(3).gameObject.activeSelf);
        Assert.False(spot.gameObject.activeSelf);
        Assert.Single(tray.GetComponent<AudioSource>().played);
        Assert.Equal("1", HUD.collectedCoinText.text);
        Assert.True(Parking.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void CarAndSemiDocks_TakeTheirOwnTrays()
    {
        Game.Level();
        var carDock = Dock<CarDocked>(Spot().gameObject);
        carDock.notACar = Scenes.Make("NotACar", null, false);
        var semiDock = Dock<SemiPackDocked>(Spot().gameObject);
        Host.Frame();
        // A pack tray on the car dock shows notACar. The later three touches give only two coins,
        // so one of them is not counted.
        Touch(carDock, "OnCollisionEnter", Cargo("PackTray"));
        Assert.True(carDock.notACar.activeSelf);
        var car = Cargo("CarTray");
        var semi = Cargo("SemiTray");
        Touch(semiDock, "OnCollisionEnter", car);
        Touch(carDock, "OnCollisionEnter", car);
        Touch(semiDock, "OnCollisionEnter", semi);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic && semi.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(2, Parking.collectedCoin);
    }

    [Fact]
    public void ContainerDocked_LocksOrFreezesAndMoreToLoadScoresOnTheThird()
    {
        Game.Level();
        var locking = Dock<ContainerDocked>(Spot().gameObject);
        // With loadOn, the dock joins the container on OnCollisionStay: the joint connects to the
        // dock's parent body with angular Z locked, mass becomes 100 and the container takes the
        // dock's parent. Without loadOn, the container is frozen on OnCollisionEnter. Each scores
        // one coin.
        locking.loadOn = true;
        var freezing = Dock<ContainerDocked>(Spot().gameObject);
        Host.Frame();
        var locked = Cargo("Container");
        var joint = locked.gameObject.AddComponent<ConfigurableJoint>();
        Touch(locking, "OnCollisionStay", locked);
        Assert.Same(locking.transform.parent.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.Equal(ConfigurableJointMotion.Locked, joint.angularZMotion);
        Assert.Equal(100, locked.GetComponent<Rigidbody>().mass);
        Assert.Same(locking.transform.parent, locked.transform.parent);
        var frozen = Cargo("Container");
        Touch(freezing, "OnCollisionEnter", frozen);
        Assert.True(frozen.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(2, Parking.collectedCoin);

        var more = new ContainerDocked[3];
        // Docks marked moreToLoad count together: the first two containers add nothing and the
        // third adds the coin, so the total goes 2, 2, 3.
        for (int i = 0; i < 3; i++) (more[i] = Dock<ContainerDocked>(Spot().gameObject)).moreToLoad = true;
        Host.Frame();
        for (int i = 0; i < 3; i++)
        {
            Touch(more[i], "OnCollisionEnter", Cargo("Container"));
            Assert.Equal(i < 2 ? 2 : 3, Parking.collectedCoin);
        }
    }

    /// <summary>A trailer with its hidden highlight, and its SemiLoad dock behind a free barrel spot.</summary>
    static TrailerCollision Trailer()
    {
        var trailer = Scenes.Make<TrailerCollision>("Trailer");
        trailer.gameObject.AddComponent<Rigidbody>();
        trailer.highLightObj = Scenes.Make("Highlight", null, false);
        var barrels = Scenes.Make<MeshRenderer>("Barrels").gameObject.AddComponent<LoadInContainer>();
        barrels.dock = true;
        Scenes.Make<LoadedInContainer>("SemiLoad", trailer.transform).docking = barrels.gameObject;
        return trailer;
    }

    [Fact]
    public void LoadedInContainer_FixesTraysToTheTrailerAndHighlightsTheLastLoad()
    {
        Game.Level();
        // With two loads needed, the semi tray is fixed to the trailer's body by a FixedJoint and
        // lights the highlight, yet the level is not done. The container on the extraDock load is
        // frozen and completes it.
        Parking.numCoin = 2;
        var trailer = Trailer();
        var semiLoad = trailer.GetComponentInChildren<LoadedInContainer>();
        var spot = Spot();
        var containerLoad = Scenes.Make<LoadedInContainer>("ContainerLoad", trailer.transform);
        (containerLoad.docking, containerLoad.extraDock) = (spot.gameObject, true);
        Parking.transform.GetChild(0).gameObject.SetActive(false);
        Host.Frame();
        var tray = Cargo("SemiTray");
        Touch(semiLoad, "OnCollisionEnter", tray);
        Assert.Same(trailer.GetComponent<Rigidbody>(), tray.GetComponent<FixedJoint>().connectedBody);
        Assert.True(trailer.highLightObj.activeSelf);
        Assert.False(Parking.transform.GetChild(0).gameObject.activeSelf);
        var container = Cargo("Container");
        Touch(containerLoad, "OnCollisionEnter", container);
        Assert.True(container.GetComponent<Rigidbody>().isKinematic);
        Assert.True(Parking.transform.GetChild(0).gameObject.activeSelf);
    }

    /// <summary>A level with 3 loads: a trailer taking one semi tray, and three stacked containers.</summary>
    static void ThreeLoads()
    {
        // Three coins are needed; the semi load gives one and the three stacked containers one
        // between them.
        Parking.numCoin = 3;
        Trailer();
        for (int i = 0; i < 3; i++)
        {
            var stacked = Dock<ContainerDocked>(Spot().gameObject);
            (stacked.moreToLoad, stacked.name) = (true, "Stack" + i);
        }
    }

    /// <summary>
    /// Finds the dock by name at each call, so after a restart it reaches whatever object now has
    /// that name.
    /// </summary>
    static void Load(string dock, string cargo) => Touch(Game.Find(dock).transform, "OnCollisionEnter", Cargo(cargo));

    [Fact]
    public void LoadCounts_StartFromZeroWhenTheLevelIsRestarted()
    {
        Game.Level(extra: ThreeLoads);
        Load("SemiLoad", "SemiTray");
        Load("Stack0", "Container");
        Load("Stack1", "Container");
        Game.Press("PauseButton");
        Game.Press("RestartButton");
        Game.Press("RestartYes");
        Host.Frame();
        Load("SemiLoad", "SemiTray");
        Load("Stack0", "Container");
        Assert.False(Game.Find<TrailerCollision>().highLightObj.activeSelf);
        // Before the restart the semi load and two containers were counted. Had the stacked count
        // carried over, Stack0 would be its third and the total 2. It reads 1, and only Stack2
        // adds the second coin, so loads count again from zero.
        Assert.Equal(1, Parking.collectedCoin);
        Load("Stack1", "Container");
        Load("Stack2", "Container");
        Assert.Equal(2, Parking.collectedCoin);
    }

    [Fact]
    public void GirderBridge_ScoresOnceWhenBothSidesHoldTheContainer()
    {
        Game.Level();
        var bridge = Scenes.Make<AudioSource>("Bridge");
        Scenes.Make("Deck", bridge.transform);
        Scenes.Make("Gap", bridge.transform);
        var check = Scenes.Make<GirderCheck>("GirderCheck");
        check.bridge = bridge.gameObject;
        var left = Scenes.Make<LeftGirder>("Left", check.transform);
        var right = Scenes.Make<RightGirder>("Right", check.transform);
        Host.Frame();
        var container = Tagged("Container");
        // The container leaves the left girder before reaching the right, so the check stays
        // active, because scoring needs both sides held at once. Once both are held, within 0.1
        // seconds the bridge plays its sound once, hides its Gap child and adds a coin, and the
        // check turns itself off.
        Touch(left, "OnTriggerEnter", container);
        Touch(left, "OnTriggerExit", container);
        Touch(right, "OnTriggerEnter", container);
        Host.Frame();
        Assert.True(check.gameObject.activeSelf);
        Touch(left, "OnTriggerEnter", container);
        Host.Run(0.1f);
        Assert.False(bridge.transform.GetChild(1).gameObject.activeSelf);
        Assert.Single(bridge.played);
        Assert.Equal(1, Parking.collectedCoin);
        Assert.False(check.gameObject.activeSelf);
    }

    /// <summary>
    /// Parts of one straddle carrier from BuildStraddle, kept so a test can reach the sliders,
    /// joints, limit and the vehicle's first AudioSource.
    /// </summary>
    class Straddle
    {
        public StruddleController controller;
        public Slider main, hand;
        public HydraulicLimit limit;
        public ConfigurableJoint[] joints = new ConfigurableJoint[3];
        public AudioSource mainAudio;
    }

    static Straddle BuildStraddle()
    {
        var s = new Straddle();
        var vehicle = Scenes.Vehicle("Straddle", new Vector3(30, 0, 0));
        s.mainAudio = vehicle.gameObject.AddComponent<AudioSource>();
        vehicle.gameObject.AddComponent<AudioSource>();
        s.limit = Scenes.Make<HydraulicLimit>("HydraulicLimit");
        s.main = Scenes.Make<Slider>("MainSlider");
        s.main.gameObject.AddComponent<SpriteTouchPanelV>();
        s.hand = Scenes.Make<Slider>("HandSlider");
        s.hand.gameObject.AddComponent<SpriteTouchPanelH>();
        s.controller = vehicle.gameObject.AddComponent<StruddleController>();
        // As the tests read them, joint 2 follows the main slider, and joints 0 and 1 follow the
        // hand slider.
        s.controller.motionObj = new Rigidbody[3];
        for (int i = 0; i < 3; i++)
        {
            s.controller.motionObj[i] = Scenes.Make<Rigidbody>("Part" + i, vehicle.transform);
            s.joints[i] = s.controller.motionObj[i].gameObject.AddComponent<ConfigurableJoint>();
        }
        (s.controller.mainSlider, s.controller.handSlider) = (s.main, s.hand);
        (s.controller.mStart, s.controller.mLoop, s.controller.mEnd, s.controller.mWarning) =
            (Scenes.Clip("Start", 1), Scenes.Clip("Loop", 1), Scenes.Clip("End", 1), Scenes.Clip("Warning", 1));
        // The sliders reach the controller only through onValueChanged, so setting value calls
        // MainHydraulic or HandHydraulic.
        s.main.onValueChanged.AddListener(_ => s.controller.MainHydraulic(s.main));
        s.hand.onValueChanged.AddListener(_ => s.controller.HandHydraulic(s.hand));
        Host.Frame();
        return s;
    }

    static PointerEventData Pointer(int id, float dragY = 0) => new PointerEventData { pointerId = id, delta = new Vector2(0, dragY) };

    [Fact]
    public void Hydraulics_SlidersMoveTheJointsWithinTheirLimits()
    {
        Game.Level();
        var s = BuildStraddle();
        var panel = s.main.GetComponent<SpriteTouchPanelV>();
        Assert.True(s.limit.mainDown);
        // The same upward drag sets rodGoingDown when it comes from pointer 2 and clears it when
        // it comes from pointer 1.
        panel.OnPointerDown(Pointer(1));
        panel.OnPointerDown(Pointer(2));
        panel.OnDrag(Pointer(2, 5));
        Assert.True(panel.rodGoingDown);
        panel.OnDrag(Pointer(1, 5));
        Assert.False(panel.rodGoingDown);
        // Raising plays Start and moves joint 2's limit to 0.3 in 0.2 seconds, switches to Loop by
        // 0.4 seconds and stops at 2.5. Lowering waits while mainDown is false, then falls 0.2 in
        // 0.2 seconds to 2.3.
        s.main.value = 1;
        Host.Run(0.2f);
        Assert.Equal(0.3f, s.joints[2].linearLimit.limit, 3);
        Assert.Equal(new[] { "Start" }, s.mainAudio.played.ConvertAll(c => c.name));
        Host.Run(0.2f);
        Assert.Equal("Loop", s.mainAudio.clip.name);
        Host.Run(2f);
        Assert.Equal(2.5f, s.joints[2].linearLimit.limit, 1);
        s.main.value = -1;
        s.limit.mainDown = false;
        Host.Run(0.2f);
        Assert.Equal(2.5f, s.joints[2].linearLimit.limit, 1);
        s.limit.mainDown = true;
        Host.Run(0.2f);
        Assert.Equal(2.3f, s.joints[2].linearLimit.limit, 1);
        // Lifting one of two pointers keeps touchedV. After the last pointer is lifted, the slider
        // returns to 0 on the next frame and End plays a frame later.
        panel.OnPointerUp(Pointer(2));
        Assert.True(panel.touchedV);
        panel.OnPointerUp(Pointer(1));
        Host.Frame();
        Assert.Equal(0, s.main.value);
        Host.Frame();
        Assert.Equal("End", s.mainAudio.clip.name);

        var handPanel = s.hand.GetComponent<SpriteTouchPanelH>();
        // The hand slider moves joints 0 and 1 together, to about 0.25 after a second. It does
        // nothing while the vehicle cannot be driven.
        handPanel.OnPointerDown(Pointer(3));
        s.hand.value = 1;
        Host.Run(1f);
        Assert.InRange(s.joints[0].linearLimit.limit, 0.24f, 0.27f);
        Assert.Equal(s.joints[0].linearLimit.limit, s.joints[1].linearLimit.limit);
        s.controller.GetComponent<RCC_CarControllerV3>().canControl = false;
        s.hand.value = -1;
        Host.Run(0.2f);
        Assert.InRange(s.joints[0].linearLimit.limit, 0.24f, 0.27f);
    }

    [Fact]
    public void Hydraulics_WarningWhenTheMainMayNotGoDown()
    {
        Game.Level();
        var s = BuildStraddle();
        // Lowering while mainDown is false plays Warning after Start and Loop within 0.4 seconds.
        s.main.GetComponent<SpriteTouchPanelV>().OnPointerDown(Pointer(1));
        s.limit.mainDown = false;
        s.main.value = -1;
        Host.Run(0.4f);
        Assert.Equal(new[] { "Start", "Loop", "Warning" }, s.mainAudio.played.ConvertAll(c => c.name));
    }

    [Fact]
    public void MountTrailerAndLift_StopAndAllowTheLowering()
    {
        Game.Level();
        var limit = Scenes.Make<HydraulicLimit>("HydraulicLimit");
        var rod = Scenes.Make<SpriteTouchPanelV>("RodPanel");
        var spot = Spot();
        var trailer = Scenes.Make<TrailerCollision>("Trailer");
        trailer.rodMove = rod;
        var mount = Scenes.Make<MeshRenderer>("Mount").gameObject.AddComponent<MountContainer>();
        (mount.mat_Green, mount.mat_Red) = (Green, Red);
        Host.Frame();
        // An Area inside the mount turns it red, stops the main from lowering and holds the
        // trailer's container. Leaving lifts both.
        limit.mainDown = true;
        Touch(mount, "OnTriggerStay", Tagged("Area"));
        Assert.False(limit.mainDown);
        Assert.False(trailer.releaseContainer);
        Assert.Same(Red, mount.GetComponent<Renderer>().material);
        Touch(mount, "OnTriggerExit", Tagged("Area"));
        Assert.True(limit.mainDown && trailer.releaseContainer);

        // While the rod goes down and the spot cannot dock, a Rod touching the trailer stops the
        // main from lowering. A Pack leaving is ignored, and the Rod leaving lets the main lower
        // again.
        rod.rodGoingDown = true;
        spot.dock = false;
        Touch(trailer, "OnCollisionEnter", Tagged("Rod"));
        Assert.False(limit.mainDown);
        Touch(trailer, "OnCollisionExit", Tagged("Pack"));
        Assert.False(limit.mainDown);
        Touch(trailer, "OnCollisionExit", Tagged("Rod"));
        Assert.True(limit.mainDown);

        // A Dock touching the lift frees the stand: its joint drops the connected body and the
        // stand is held only in Z. Leaving reconnects it to the main body with no constraints.
        var lift = Scenes.Make<FixHydraulicLift>("Lift");
        lift.mainBody = Scenes.Make<Rigidbody>("MainBody");
        lift.freeStand = Scenes.Make<Rigidbody>("Stand");
        var standJoint = lift.freeStand.gameObject.AddComponent<ConfigurableJoint>();
        Touch(lift, "OnCollisionEnter", Tagged("Dock"));
        Assert.Null(standJoint.connectedBody);
        Assert.Equal(RigidbodyConstraints.FreezePositionZ, lift.freeStand.constraints);
        Touch(lift, "OnCollisionExit", Tagged("Dock"));
        Assert.Same(lift.mainBody, standJoint.connectedBody);
        Assert.Equal(RigidbodyConstraints.None, lift.freeStand.constraints);
    }

    [Fact]
    public void Trailers_EngineMassAndJoint()
    {
        Game.Level();
        var truck = Parking.vehicles[0].GetComponent<RCC_CarControllerV3>();
        var starter = Scenes.Make<StartEngine>("Starter", truck.transform);
        truck.canControl = false;
        Host.Frame();
        // A Rod leaving the starter gives the truck control only once a trailer with a rod panel
        // is on the truck.
        Touch(starter, "OnTriggerExit", Tagged("Rod"));
        Assert.False(truck.canControl);
        Scenes.Make<TrailerCollision>("Trailer", truck.transform).rodMove = Scenes.Make<SpriteTouchPanelV>("Rod");
        Host.Frame();
        Touch(starter, "OnTriggerExit", Tagged("Rod"));
        Assert.True(truck.canControl);

        var carrier = Scenes.Vehicle("Carrier", new Vector3(40, 0, 0));
        for (int i = 1; i <= 3; i++) Scenes.Make<Rigidbody>("Axle" + i, carrier.transform);
        var ramp = Scenes.Make<ReduceMass>("Ramp");
        var body = carrier.transform.GetChild(0).GetComponent<Collider>();
        // On the ramp a drivable carrier keeps mass 2000 and is marked mounted. When it cannot be
        // driven, its mass drops to 500 and axle 3 drops to 10. Leaving restores 2000, sets axle 2
        // to 50 and clears mounted.
        Touch(ramp, "OnTriggerStay", body);
        Assert.Equal(2000, carrier.GetComponent<Rigidbody>().mass);
        Assert.True(ramp.mounted);
        carrier.canControl = false;
        Touch(ramp, "OnTriggerStay", body);
        Assert.Equal(500, carrier.GetComponent<Rigidbody>().mass);
        Assert.Equal(10, carrier.transform.GetChild(3).GetComponent<Rigidbody>().mass);
        Touch(ramp, "OnTriggerExit", body);
        Assert.Equal(2000, carrier.GetComponent<Rigidbody>().mass);
        Assert.Equal(50, carrier.transform.GetChild(2).GetComponent<Rigidbody>().mass);
        Assert.False(ramp.mounted);

        truck.canControl = true;
        truck.gameObject.AddComponent<TruckJoint>();
        var home = Cargo("Home");
        var joint = home.gameObject.AddComponent<ConfigurableJoint>();
        // A Home body touching a drivable truck is locked to it by its joint, with mass 100.
        // Coming back after 2 seconds keeps it held, while 3.1 seconds away frees the joint and
        // sets mass 5.
        Touch(truck, "OnCollisionStay", home);
        Assert.Equal(100, home.GetComponent<Rigidbody>().mass);
        Assert.Same(truck.GetComponent<Rigidbody>(), joint.connectedBody);
        Assert.Equal(ConfigurableJointMotion.Locked, joint.xMotion);
        Touch(truck, "OnCollisionExit", home);
        Host.Run(2f);
        Touch(truck, "OnCollisionStay", home);
        Host.Run(1.2f);
        Assert.Same(truck.GetComponent<Rigidbody>(), joint.connectedBody);
        Touch(truck, "OnCollisionExit", home);
        Host.Run(3.1f);
        Assert.Equal(5, home.GetComponent<Rigidbody>().mass);
        Assert.Null(joint.connectedBody);
        Assert.Equal(ConfigurableJointMotion.Free, joint.xMotion);
        // A truck that cannot be driven does not reattach the body. Container and Ground tags
        // leave a body at mass 1.
        truck.canControl = false;
        Touch(truck, "OnCollisionStay", home);
        Assert.Equal(5, home.GetComponent<Rigidbody>().mass);
        var other = Cargo("Container");
        Touch(truck, "OnCollisionStay", other);
        Touch(truck, "OnCollisionStay", Tagged("Ground"));
        Assert.Equal(1, other.GetComponent<Rigidbody>().mass);
    }

    [Fact]
    public void Gates_OpenForWhatStaysAndCloseOnceCrossed()
    {
        Game.Level();
        var vehicles = Scenes.Make<VehicleManager>("VehicleManager");
        var box = Scenes.Make<BoxCollider>("Gate");
        var gate = box.gameObject.AddComponent<BarryGateController>();
        gate.barryGate = Scenes.Make<Animator>("Barrier").gameObject;
        // The barrier script starts disabled, and a vehicle staying at the entry enables it on the
        // next frame.
        gate.enabled = false;
        var entry = Scenes.Make<AllowEntery>("Entry", box.transform);
        var exit = Scenes.Make<StopExist>("Exit", box.transform);
        var guard = Scenes.Make<BoxCollider>("Guard");
        var child = Scenes.Make<BoxCollider>("Sensor", guard.transform).gameObject.AddComponent<ChildTrigger>();
        child.GetComponent<Collider>().isTrigger = true;
        Host.Frame();
        var car = Tagged("Vehicle");
        Touch(entry, "OnTriggerStay", car);
        Host.Frame();
        // An opening gate turns its box into a trigger so the vehicle can pass, sets Open on the
        // barrier and marks the gate opened on VehicleManager.
        Assert.True(gate.enabled && box.isTrigger);
        Assert.True(gate.barryGate.GetComponent<Animator>().GetBool("Open"));
        Assert.True(vehicles.gateOpened);
        // The gate stays open while the vehicle is at the exit and closes only once it leaves
        // there. The box turns solid and Open is cleared, and a second later the script is
        // disabled again.
        Touch(exit, "OnTriggerStay", car);
        Touch(entry, "OnTriggerExit", car);
        Assert.True(box.isTrigger);
        Touch(exit, "OnTriggerExit", car);
        Host.Frame();
        Assert.False(box.isTrigger);
        Assert.False(vehicles.gateOpened);
        Assert.False(gate.barryGate.GetComponent<Animator>().GetBool("Open"));
        Host.Run(1f);
        Assert.False(gate.enabled);
        // A closed, disabled gate does not reopen for a vehicle at the entry.
        Touch(entry, "OnTriggerStay", car);
        Touch(entry, "OnTriggerExit", car);
        Assert.False(box.isTrigger);

        // A Rod entering the guard's sensor makes the guard solid while the sensor stays a
        // trigger, and the vehicle leaving makes the guard a trigger again.
        guard.isTrigger = true;
        Touch(child, "OnTriggerEnter", Tagged("Rod"));
        Assert.False(guard.isTrigger);
        Assert.True(child.GetComponent<Collider>().isTrigger);
        Touch(child, "OnTriggerExit", car);
        Assert.True(guard.isTrigger);
    }
}
