/*
 * Drives a sandboxed scene with script lines passed to Sandbox.Play, then checks scene objects,
 * rigidbodies and the room item count from RoomPropertyFunction.GetItemScore. Every test begins
 * with Sandbox.Start, directly or through Online, and uses Stand to place the player and set the
 * look pitch before each aimed action. Online goes through the multiplayer menu against
 * PhotonServer, either creating a room or joining one added as Other, whose properties carry the
 * mode and the Buildin flag.
 */
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// Building: gravity gun, spawning, build gun, the room's item count.
public class BuildingTests
{
    /// <summary>
    /// Prefix for a line that calls a method on the spawned player; Me + "GetObject" becomes "click
    /// Player(Clone) GetObject".
    /// </summary>
    const string Me = "click Player(Clone) ";
    static string Do(params string[] lines) => Sandbox.Play(lines);
    /// <summary>
    /// P and Props are looked up by name on every read, so a test sees the current object rather
    /// than a reference kept from before a removal.
    /// </summary>
    static GameObject P => Sandbox.Find("Player(Clone)");
    static GameObject Props => Sandbox.Find("Props1");
    static ItemFunctions[] All => Object.FindObjectsOfType<ItemFunctions>();
    /// <summary>
    /// Counts live items whose name starts with the text, so "Car1(Clone)" counts instantiated cars
    /// but not the scene's Car1.
    /// </summary>
    static int Items(string name) => All.Count(i => i.name.StartsWith(name));
    static int Count => RoomPropertyFunction.GetItemScore();
    /// <summary>
    /// Setup passed to Sandbox.Start: marks Car1 and Helicopter1 as owned, leaving Bike1 and Car4
    /// unowned, so their spawns are expected to be refused.
    /// </summary>
    static void Own() { PlayerPrefs.SetInt("Car1", 1); PlayerPrefs.SetInt("Helicopter1", 1); }
    /// <summary>
    /// Placed at x 16 so that Stand(16, ...) faces it; the pick-up tests aim at x 0, 8 and 16 this
    /// way.
    /// </summary>
    static void Heli() => Object.Instantiate(Resources.Load<GameObject>("Heli1"), new Vector3(16, 1.25f, 10), Quaternion.identity);
    /// <summary>
    /// A held object is parented under BuldingTranform and a dropped one has no parent, so tests
    /// read the holding state from here.
    /// </summary>
    static Transform Parent(string name) => Sandbox.Find(name).transform.parent;

    // the player at (x, 1, z) facing +z turns its look down (up if negative) by the mouse, 1.5 degrees a frame
    static void Stand(float x, float z, int down)
    {
        P.transform.position = new Vector3(x, 1, z);
        P.transform.rotation = Quaternion.identity;
        // The axis sign is the opposite of down, so a positive down pitches the view toward the
        // ground; Stand(0, -4, 3) turns for 3 frames, 4.5 degrees.
        Host.SetAxis("Mouse Y", -System.Math.Sign(down));
        for (int i = 0; i < System.Math.Abs(down); i++) Host.Frame();
        Host.SetAxis("Mouse Y", 0);
        // One frame with the axis back at zero, so the next command starts from a still view.
        Host.Frame();
    }

    // through the menu: connect, then create a room (mode from the dropdown) or join another client's room
    static void Online(int mode = 1, bool join = false, bool build = true)
    {
        Sandbox.Start(1, Own);
        // The dropdown index is zero-based, hence mode - 1; ChangeGameMode is called directly
        // because the Dropdown setter returns early when the index doesn't change, and then
        // onValueChanged never fires.
        PhotonMultiplayer.Instance.GameModDropDown.value = mode - 1;
        PhotonMultiplayer.Instance.ChangeGameMode();
        Do("click PhotonMultiplayer ConnectToLobby", "wait 1");
        // Added before UpdateServerList runs, so a ServerRow for it exists to join; Buildin is the
        // flag that HeldOrOccupiedRefusedAndNothingWithoutBuilding turns off.
        if (join) PhotonServer.AddRoom("Other", 10, new Hashtable { { "C1", mode }, { "C0", 1 }, { "Password", "" }, { "TimeDay", 1 }, { "Buildin", build } }, 1);
        Do("wait 0.5", "click PhotonMultiplayer UpdateServerList", join ? "click ServerRow(Clone) JoinRoom" : "click PhotonMultiplayer CreateRooomOnline", "wait 2");
        Stand(0, -4, 3);
    }

