/*
 * Exercises vehicles, seats, a door and vehicle destruction inside the Sandbox host. Each test
 * starts a scene, places the local player with StandAndLook, presses E to interact, and then
 * asserts on the player's PlayerSetup and on the target's state. Input goes through Sandbox.Play
 * scripts of key, axis, button, click and wait commands, or through Host frames for per-frame
 * mouse steps. Me reads Manager.Instance.PlayerSetup on every access, so it returns whatever setup
 * the manager holds at that moment. Online tests connect through PhotonMultiplayer clicks and add
 * other players through PhotonServer RPCs.
 */
using System.Linq;
using BelvaLia.Controllers;
using BelvaLia.PhysicsModel;
using UnityEngine;
using Xunit;

public class VehicleTests
{
    static PlayerSetup Me => Manager.Instance.PlayerSetup;
    static T On<T>(string name) where T : Component => Sandbox.Find(name).GetComponent<T>();

    /// <summary>
    /// Loads the prefab from Resources, places it at (x, y, z) with identity rotation, and returns
    /// the requested component from the new instance.
    /// </summary>
    static T Put<T>(string prefab, float x, float y, float z) where T : Component => Object.Instantiate(Resources.Load<GameObject>(prefab), new Vector3(x, y, z), Quaternion.identity).GetComponent<T>();
    /// <summary>
    /// Starts with argument 2 and the optional prefs callback, then lets one second of play pass
    /// before the test acts.
    /// </summary>
    static void Map(System.Action prefs = null) { Sandbox.Start(2, prefs); Sandbox.Play("wait 1"); }

    static void Online()
    {
        Sandbox.Start(1);
        // Changes region, leaves the settings menu, joins the lobby and creates a room, waiting
        // two seconds after each network step.
        Sandbox.Play("click PhotonMultiplayer ChangeRegion 1", "click Menu ExitSettingMenu", "click PhotonMultiplayer ConnectToLobby", "wait 2",
            "click PhotonMultiplayer CreateRooomOnline", "wait 2");
    }

    // stands at (x, z) facing +z, looks down 1.5 degrees a frame
    static void StandAndLook(float x, float z, int down)
    {
        // Velocity is cleared so motion left over from the teleport does not carry the player away
        // from the spot.
        Me.transform.position = new Vector3(x, 1, z);
        Me.m_Rigidbody.velocity = Vector3.zero;
        Host.SetAxis("Mouse Y", -1);
        // Each frame runs with Mouse Y held at -1, so down = 2 tilts 3 degrees and down = 4 tilts
        // 6 degrees.
        for (int i = 0; i < down; i++) Host.Frame();
        Host.SetAxis("Mouse Y", 0);
        Sandbox.Play("wait 0.2");
    }

    /// <summary>
    /// Presses the interact key and gives the interaction half a second to finish.
    /// </summary>
    static void E() => Sandbox.Play("key E", "wait 0.5");

