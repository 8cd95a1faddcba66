/*
 * Tests a joined online map: kicking, giving coins and vehicles from the room menu, room custom
 * properties, state sent from owned objects to another client's copies, the shield's timed cycle,
 * and cleanup when a player leaves. Online logs in as Alice. She either creates a room that Bob
 * joins or joins a listed room that Remote1 then joins, and then the room menu's player list is
 * refreshed. Checks read PhotonServer.SentRpcs, ObscuredPrefs and PlayerPrefs, and component
 * fields. Copy and Sync model the other client: Copy clones an object as that client would hold
 * it, and Sync pushes the owner's view state into the clone.
 */
using System.Collections.Generic;
using System.Linq;
using BelvaLia.Controllers;
using BelvaLia.PhysicsModel;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using RP = RoomPropertyFunction;

// Online: a map joined from the menu as Alice, another client Bob added by the stand-in server.
public class OnlineTests
{
    static PlayerSetup Me => Manager.Instance.PlayerSetup;
    static T On<T>(string name) where T : Component => Sandbox.Find(name).GetComponent<T>();
    static int Coins => ObscuredPrefs.GetInt("Coins");
    /// <summary>
    /// Matches the method, the target object and the exact argument sequence, so a call with other
    /// arguments does not count.
    /// </summary>
    static bool Sent(string method, GameObject on, params object[] args) =>
        PhotonServer.SentRpcs.Any(r => r.Method == method && r.View.gameObject == on && r.Args.SequenceEqual(args));

    // Alice creates a room (mode index of the menu's dropdown) and Bob joins with his avatar, or she joins the room of Remote1;
    // the room menu lists both
    static void Online(int mode = 0, System.Action prefs = null, bool own = true)
    {
        Sandbox.Start(1, prefs);
        Sandbox.Play("type PlayerNameInputField Alice", "click PhotonMultiplayer EnterName", "click PhotonMultiplayer ConnectToLobby", "wait 1");
        // Creating the room makes Alice the master client; the dropdown index picks the mode.
        if (own) Sandbox.Play("click GameModeDropdown set_value " + mode, "click PhotonMultiplayer CreateRooomOnline", "wait 2", "remote Bob join");
        else Sandbox.Play("room BobsRoom 1 1 1 1 4", "click PhotonMultiplayer UpdateServerList", "click ServerRow(Clone) JoinRoom", "wait 2", "remote Remote1 join");
        // The canvases are opened and the list refreshed so Rows shows every player in the room.
        Sandbox.Play("wait 0.1", "click ToolsMenuCanvas SetActive true", "click RoomMenuCanvas SetActive true", "click Player(Clone) UpdatePlayerList", "wait 0.1");
    }

    /// <summary>
    /// Names in child order; tests address the same rows as PlayerRow(Clone)#1 and #2.
    /// </summary>
    static string[] Rows() => Sandbox.Find("PlayerList").GetComponentsInChildren<PlayerListFunction>().Select(r => r.pLayerName.text).ToArray();