    [Fact]
    public void GravityGunHoldsItemCarAndHeliAtTheAimAndDrops()
    {
        Sandbox.Start(2);
        Heli();
        Stand(0, -4, 3);
        // Scroll 1 for 0.1 s pushes the held prop away; the assert wants it past z 14, kinematic
        // and under BuldingTranform.
        Do(Me + "GetObject", "wait 0.3", "axis Mouse ScrollWheel 1", "wait 0.1", "axis Mouse ScrollWheel 0", "wait 0.5");
        var item = Props.GetComponent<ItemFunctions>();
        float far = Props.transform.position.z;
        Assert.True(item.m_Take && item.m_Rigidibody.isKinematic && Parent("Props1").name == "BuldingTranform" && far > 14, "scrolled to " + far);
        // Holding the minus control for 1 s must bring it more than 6 units back.
        Do(Me + "ScrollObectMinusDown", "wait 1", Me + "ScrollObjectMinusUp", "wait 0.5");
        Assert.True(Props.transform.position.z < far - 6);
        // With rotate held, Mouse X turns the prop and leaves the player's rotation at identity.
        Do(Me + "RotateObjectDown", "axis Mouse X 1", "wait 0.3", "axis Mouse X 0");
        Assert.True(P.transform.rotation == Quaternion.identity && Props.transform.rotation != Quaternion.identity);
        // Releasing rotate and pressing GetObject again drops it: no parent, not kinematic and no
        // longer taken.
        Do(Me + "RotateObjectDown", Me + "GetObject", "wait 1");
        Assert.True(Parent("Props1") == null && !item.m_Rigidibody.isKinematic && !item.m_Take);
        foreach (var (x, name) in new[] { (8f, "Car1"), (16f, "Heli1(Clone)") })
        {
            Stand(x, -4, 0);
            Do(Me + "GetObject", "wait 0.3");
            Assert.Equal("BuldingTranform", Parent(name)?.name);
            Do(Me + "GetObject");
            Assert.Null(Parent(name));
        }
    }

    [Fact]
    public void ThrowWithTheChargedForce()
    {
        Sandbox.Start(2);
        Stand(0, -4, 3);
        var rb = Props.GetComponent<Rigidbody>();
        // Fire held 0.25 s, then released, throws the prop; its speed must lie strictly between
        // 23.5 (15 * 1.5 + 1) and 44 (30 * 1.5 - 1).
        Do(Me + "GetObject", "wait 0.3", Me + "GetButtonDownFire", "wait 0.25", Me + "GetButtonUpFire");
        float speed = rb.velocity.magnitude;
        Assert.True(speed > 15 * 1.5f + 1 && speed < 30 * 1.5f - 1 && rb.transform.parent == null && !rb.isKinematic, "charged " + speed);
        Do("wait 2");
        // Stands 14 units behind where the prop came to rest, so it lies straight ahead.
        Stand(0, rb.position.z - 14, 0);
        // Fire is held for 1 s and never released, yet the prop must already be free and moving
        // along z faster than 40.
        Do(Me + "GetObject", "wait 0.3", Me + "GetButtonDownFire", "wait 1");
        Assert.True(rb.transform.parent == null && rb.velocity.z > 40, "full charge " + rb.velocity);
    }

    [Fact]
    public void FreezeDropsKinematic()
    {
        Sandbox.Start(2);
        Stand(0, -4, 3);
        var item = Props.GetComponent<ItemFunctions>();
        // Both the KinematickObject button and the F key must freeze the prop after scroll 2 has
        // pushed it out.
        foreach (var freeze in new[] { Me + "KinematickObject", "key F" })
        {
            Do(Me + "GetObject", "wait 0.3", "axis Mouse ScrollWheel 2", "wait 0.1", "axis Mouse ScrollWheel 0", "wait 0.3", freeze);
            var at = Props.transform.position;
            Do("wait 1");
            Assert.True(item.m_Rigidibody.isKinematic && item.m_ObjectIsKinematic && !item.m_Take && Parent("Props1") == null);
            // Exact equality: a kinematic body is skipped by Simulate, so the frozen prop can't
            // fall during the second.
            Assert.Equal(at, Props.transform.position);
            Stand(0, at.z - 14, 0);
        }
    }

