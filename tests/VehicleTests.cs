/*
 * Tests vehicle switching, AI traffic spawning and removal, road triggers, the touch orbit camera
 * and several small wheel and indicator helpers. Scenes come from Game.Level, with extra objects
 * built by Scenes.Make. Time advances through Host.Run and Host.Frame, and physics callbacks are
 * delivered directly through Host.Physics with the player's collider. Several assertions depend on
 * exact simulated delays, such as 0.52 s or 1.22 s.
 */
using taecg.tools.mobileFastShadow;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class VehicleTests
{
    /// <summary>
    /// Fetched fresh on each use, so it always refers to the currently loaded level.
    /// </summary>
    static ParkingManager Parking => Game.Find<ParkingManager>();
    static RCC_CarControllerV3 Car(int i) => Parking.vehicles[i].GetComponent<RCC_CarControllerV3>();

    /// <summary>Level1 with a second truck at x 40 and a VehicleManager as ParkingManager's parent.</summary>
    static VehicleManager Fleet()
    {
        VehicleManager manager = null;
        // The extra action runs while the level is set up, and the closure captures the manager it
        // creates.
        Game.Level(extra: () =>
        {
            var second = Scenes.Vehicle("Truck2", new Vector3(40, 0, -20));
            // The second truck starts without control, so only the first one is drivable.
            second.canControl = false;
            Parking.vehicles = new[] { Parking.vehicles[0], second.transform };
            manager = Parking.transform.parent.gameObject.AddComponent<VehicleManager>();
            manager.parentSlider = Scenes.Make("Sliders").transform;
            Scenes.Make("Slider1", manager.parentSlider);
            // Slider2 starts inactive. Switching must swap which slider is active.
            Scenes.Make("Slider2", manager.parentSlider, false);
            // The stop notice starts hidden and only appears when a switch is refused.
            manager.stopNotify = Scenes.Make("StopNotify", null, false);
        });
        return manager;
    }

    [Fact]
    public void Switching_HandsControlToTheNextVehicleAndWraps()
    {
        var manager = Fleet();
        var camera = Game.Find<RCC_Camera>();
        manager.SwitchVehicleButton();
        // Switching away stops the engine, brakes fully and plays the engine-stop sound exactly
        // once.
        Assert.False(Car(0).canControl || Car(0).engineRunning);
        Assert.Equal(1, Car(0).brakeInput);
        Assert.Single(Parking.engineStop.played);
        Assert.False(manager.parentSlider.GetChild(0).gameObject.activeSelf);
        Assert.True(manager.parentSlider.GetChild(1).gameObject.activeSelf);
        Assert.Same(Car(1).transform, Parking.targetCamera.transform.parent);
        Host.Run(0.52f);
        Assert.Same(Car(1).transform, camera.playerCar);
        // After 0.52 s the camera follows truck 2, sitting 2 units lower in x and 3 higher in y
        // than that truck's spawn point (40, 0, -20).
        Assert.Equal(new Vector3(38, 3, -20), camera.transform.position);
        Assert.Same(Car(1).gameObject, Game.Find<MobileFastShadow>().FollowTarget);
        Assert.True(Car(1).canControl && Car(1).engineRunning);
        // Holding V for two frames switches again, and from the last vehicle it wraps back to the
        // first.
        Host.HoldKey("v");
        Host.Frame();
        Host.Frame();
        Host.ReleaseKey("v");
        Host.Run(0.52f);
        Assert.Same(Car(0).transform, camera.playerCar);
        Assert.Equal(new Vector3(3, 3, -20), camera.transform.position);
        Assert.True(Car(0).canControl);
        Assert.False(Car(1).canControl);
    }

    [Fact]
    public void Switching_RefusedWhileMovingOrWithTheGateOpen()
    {
        var manager = Fleet();
        Car(0).GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 1);
        // A moving vehicle refuses the switch and shows the stop notice, which hides itself within
        // 1.22 s.
        manager.SwitchVehicleButton();
        Assert.True(Car(0).canControl);
        Assert.True(manager.stopNotify.activeSelf);
        Host.Run(1.22f);
        Assert.False(manager.stopNotify.activeSelf);
        Car(0).GetComponent<Rigidbody>().velocity = Vector3.zero;
        // With the gate open the switch is refused without showing the notice.
        manager.gateOpened = true;
        manager.SwitchVehicleButton();
        Assert.True(Car(0).canControl);
        Assert.False(manager.stopNotify.activeSelf);
    }

    static AIManager Traffic(bool moving = true)
    {
        var ai = Scenes.Make<AIManager>("AIManager");
        // Spawning waits one second between cars. Only spawn point 0 is moved, to x 50.
        ai.spawnDelay = 1;
        ai.spawnPonits = new[] { Scenes.Make("Spawn0").transform, Scenes.Make("Spawn1").transform, Scenes.Make("Spawn2").transform };
        ai.spawnPonits[0].position = new Vector3(50, 0, 0);
        var prefab = Scenes.Make<Rigidbody>("AICar");
        prefab.gameObject.AddComponent<BoxCollider>();
        // The prefab either drives forward at 5 units per second or stands still, so a test can
        // observe how standing cars are removed.
        prefab.velocity = moving ? new Vector3(0, 0, 5) : Vector3.zero;
        prefab.gameObject.AddComponent<RCC_AICarController>();
        prefab.gameObject.AddComponent<RCC_CarControllerV3>();
        Host.MakePrefab(prefab.gameObject);
        ai.AIVehicles = new[] { prefab.gameObject };
        return ai;
    }

    /// <summary>
    /// The player's collider is the first child of the first parked vehicle.
    /// </summary>
    static Collider Player => Parking.vehicles[0].GetChild(0).GetComponent<Collider>();

    [Fact]
    public void Traffic_SpawnsWhileThePlayerDrivesInItsTriggerUpToFourCars()
    {
        Game.Level();
        var ai = Traffic();
        Host.Run(1.5f);
        // No car spawns before the player enters the trigger.
        Assert.Equal(0, ai.transform.childCount);
        Host.Physics(ai.gameObject, "OnTriggerEnter", Player);
        Host.Run(5.5f);
        // After 5.5 s of spawning there are exactly four cars, which is the cap.
        Assert.Equal(4, ai.transform.childCount);
        Assert.NotNull(ai.transform.GetChild(0).GetComponent<RCC_AICarController>());
        Car(0).canControl = false;
        // While the player stays in the trigger, spawning follows canControl. Leaving the trigger
        // stops it.
        Host.Physics(ai.gameObject, "OnTriggerStay", Player);
        Assert.False(ai.spawnAI);
        Car(0).canControl = true;
        Host.Physics(ai.gameObject, "OnTriggerStay", Player);
        Assert.True(ai.spawnAI);
        Host.Physics(ai.gameObject, "OnTriggerExit", Player);
        Assert.False(ai.spawnAI);
    }

    [Fact]
    public void Traffic_StandingCarsAreRemovedUnlessHit()
    {
        Game.Level();
        var ai = Traffic(moving: false);
        ai.spawnRadius = 1;
        // With radius 1 and every point at (50, 0, 0), each car appears in the same place.
        foreach (var point in ai.spawnPonits) point.position = new Vector3(50, 0, 0);
        ai.spawnAI = true;
        // No car exists by 0.8 s, and one exists by 1.1 s.
        Host.Run(0.8f);
        Assert.Equal(0, ai.transform.childCount);
        Host.Run(0.3f);
        var hitCar = ai.transform.GetChild(0).gameObject;
        // A car the player collided with still exists 1.5 s later and is the only child.
        Host.Physics(hitCar, "OnCollisionEnter", Player);
        Host.Run(1.5f);
        Assert.True(hitCar);
        Assert.Equal(1, ai.transform.childCount);
    }

    [Fact]
    public void AiTriggersAndTheDestroyTrigger()
    {
        Game.Level();
        var ai = Traffic();
        ai.childCollider = true;
        var road = Scenes.Make("Road").transform;
        Scenes.Make("Segment0", road);
        var trigger = Scenes.Make<AITrigger>("Segment1", road);
        var bin = Scenes.Make<DestroyTrigger>("Bin");
        Host.Frame();
        Host.Physics(trigger.gameObject, "OnTriggerEnter", Player);
        // Entering trigger Segment1 sets the spawn range to start 1 and end 3.
        Assert.Equal((1, 3), (ai.startNum, ai.endNum));
        // Spawning stays off through 0.9 s and is back on by 1.02 s.
        Host.Run(0.9f);
        Assert.False(ai.spawnAI);
        Host.Run(0.12f);
        Assert.True(ai.spawnAI);
        Host.Run(1f);
        // Every spawned car lies below x 50, so none of them used spawn point 0.
        foreach (Transform spawned in ai.transform) Assert.True(spawned.position.x < 50);
        Host.Physics(trigger.gameObject, "OnTriggerExit", Player);
        Assert.False(ai.spawnAI);
        Host.Physics(trigger.gameObject, "OnTriggerStay", Player);
        Assert.True(ai.spawnAI);

        var car = ai.transform.GetChild(0).gameObject;
        car.tag = "AI";
        // An AI-tagged car colliding with the bin is destroyed. An AI-tagged sensor entering the
        // bin destroys its parent.
        Host.Physics(bin.gameObject, "OnCollisionEnter", car.AddComponent<BoxCollider>());
        var sensor = Scenes.Make<BoxCollider>("AISensor", Scenes.Make("AICar2").transform);
        sensor.tag = "AI";
        Host.Physics(bin.gameObject, "OnTriggerEnter", sensor);
        // Destroy takes effect at the end of the frame, so one frame passes before the objects
        // read as gone.
        Host.Frame();
        Assert.False(car);
        Assert.False(sensor.transform.parent);
    }

    [Fact]
    public void OrbitCamera_TurnsAndZoomsOnlyWhilePressed()
    {
        Game.Level();
        var surface = Scenes.Make<IgnoreUI>("TouchSurface");
        var orbit = Scenes.Make<NewOrbitCamera>("OrbitCamera");
        orbit.target = Parking.vehicles[0];
        Host.Frame();
        // Drag input before a pointer press must not rotate the camera.
        Host.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(100, 0) });
        Host.Run(0.2f);
        Assert.Equal(Quaternion.identity, orbit.transform.rotation);
        surface.OnPointerDown(new PointerEventData());
        Host.Frame();
        Host.SetTouches();
        Host.Run(5f);
        // After the press and 5 s of settling, the camera rests at euler (30, 1, 0), 5 units from
        // the target and facing it.
        Assert.True(Vector3.Distance(new Vector3(30, 1, 0), orbit.transform.eulerAngles) < 0.01f);
        Assert.Equal(5f, Vector3.Distance(orbit.transform.position, orbit.target.position), 3);
        Assert.Equal(1f, Vector3.Dot(orbit.transform.forward, (orbit.target.position - orbit.transform.position).normalized), 3);
        // A huge downward drag clamps the pitch at 80 degrees.
        Host.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(0, -100000) });
        Host.Frame();
        // The touches start at x 90 and x 10 (position minus delta) and end at x 40 and x 60.
        // Their 80-unit spread shrinks to 20, which zooms the camera out to a distance of 20.
        Host.SetTouches(new Touch { position = new Vector2(40, 0), deltaPosition = new Vector2(-50, 0) },
            new Touch { position = new Vector2(60, 0), deltaPosition = new Vector2(50, 0) });
        Host.Run(10f);
        Assert.Equal(80f, orbit.transform.eulerAngles.x, 1);
        Assert.Equal(20f, Vector3.Distance(orbit.transform.position, orbit.target.position), 1);
        // Releasing the pointer freezes the camera in place.
        surface.OnPointerUp(new PointerEventData());
        var pose = orbit.transform.position;
        Host.Run(1f);
        Assert.Equal(pose, orbit.transform.position);
    }

    [Fact]
    public void WheelHelpers_RotationsAndArrow()
    {
        Game.Level();
        var wheel = Scenes.Make<WheelCollider>("Wheel");
        wheel.steerAngle = 25;
        var rim = Scenes.Make<MatchRotation>("Rim");
        rim.wheel = wheel.transform;
        var parent = Scenes.Make("Body");
        parent.transform.rotation = Quaternion.Euler(0, 0, 30);
        var idle = Scenes.Make<IdleChild>("Idle", parent.transform);
        var pack = Scenes.Make<ResetPack>("Pack");
        var arrow = Scenes.Make<ArrowIndicator>("Arrow", parent.transform);
        Host.Frame();
        // The rim copies the wheel's 25-degree steer angle as a local y rotation.
        Assert.Equal(new Vector3(0, 25, 0), rim.transform.localRotation.eulerAngles);
        parent.transform.rotation = Quaternion.Euler(0, 90, 0);
        Host.Frame();
        Assert.True(Vector3.Distance(new Vector3(270, 30, 0), idle.transform.eulerAngles) < 0.01f);
        // ArrowIndicator adds a TargetIndicator to its parent. It targets the parking camera and
        // uses a PackIndicator clone as its icon.
        Assert.Same(Parking.targetCamera.transform, parent.GetComponent<TargetIndicator>().target);
        Assert.Equal("PackIndicator(Clone)", parent.GetComponent<TargetIndicator>().iconLocation.name);

        pack.transform.rotation = Quaternion.Euler(0, 0, 90);
        // The tilted pack stays tilted through 2.9 s and is upright again by 3.1 s.
        Host.Run(2.9f);
        Assert.Equal(90f, pack.transform.eulerAngles.z, 1);
        Host.Run(0.2f);
        Assert.Equal(Quaternion.identity, pack.transform.rotation);
    }

    [Fact]
    public void CalleroThreeWheel_TogglesRearWheelSteering()
    {
        Game.Level();
        var callero = Scenes.Make<CalleroThreeWheel>("Callero");
        for (int i = 0; i < 4; i++) callero.gameObject.AddComponent<AudioSource>();
        callero.wcParent = Scenes.Make("Wheels").transform;
        for (int i = 0; i < 8; i++) Scenes.Make("Wheel" + i, callero.wcParent);
        // Turning the option off puts a RearWheelControl on wheel 7 but not on wheel 5. Turning it
        // on removes the control from wheel 6 after a frame, and the fourth audio source has
        // played twice.
        callero.OnValueChanged(false);
        Assert.Null(callero.wcParent.GetChild(5).GetComponent<RearWheelControl>());
        Assert.NotNull(callero.wcParent.GetChild(7).GetComponent<RearWheelControl>());
        callero.OnValueChanged(true);
        Host.Frame();
        Assert.Null(callero.wcParent.GetChild(6).GetComponent<RearWheelControl>());
        Assert.Equal(2, callero.GetComponents<AudioSource>()[3].played.Count);
    }
}