    [Fact]
    public void KickFromTheRoomMenuReachesThePlayerAndTheKickedLeavesToTheMenu()
    {
        Online();
        Assert.Equal(new[] { "Alice", "Bob" }, Rows());
        // The master kicking Bob's row sends KickPlayer with his name to his object and drops his
        // row.
        Sandbox.Play("click PlayerRow(Clone)#2 KickPlayer", "wait 0.1");
        Assert.True(Sent("KickPlayer", Sandbox.Find("Bob"), "Bob"));
        Assert.Equal(new[] { "Alice" }, Rows());

        // An incoming KickPlayer naming Alice shows YouKicked; about two seconds later she is out
        // of the room and back in Menu.
        Sandbox.Play("remote Bob rpc Player(Clone) KickPlayer Alice", "wait 0.5");
        Assert.True(Sandbox.Find("YouKicked").activeInHierarchy);
        Sandbox.Play("wait 2");
        Assert.Null(PhotonNetwork.room);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void KickNeedsTheMasterOnAnothersRowOrAnAdmin()
    {
        Online();
        // The master clicking her own row sends nothing and keeps both rows.
        Sandbox.Play("click PlayerRow(Clone)#1 KickPlayer", "wait 0.1");                 // the master on his own row
        Assert.False(Sent("KickPlayer", Sandbox.Find("Player(Clone)"), "Alice"));
        Assert.Equal(2, Rows().Length);

        // another's room: Alice is neither master nor admin, then she is an admin
        foreach (var admin in new[] { false, true })
        {
            // In Remote1's room Alice is not master, so only the ADMIN flag lets her kick row 1,
            // Remote1.
            Online(0, () => ObscuredPrefs.SetInt("ADMIN", admin ? 1 : 0), false);
            Assert.False(PhotonNetwork.isMasterClient);
            Sandbox.Play("click PlayerRow(Clone)#1 KickPlayer", "wait 0.1");
            Assert.Equal(admin, Sent("KickPlayer", Sandbox.Find("Remote1"), "Remote1"));
            Assert.Equal(admin ? 1 : 2, Rows().Length);
        }
    }

    [Fact]
    public void GiveMoneyAndVehicleToTheNamedPlayer()
    {
        // not an admin in another's room (rows Remote1, Alice): nothing is given, not even to oneself
        Online(0, null, false);
        // The RPC count before the clicks, so any send shows as a change.
        int sent = PhotonServer.SentRpcs.Count;
        Sandbox.Play("type MoneyForPlayerField 1000", "type ObjectForPlayerField Car4", "click PlayerRow(Clone)#1 GiveMoney", "click PlayerRow(Clone)#1 GiveVechile",
            "click PlayerRow(Clone)#2 GiveMoney", "click PlayerRow(Clone)#2 GiveVechile");
        // Coins, Car4 and the RPC count all stay the same, even for clicks on Alice's own row.
        Assert.Equal((0, 0, sent), (Coins, PlayerPrefs.GetInt("Car4"), PhotonServer.SentRpcs.Count));

        Online(0, () => ObscuredPrefs.SetInt("ADMIN", 1));
        // Row 1 is Alice in her own room, so money is added locally. Row 2 sends AddMoney to Bob,
        // and an incoming 250 brings her to 500 + 250 = 750.
        Sandbox.Play("type MoneyForPlayerField 500", "click PlayerRow(Clone)#1 GiveMoney");
        Assert.Equal(500, Coins);
        Sandbox.Play("click PlayerRow(Clone)#2 GiveMoney");
        Assert.True(Sent("AddMoney", Sandbox.Find("Bob"), 500));
        Sandbox.Play("remote Bob rpc Player(Clone) AddMoney 250");
        Assert.Equal(750, Coins);

        Sandbox.Play("type ObjectForPlayerField Heli1", "click PlayerRow(Clone)#1 GiveVechile", "click PlayerRow(Clone)#2 GiveVechile");
        // A vehicle given to oneself is saved in PlayerPrefs as 1 under the typed name, while
        // coins live in ObscuredPrefs.
        Assert.Equal(1, PlayerPrefs.GetInt("Heli1"));
        Assert.True(Sent("AddVechile", Sandbox.Find("Bob"), "Heli1"));
    }

    [Fact]
    public void GiveWithAnEmptyOrNonNumericFieldChangesNothing()
    {
        Online();
        int sent = PhotonServer.SentRpcs.Count;
        // Empty fields send no RPC and add no coins.
        Sandbox.Play("click PlayerRow(Clone)#1 GiveMoney", "click PlayerRow(Clone)#2 GiveMoney", "click PlayerRow(Clone)#2 GiveVechile");
        Assert.Equal(sent, PhotonServer.SentRpcs.Count);
        Assert.Equal(0, Coins);
        // int.Parse of the typed text throws: logged, nothing given
        Assert.Contains("FormatException", Sandbox.Play("type MoneyForPlayerField lots", "click PlayerRow(Clone)#1 GiveMoney"));
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void RoomPropertiesReadTheirDefaultsAndWhatIsSet()
    {
        Online();
        // A fresh room has friendly fire and building on, and the admin console's build flag
        // matches.
        Assert.True(RP.GetFriendlyFire() && RP.GetBuilding() && Me.s_PlayerAdminConsole.b_build);
        var all = new ExitGames.Client.Photon.Hashtable();
        foreach (var k in PhotonNetwork.room.customProperties.Keys.ToArray()) all[k] = null;
        // With every key removed, the getters below report their defaults: 1 for mode, map, mobs
        // and wave, and 0 for item score.
        PhotonNetwork.room.SetCustomProperties(all);                                        // a room without the keys
        Assert.True(RP.GetFriendlyFire() && RP.GetBuilding());
        Assert.Equal((1, 1, 1, 1, 0), (RP.GetGameMode(), RP.GetGameMap(), RP.GetCountMobs(), RP.GetCurrentWave(), RP.GetItemScore()));

        // Mobs 1 + 1 = 2, wave 1 + 2 − 1 = 2, item score 0 + 2 − 1 = 1; turning building off also
        // clears b_build.
        RP.SetFriendlyFire(false); RP.SetBuilding(false); RP.AddMobCount();
        RP.AddWaveCount(); RP.AddWaveCount(); RP.RemoveWaveCount();
        RP.AddItemScore(); RP.AddItemScore(); RP.RemoveItemScore();
        Assert.False(RP.GetFriendlyFire() || RP.GetBuilding() || Me.s_PlayerAdminConsole.b_build);
        Assert.Equal((2, 2, 1), (RP.GetCountMobs(), RP.GetCurrentWave(), RP.GetItemScore()));
    }

    // Bob's client's copy of a scene object: a clone with the seat lists as the map builds them, before Awake fills them
    static T Copy<T>(T owner) where T : Component
    {
        GameObject go = null;
        // Seat lists become new empty lists, so whatever the copy holds later comes only from
        // Sync.
        Host.Build(() =>
        {
            go = Object.Instantiate(owner.gameObject);
            foreach (var t in go.GetComponents<Transport>()) t.playerInCar = new List<string>();
            foreach (var s in go.GetComponents<SitDownItem>()) s.m_playerSitDownNow = new List<string>();
        });
        return go.GetComponent<T>();
    }

    static T Sync<T>(Component owner, T copy) where T : Component
    {
        // Pushes the owner's PhotonView state into the copy's view and returns the copy so a check
        // can chain on it.
        PhotonServer.Sync(owner.GetComponent<PhotonView>(), copy.GetComponent<PhotonView>());
        return copy;
    }

    [Fact]
    public void OwnersStateReachesTheCopies()
    {
        Online(2);
        var other = Sandbox.Find("Bob").GetComponent<PlayerSetup>();
        // Key 2 selects weapon index 1. That index, health 64 and the in-object flag travel with
        // the sync and switch which weapon the copy shows.
        Sandbox.Play("key 2", "wait 0.1");
        Me.s_PlayerHealth.currentHP = 64; Me.b_InObject = true;
        Sync(Me, other);
        Assert.Equal((1, true, 64f), (other.m_CurrentWeapon, other.b_InObject, other.s_PlayerHealth.currentHP));
        Assert.True(other.Weapons[1].gameObject.activeSelf && !other.Weapons[0].gameObject.activeSelf);
        Me.anim.SetFloat("Speed_f", 0.5f);                             // a speed that is none of 0, 0.3, 1
        Sandbox.Play("wait 1.5");
        Sync(Me, other);
        Assert.Equal(Me.anim.GetInteger("WeaponType_int"), other.anim.GetInteger("WeaponType_int"));

        var car = On<CarFunction>("Car1"); var carCopy = Copy(car);
        // Two occupants of a four-seat car arrive padded with empty strings. HP and the kinematic
        // flag travel too, and the copy's Rigidbody turns kinematic.
        car.SitDownCar("Alice"); car.SitDownCar("Bob"); car.b_PlayerInCar = true; car.currentHP = 120;
        car.GetComponent<ItemFunctions>().m_ObjectIsKinematic = true;
        Sync(car, carCopy);
        Assert.Equal(new[] { "Alice", "Bob", "", "" }, carCopy.playerInCar);
        Assert.True(carCopy.b_PlayerInCar && carCopy.currentHP == 120 && carCopy.Rigidibody.isKinematic && carCopy.GetComponent<ItemFunctions>().m_ObjectIsKinematic);

        var door = On<ItemFunctions>("Door"); var doorCopy = Copy(door);
        // Door state 1 set on the owner is read back from the copy after the sync.
        door.s_OpenDoor.OpenOrCloseDoor(1);
        Assert.Equal(1, Sync(door, doorCopy).s_OpenDoor.OpenOrCloseDoor_int);

        var chair = On<SitDownItem>("Chair"); var chairCopy = Copy(chair);
        chair.SitDownObject("Bob");
        Assert.Equal(new[] { "Bob" }, Sync(chair, chairCopy).m_playerSitDownNow);

        var bike = On<BikeFunction>("Bike1"); var bikeCopy = Copy(bike);
        // Skin 2 travels and turns on the copy's PlayerSkins[2], together with the in-car flag and
        // wheel rotation.
        bike.b_PlayerInCar = true; bike.currentPlayerSkin = 2; bike.RotateWheel = 30;
        Sync(bike, bikeCopy);
        Assert.Equal((true, 2, 30f), (bikeCopy.b_PlayerInCar, bikeCopy.currentPlayerSkin, bikeCopy.RotateWheel));
        Assert.True(bikeCopy.PlayerSkins[2].activeSelf);

        var shield = On<SheldField>("ShieldField"); var shieldCopy = Copy(shield);
        shield.isActive = true;
        Assert.True(Sync(shield, shieldCopy).MeshGameObject.activeSelf);

        // The local helicopter and the other player's copy are spawned apart; after the sync the
        // copy has engine force 30 and the rotor speeds asserted below.
        var heli = PhotonNetwork.Instantiate("Heli1", Vector3.right * 20, Quaternion.identity, 0).GetComponent<HelicopterPlayerController>();
        var heliCopy = PhotonServer.Instantiate(PhotonNetwork.playerList.Last(), "Heli1", Vector3.right * 30, Quaternion.identity, null).GetComponent<HelicopterPlayerController>();
        heli._engineForceMultyplayer = 30;
        Sync(heli, heliCopy);
        Assert.Equal((30f, 1200f, 600f), (heliCopy._engineForceMultyplayer, heliCopy.MainRotorController.RotarSpeed, heliCopy.SubRotorController.RotarSpeed));
        heliCopy.enabled = true;                                       // Bob flies it; Alice's keys stay hers
        // Energy input while the copy is enabled leaves the copy's engineForce at 0.
        Sandbox.Play("wait 0.1", "axis Energy 1", "wait 0.5", "axis Energy 0");
        Assert.Equal(0f, ((HelicopterPhysicsModel)heliCopy.PhysicsModel).engineForce);
    }

    [Fact]
    public void ShieldTogglesEvery18SecondsWithTheSound6SecondsBefore()
    {
        Online(2);
        var shield = On<SheldField>("ShieldField");
        // Dropdown index 2 stores mode 3, the mode this shield test runs in.
        Assert.Equal(3, Manager.Instance.GameMode);
        // Polls in 0.05 s steps for at most 500 steps, which is 25 s. It fails if the condition
        // never holds and otherwise returns the time it first held.
        float Until(System.Func<bool> done) { for (int i = 0; i < 500 && !done(); i++) Sandbox.Play("wait 0.05"); Assert.True(done()); return Time.time; }
        int Sounds() => PhotonServer.SentRpcs.Count(r => r.Method == "Sound" && r.View == shield.photonView);
        // The first Sound RPC on the shield's view also plays its first audio source locally.
        float sound1 = Until(() => Sounds() == 1);
        Assert.Contains(AudioSource.Played, p => p.Source == shield.audioSource[0]);
        Assert.False(shield.MeshGameObject.activeSelf);
        float shown = Until(() => shield.MeshGameObject.activeSelf && shield.isActive);
        float sound2 = Until(() => Sounds() == 2);
        float hidden = Until(() => !shield.MeshGameObject.activeSelf && !shield.isActive);
        // First warning between 10 and 15 s. The mesh shows 6 s later, the next warning comes 18 s
        // after the first, and the mesh hides 18 s after showing, each within 0.1 s.
        Assert.InRange(sound1, 10f, 15f);
        Assert.InRange(shown - sound1, 5.9f, 6.1f);
        Assert.InRange(sound2 - sound1, 17.9f, 18.1f);
        Assert.InRange(hidden - shown, 17.9f, 18.1f);
    }

    [Fact]
    public void APlayerWhoLeavesFreesHisSeatsAndHeldItems()
    {
        Online();
        var bob = PhotonNetwork.playerList.Last();
        var (car, chair, props) = (On<CarFunction>("Car1"), On<SitDownItem>("Chair"), On<ItemFunctions>("Props1"));
        // Bob takes a car seat and the chair through his own RPCs.
        Sandbox.Play("remote Bob rpc Car1 SitDownVechile Bob", "remote Bob rpc Chair SitDownObjectRPC Bob");
        car.b_PlayerInCar = true;
        // Ownership moves to Bob and m_Take is set, so the prop counts as held by him.
        props.photonView.TransferOwnership(bob);                                             // Bob holds the prop
        props.m_Take = true;
        Assert.False(props.photonView.isMine);
        Assert.Equal(new[] { "Bob", "", "", "" }, car.playerInCar);

        // Bob leaving removes his object, blanks his car seat and chair slot, clears
        // b_PlayerInCar, and returns the prop to Alice with m_Take cleared.
        Sandbox.Play("remote Bob leave", "wait 0.1");
        Assert.Null(Sandbox.Find("Bob"));
        Assert.Equal(new[] { "", "", "", "" }, car.playerInCar);
        Assert.Equal(new[] { "" }, chair.m_playerSitDownNow);
        Assert.True(!car.b_PlayerInCar && props.photonView.isMine && !props.m_Take);
    }
}