    [Fact]
    public void HoldQRemovesDeleteExplodes()
    {
        Sandbox.Start(2);
        Stand(0, -4, 3);
        var gun = P.GetComponent<PlayerGravyGun>();
        Do("hold Q on", "wait 0.4");
        // 0.4 s of Q fills the remove indicator past 0.3 without removing anything.
        Assert.True(gun.m_delObject && gun.CanvasDelObj.fillAmount > 0.3f);
        // Letting go early keeps the prop and resets the fill to 0.
        Do("hold Q off", "wait 1");
        Assert.True(Props != null && gun.CanvasDelObj.fillAmount == 0);
        Do("hold Q on", "wait 0.7");
        Assert.NotNull(Props);
        // A hold of 0.9 s in all removes the prop.
        Do("wait 0.2", "hold Q off");
        Assert.Null(Props);
        Stand(8, -4, 0);
        // Delete removes the aimed car at once, with no hold.
        Do("key Delete", "wait 0.1");
        Assert.Null(Sandbox.Find("Car1"));
        Stand(-8, -4, 0);
        Do("hold Q on", "wait 0.9", "hold Q off");
        Assert.Null(Sandbox.Find("Bike1"));
        Stand(0, -4, -20);                                             // at the sky
        Assert.DoesNotContain("Exception", Do("key Delete", "wait 0.1"));
    }

    [Fact]
    public void SpawnByPrefixAtTheAimVehiclesWhenOwned()
    {
        Sandbox.Start(2, Own);
        Stand(0, -4, 15);
        Do(Me + "SpawnObject Props1");
        // z < 5 leaves out the scene's own Props1 and selects the spawned copy.
        var at = All.Single(i => i.name == "Props1" && i.transform.position.z < 5).transform.position;
        // A ray from 1.6 above the ground, pitched 22.5 degrees down (15 frames of 1.5) from z -4,
        // meets y 0 near z -0.14; the spawn must be within 0.05 of that point.
        Assert.True(Vector3.Distance(new Vector3(0, 0, 1.6f / Mathf.Tan(22.5f * Mathf.Deg2Rad) - 4), at) < 0.05f, "at " + at);
        Do(Me + "SpawnObject Car1", Me + "SpawnObject Helicopter1", Me + "SpawnObject Bike1");
        Assert.True(Sandbox.Find("Car1(Clone)").transform.position.y > 2.5f && Sandbox.Find("Helicopter1(Clone)") != null && Sandbox.Find("Bike1(Clone)") == null);
        Do(Me + "SpawnObject Car4", "wait 0.1");
        // The unowned Car4 shows YouDontHaveCar instead, and the notice is hidden again within 1.6
        // s.
        Assert.True(Sandbox.Find("YouDontHaveCar").activeSelf && Sandbox.Find("Car4(Clone)") == null);
        Do("wait 1.5");
        Assert.False(Sandbox.Find("YouDontHaveCar").activeSelf);
    }

    [Fact]
    public void MasterSpawnsCountsAndLimits()
    {
        Online();
        Stand(0, -4, 9);
        // Two spawns in one step count once; a third, 0.7 s later, counts too.
        Do(Me + "SpawnObject Props1", Me + "SpawnObject Props1");
        Assert.Equal(1, Count);
        Do("wait 0.7", Me + "SpawnObject Props1");
        Assert.Equal(2, Count);
        Do("wait 0.7", "hold Q on", "wait 1", "hold Q off");
        Assert.Equal(1, Count);
        for (int i = 0; i < 4; i++) Do(Me + "SpawnObject Car1", "wait 0.1");
        // Four car requests leave three clones, and no entry in the player's vehicle list is null.
        Assert.Equal(3, Items("Car1(Clone)"));
        Assert.All(Manager.Instance.MyVechiles, v => Assert.NotNull(v));
        // another client asks by RPC: props only, under the limit
        var other = PhotonServer.AddPlayer("Remote");
        // A remote player's Player object supplies a view to send spawn RPCs to this master from.
        var view = PhotonServer.Instantiate(other, "Player", new Vector3(4, 1, 0), Quaternion.identity, new object[] { 0, false }).GetComponent<PhotonView>();
        void Ask(string name) => PhotonServer.Rpc(other, view, "MessageToSpawnObject", name, new Vector3(5, 0, 5), Quaternion.identity);
        Ask("Props1");
        // The remote Props1 is counted and the remote Car1 is not, giving 2.
        Ask("Car1");
        Assert.Equal(2, Count);
        // With the count set to 250, neither a remote nor a local prop spawn raises it.
        PhotonNetwork.room.SetCustomProperties(new Hashtable { { RoomProperty.CurrentProps, 250 } });
        Ask("Props1");
        Do("wait 0.7", Me + "SpawnObject Props1");
        Assert.Equal(250, Count);
    }