    [Fact]
    public void CarDriverAndOut()
    {
        Map();
        var car = On<CarFunction>("Car1");
        StandAndLook(8, 4, 2);
        E();
        var rig = On<RCC_Camera>("CarCamera");
        Assert.True(Me.m_InCar && Me.b_ImDriver && car.b_PlayerInCar && car.GetComponent<RCC_CarControllerV3>().enabled && rig.gameObject.activeInHierarchy);
        Assert.Same(car.transform, rig.playerCar);
        Assert.Equal(car.CameraTransformPivot, rig.cam.transform.localPosition);
        Assert.True(Me.c_EscapeMenu.CanvasCarController.activeSelf && !Me.c_EscapeMenu.PlayerCanvas.activeSelf);
        // One second at full throttle must take the car past z = 12.
        Sandbox.Play("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.True(car.transform.position.z > 12);
        Sandbox.Play("key E", "wait 0.25");
        Assert.False(Me.m_InCar || Me.b_ImDriver || car.b_PlayerInCar || car.GetComponent<RCC_CarControllerV3>().enabled);
        Assert.True(Me.m_Camera.gameObject.activeInHierarchy && Me.Weapons[0].gameObject.activeSelf && Me.c_EscapeMenu.PlayerCanvas.activeSelf);
        // On exit, the player is placed with x between 4.5 and 5, not back at the x = 8 where they
        // got in.
        Assert.InRange(Me.transform.position.x, 4.5f, 5f);
    }

    [Fact]
    public void OnlinePassengerAndFullSeatsRefused()
    {
        Online();
        var remote = PhotonServer.AddPlayer("Remote");
        var car = On<CarFunction>("Car1");
        // The remote player takes seat 0, so the local player can only join as the passenger in
        // seat 1.
        PhotonServer.Rpc(remote, car.photonView, "SitDownVechile", "Remote");
        StandAndLook(8, 4, 2);
        E();
        Assert.True(Me.m_InCar && !Me.b_ImDriver && !car.GetComponent<RCC_CarControllerV3>().enabled);
        // The seat list always has four entries, and an empty string marks a free seat.
        Assert.Equal(new[] { "Remote", PhotonNetwork.playerName, "", "" }, car.playerInCar);
        Assert.Equal(1, Me.anim.GetInteger("Body_SitdDownType_int"));
        E();
        Assert.True(!Me.m_InCar && car.playerInCar[1] == "");

        // a passenger who dies is taken out of the car
        StandAndLook(8, 4, 2);
        E();
        // 100 damage is expected to kill, and the dead passenger's seat must be cleared.
        Me.s_PlayerHealth.TakeDamage(100, Me.transform.position);
        Sandbox.Play("wait 0.1");
        Assert.True(!Me.m_InCar && Me.m_Capsule.enabled && !Me.m_CarCamera.activeSelf && car.playerInCar[1] == "");
        Sandbox.Play("click Player(Clone) RespawnPlayer", "wait 0.5");

        // With Remote still in seat 0, R2 to R4 fill the other three seats, so entering must be
        // refused.
        foreach (var n in new[] { "R2", "R3", "R4" }) PhotonServer.Rpc(remote, car.photonView, "SitDownVechile", n);
        StandAndLook(8, 4, 2);
        E();
        Assert.False(Me.m_InCar || car.playerInCar.Contains(PhotonNetwork.playerName));

        var chair = On<SitDownItem>("Chair");
        // Once Remote occupies the chair, the local player's E must not seat them.
        PhotonServer.Rpc(remote, chair.photonView, "SitDownObjectRPC", "Remote");
        StandAndLook(-4, 3, 4);
        E();
        Assert.False(Me.b_InObject);
    }

    [Fact]
    public void SeatSortingAndDriver()
    {
        Map();
        var car = On<CarFunction>("Car1");
        string me = PhotonNetwork.playerName = "Me";
        car.playerInCar = new System.Collections.Generic.List<string> { "", "B", "", me };
        // Sorting moves names forward in their order: ["", "B", "", "Me"] becomes ["B", "Me", "",
        // ""].
        car.SortPlayer();
        Assert.Equal(new[] { "B", me, "", "" }, car.playerInCar);
        // CarDriver is false here because seat 0 holds B, not the local name.
        Assert.False(car.CarDriver());
        car.ExitCar("B");
        Assert.Equal(new[] { me, "", "", "" }, car.playerInCar);
        Assert.True(car.CarDriver());
        car.SitDownCar("C");
        car.SitDownCar("C"); // seated once only
        // Two seated players, Me and one C, give a count of 2.
        Assert.Equal(2, car.PlayerInVechileCurrent());
    }

    [Fact]
    public void HelicopterEngineAndFlight()
    {
        // The Helicopter1 pref is set before the scene starts, and the SpawnObject click below
        // then spawns it.
        Map(() => PlayerPrefs.SetInt("Helicopter1", 1));
        StandAndLook(20, 0, 4);
        Sandbox.Play("click Player(Clone) SpawnObject Helicopter1", "wait 1.5");
        var heli = On<HellicopterFunctions>("Helicopter1(Clone)");
        var ctl = heli.s_HelliController;
        StandAndLook(20, 4, 0);
        E();
        Assert.True(Me.m_InCar && ctl.enabled && Me.m_HeliCamera.gameObject.activeSelf && Me.m_HeliCamera.Target == heli.transform && Me.c_EscapeMenu.CanvasHelliController.activeSelf);

        Sandbox.Play("button EngineStart", "wait 1");
        var m = ctl.model;
        var smoke = ctl.ExhaustController.Exhaust[0].gameObject;
        Assert.InRange(m.engineForce, 5, 30);
        // Rotor speed must equal 40 times EngineForce, and sound pitch must equal EngineValue,
        // both to 3 decimals.
        Assert.Equal(m.EngineForce * 40, ctl.MainRotorController.RotarSpeed, 3);
        Assert.Equal(m.EngineValue, ctl.HelicopterSound.HelicopterSound.pitch, 3);
        Assert.True(smoke.activeSelf);
        Sandbox.Play("wait 5");
        // After five more seconds, engine force reaches its maximum and may pass it by at most one
        // up-step.
        Assert.InRange(m.engineForce, m.settings.EngineForceMax, m.settings.EngineForceMax + m.settings.EngineUpStep + 0.01f);

        var p = heli.transform.position;
        Sandbox.Play("axis Shift 1", "wait 3", "axis Shift 0");
        Assert.True(m.currentHeightForce > 10 && heli.transform.position.y > p.y + 2);
        p = heli.transform.position;
        Sandbox.Play("axis Vertical 1", "wait 2", "axis Vertical 0");
        Assert.True(heli.transform.position.z > p.z + 1);
        float yaw = heli.transform.eulerAngles.y;
        Sandbox.Play("axis TurnForce 1", "wait 1", "axis TurnForce 0");
        Assert.NotEqual(yaw, heli.transform.eulerAngles.y, 1);
        Sandbox.Play("axis Horizontal 1", "wait 1", "axis Horizontal 0");
        float roll = heli.transform.localEulerAngles.z;
        // Angles above 180 are folded, so 350 becomes 10 and a roll in either direction counts.
        Assert.InRange(roll > 180 ? 360 - roll : roll, 1, 90);

        Sandbox.Play("button EngineStop", "wait 3");
        Assert.True(m.engineForce == 0 && ctl.MainRotorController.RotarSpeed == 0 && !smoke.activeSelf);

        // The engine is restarted and the player leaves while it runs, to check that shutdown also
        // happens without a driver.
        Sandbox.Play("button EngineStart", "wait 2", "key E", "wait 2");
        Assert.False(Me.m_InCar || ctl.enabled || Me.m_HeliCamera.gameObject.activeSelf);
        // the rotors stand still, sound and exhaust off without a driver too
        Assert.Equal((0f, 0f, 0f, 0f), (m.engineForce, ctl.MainRotorController.RotarSpeed, ctl.SubRotorController.RotarSpeed, ctl.HelicopterSound.HelicopterSound.pitch));
        Assert.False(smoke.activeSelf);
    }

    /// <summary>
    /// Builds a bare 800 kg body at height y with a HeliPhysics model, applies engine force and
    /// height force 20 for one ProcessingPhysics call and one 0.02 s step, and returns the vertical
    /// velocity.
    /// </summary>
    static float LiftStep(float y, float engine)
    {
        var g = new GameObject("LiftProbe");
        g.transform.position = new Vector3(0, y, 400);
        var body = g.AddComponent<Rigidbody>();
        (body.mass, body.useGravity) = (800, false); // the model itself pulls the body down
        var m = Put<HelicopterPhysicsModel>("HeliPhysics", 0, 0, 0);
        var settings = m.PhysicSettings;
        // Clearing the prefab's settings makes the model rely on the settings passed to
        // InitializeModel.
        m.PhysicSettings = null;                                       // given with the model, as InitializeModel takes them
        m.InitializeModel(g.transform, settings);
        // A PlayerPhysicsModel given the same settings must keep that very instance.
        var plain = new GameObject("PlainModel").AddComponent<PlayerPhysicsModel>();
        plain.InitializeModel(g.transform, settings);
        Assert.Same(settings, plain.PhysicSettings);
        (m.engineForce, m.currentHeightForce) = (engine, 20);
        m.ProcessingPhysics();
        Physics.Simulate(0.02f);
        Object.Destroy(g);
        return body.velocity.y;
    }

    [Fact]
    public void HelicopterLiftFallsOffWithHeight()
    {
        Map();
        float low = LiftStep(0, 60), mid = LiftStep(10, 60), high = LiftStep(25, 60);
        Assert.True(low > mid && mid > high);
        // At ground level with engine 60, the net push is 20 - 9.8, giving 0.204 after 0.02 s. At
        // height 25 the lift is gone, giving -0.196, the same as with the engine off.
        Assert.Equal((20 - 9.8f) * 0.02f, low, 3);
        Assert.Equal(-9.8f * 0.02f, high, 3);
        Assert.Equal(-9.8f * 0.02f, LiftStep(0, 0), 3);
    }

    [Fact]
    public void BikeRiderSkin()
    {
        // CurrentPlayer = 1 selects the rider skin that the assertion below expects to be the only
        // one shown.
        Sandbox.Start(1, () => PlayerPrefs.SetInt("CurrentPlayer", 1));
        // the map loads without an error from the bike's ItemFunctions
        Assert.DoesNotContain("Exception", Sandbox.Play("click PhotonMultiplayer LoadingSingleScene 1", "wait 1"));
        var bike = On<BikeFunction>("Bike1");
        StandAndLook(-8, 1, 3);
        E();
        Assert.True(Me.m_InCar && bike.BikeController.enabled);
        Assert.Equal(new[] { false, true, false }, bike.PlayerSkins.Select(s => s.activeSelf));
        Sandbox.Play("axis Vertical 1", "wait 1", "axis Vertical 0");
        Assert.True(bike.transform.position.z > 11);
        E();
        Assert.False(Me.m_InCar || bike.BikeController.enabled || bike.PlayerSkins.Any(s => s.activeSelf));
    }

    [Fact]
    public void ChairSeat()
    {
        Map();
        var chair = On<SitDownItem>("Chair");
        StandAndLook(-4, 3, 4);
        E();
        Assert.True(Me.b_InObject && !Me.s_RigidibodyFPSController.enabled && !Me.m_Camera.gameObject.activeInHierarchy);
        // Sitting snaps the player onto the chair's first sit-down point.
        Assert.Equal(chair.sitDownPoints[0].transform.position, Me.transform.position);
        Assert.Same(Me.c_ThirdControl.ThirdPersonChar.transform, Me.m_ObjectCameraFreeLock.m_Target);
        Assert.True(Me.m_ObjectCameraFreeLock.gameObject.activeSelf && Me.c_EscapeMenu.ObjectCanvasOther.activeSelf && !Me.c_EscapeMenu.PlayerCanvas.activeSelf);
        // A chair sets sit type 2, where the car passenger above got 1.
        Assert.Equal(2, Me.anim.GetInteger("Body_SitdDownType_int"));
        Sandbox.Play("click Player(Clone) CarButtonSitDown", "wait 0.5");
        Assert.False(Me.b_InObject || Me.m_ObjectCameraFreeLock.gameObject.activeSelf || Me.c_EscapeMenu.ObjectCanvasOther.activeSelf);
        Assert.True(Me.m_Camera.gameObject.activeInHierarchy && Me.s_RigidibodyFPSController.enabled);
        // Standing up places the player with x between -7.5 and -7, clear of the chair.
        Assert.InRange(Me.transform.position.x, -7.5f, -7f);
    }

    [Fact]
    public void DoorOpensClosesOpens()
    {
        Map();
        var door = On<OpenDoor>("Door");
        StandAndLook(4, 2.5f, 0);
        var seen = new int[3];
        // Three presses record the door state after each one, which is expected to go open,
        // closed, open as 1, 2, 1.
        for (int i = 0; i < 3; i++) { E(); seen[i] = door.OpenOrCloseDoor_int; }
        Assert.Equal(new[] { 1, 2, 1 }, seen);
        Assert.Equal(1, door.GetComponent<Animator>().GetInteger("DoorOpenOrClose_int"));
    }

    [Fact]
    public void VehicleDestruction()
    {
        Map();
        var car = On<CarFunction>("Car1");
        // The helicopter sits at (16, 1.25, 10) and the second car at (8, 0.75, 22), at different
        // distances from Car1.
        var heli = Put<Health>("Heli1", 16, 1.25f, 10);
        var skid = new GameObject("Skid");                             // a second collider of the same body
        skid.AddComponent<BoxCollider>();
        skid.transform.SetParent(heli.transform, false);
        var far = Put<Health>("Car2", 8, 0.75f, 22);
        var prop = On<Rigidbody>("Props1");
        StandAndLook(8, 6, 0);
        Sandbox.Play("wait 0.5");
        // The distance is taken before the blast and drives the expected player damage below.
        float d = Vector3.Distance(Me.m_Rigidbody.position, car.transform.position);
        // Damage equal to the car's current HP destroys it.
        car.TakeDamage(car.currentHP, car.transform.position);
        // No damage has landed 0.9 s after death, but it has by 1.1 s.
        Sandbox.Play("wait 0.9");
        Assert.Equal(100, Me.s_PlayerHealth.currentHP);
        Sandbox.Play("wait 0.2");
        // Damage falls linearly to zero at 10 units. At d = 4, the player loses 60 and keeps 40.
        Assert.Equal(100 - (1 - d / 10) * 100, Me.s_PlayerHealth.currentHP, 0);
        // The helicopter, with two colliders on one body, must end at exactly 380.
        Assert.Equal(380, heli.currentHP, 0);
        // The far car keeps 300, the prop is pushed toward -x, and an explosion object exists.
        Assert.True(far.currentHP == 300 && prop.velocity.x < 0 && Sandbox.Find("Explosion(Clone)") != null);
        // At 0.9 + 0.2 + 3.5 = 4.6 s after death the car still exists, and it is gone by 5.1 s.
        Sandbox.Play("wait 3.5");
        Assert.True(car != null);
        Sandbox.Play("wait 0.5");
        Assert.True(car == null); // removed 5 s after death
    }

    [Fact]
    public void CarWheelsTurnWhileDriven()
    {
        Map();
        var wheel = Sandbox.Find("Car1").GetComponent<AnimatioTexture>().Whell[0].transform;
        var rest = wheel.localRotation;
        StandAndLook(8, 4, 2);
        E();
        // Entering the car must rotate the first wheel away from its rest pose.
        Assert.NotEqual(rest, wheel.localRotation);
        E();
        var stopped = wheel.localRotation;
        Sandbox.Play("wait 0.5");
        // After exit, the wheel rotation must stay frozen over half a second.
        Assert.Equal(stopped, wheel.localRotation);
    }
}