    [Fact]
    public void NonMasterAsksByRpcPrivateSpawnsOwn()
    {
        Online(1, join: true);
        // Weapon 5 with Fire1 makes a build-gun request, and the SpawnObject that follows makes a
        // second.
        Do(Me + "ChangeWeapon 5", "wait 0.1", "button Fire1", "wait 0.7");
        Stand(0, -4, 9);
        Do(Me + "ChangeWeapon 0", Me + "SpawnObject Props1", "wait 0.1");
        var asks = PhotonServer.SentRpcs.Where(r => r.Method == "MessageToSpawnObject").ToList();
        // Both go to the master client and nothing spawns here, leaving only the scene's Props1.
        Assert.True(!PhotonNetwork.isMasterClient && asks.Count == 2 && asks.All(r => (PhotonTargets)r.Target == PhotonTargets.MasterClient) && Items("Props1") == 1);
        Assert.Equal(new object[] { "Props1", new Vector3(0, 0.5f, 9), Quaternion.identity }, asks[0].Args);
        // In a mode 4 room this client creates, the prop spawns locally as the player's own: two
        // Fire1 presses give exactly one, and the room count stays 0.
        Online(4);
        Do(Me + "ChangeWeapon 5", "wait 0.1", "button Fire1", "button Fire1", "wait 0.1");
        var mine = All.Single(i => i.name == "Props1" && i.photonView.owner == PhotonNetwork.player);
        Assert.True(mine.transform.position == new Vector3(0, 0.5f, 9) && Count == 0);
    }

    [Fact]
    public void HeldOrOccupiedRefusedAndNothingWithoutBuilding()
    {
        Sandbox.Start(2);
        Heli();
        Stand(0, -4, 3);
        // The prop is marked taken and both vehicles occupied, so none may be picked up.
        Props.GetComponent<ItemFunctions>().m_Take = true;
        Sandbox.Find("Car1").GetComponent<Transport>().b_PlayerInCar = Sandbox.Find("Heli1(Clone)").GetComponent<Transport>().b_PlayerInCar = true;
        foreach (var (x, name) in new[] { (0f, "Props1"), (8f, "Car1"), (16f, "Heli1(Clone)") })
        {
            Stand(x, -4, 0);
            Do(Me + "GetObject", "hold Q on", "wait 1", "hold Q off");
            Assert.Null(Parent(name));
        }
        // In a joined room with Buildin false, pick, remove and spawn all do nothing, and no spawn
        // request is sent.
        Online(1, join: true, build: false);
        Assert.False(P.GetComponent<PlayerAdminConsole>().b_build);
        Do(Me + "GetObject", "hold Q on", "wait 1", "hold Q off", Me + "SpawnObject Props1", Me + "ChangeWeapon 5", "button Fire1");
        Assert.True(Props != null && Parent("Props1") == null);
        Assert.DoesNotContain(PhotonServer.SentRpcs, r => r.Method == "MessageToSpawnObject");
    }

    [Fact]
    public void BuildGunCopiesAgainstTheFaceHit()
    {
        Sandbox.Start(2);
        var item = Props.GetComponent<ItemFunctions>();
        item.sizeSpawn = new Vector3(1, 2, 3);
        Do(Me + "ChangeWeapon 5", "wait 0.1");
        (Vector3 p, Quaternion r)? Build(float z, int down)
        {
            Stand(0, z, down);
            var before = All.ToList();
            Do("button Fire1");
            var made = All.Except(before).SingleOrDefault();
            if (made == null) return null;
            var t = made.transform;
            Object.Destroy(made.gameObject);
            Do("wait 0.7");
            return (t.position, t.rotation);
        }
        var at = Props.transform.position;
        // From z -4, 4.5 degrees down, the shot hits the front face, and the copy sits 3 (the z
        // size of 1, 2, 3) toward the shooter.
        Assert.True(Build(-4, 3)?.p == at + new Vector3(0, 0, -3));
        // Closer and 25.5 degrees down, it hits the top, and the copy sits 2 (the y size) above.
        Assert.True(Build(8.5f, 17)?.p == at + new Vector3(0, 2, 0));
        Props.transform.rotation = Quaternion.Euler(0, 90, 0);
        // With the prop turned 90 degrees and the shot aimed 25.5 degrees up, the copy still sits
        // 3 toward the shooter and takes the prop's rotation.
        var turned = Build(-4, -17);
        Assert.True(turned?.p == at + new Vector3(0, 0, -3) && turned?.r == Props.transform.rotation);
        item.sizeSpawn = Vector3.zero;
        // A zero copy size makes no copy, and neither does an item with isBuild off.
        Assert.Null(Build(-4, 0));
        item.sizeSpawn = Vector3.one;
        item.isBuild = false;
        Assert.Null(Build(-4, 0));
    }
}
