/*
 * Tests the player, weapons, death and respawn by starting real scenes through Sandbox, feeding
 * play/ command lines (keys, clicks, axes, held buttons, waits that advance game time) and reading
 * state off the current player and objects found by name. The static helpers re-read the shared
 * world on every call, so they follow whatever the last Start or respawn produced. Online reaches
 * a map through the lobby, so the room's mode decides which map loads, while Start(2) loads the
 * first map in single player. Stand puts the player at a fixed point and angle before a shot, so
 * hits land where the asserts expect them.
 */
using System;
using System.Linq;
using System.Reflection;
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Api;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

// Player and weapons through the start's scenes.
public class PlayerTests
{
    /// <summary>
    /// Read from Manager.Instance on each access, so after a new Start or a respawn it names the
    /// player now in the scene rather than a cached one.
    /// </summary>
    static PlayerSetup Me => Manager.Instance.PlayerSetup;
    /// <summary>
    /// Car1 is looked up anew each time; the asserts below treat 300 as its full health.
    /// </summary>
    static Transport Car => Sandbox.Find("Car1").GetComponent<Transport>();
    static bool Active(string name) => Sandbox.Find(name).activeInHierarchy;
    /// <summary>
    /// Only x and z count: the offset is scaled by (1, 0, 1), so height is dropped, and being
    /// within 0.1 of any spawn point is enough. For example, a spawn at (5, 0, 5) and a player at
    /// (5, 1.2, 5.05) are 0.05 apart, which passes.
    /// </summary>
    static bool AtSpawn() => Manager.Instance.SpawnPoints.Any(s => Vector3.Distance(Vector3.Scale(s.position - Me.transform.position, new Vector3(1, 0, 1)), Vector3.zero) < 0.1f);
    /// <summary>
    /// Instantiated effects get the "(Clone)" suffix, so this counts live copies of one effect,
    /// such as blood splashes.
    /// </summary>
    static int Clones(string name) => UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name == name + "(Clone)");
    /// <summary>
    /// Reads the rifle's private shots counter through reflection; if the field were renamed,
    /// GetField would return null and the test would throw here.
    /// </summary>
    static int Shots(WeaponRifle w) => (int)typeof(WeaponRifle).GetField("shots", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(w);

    // stand at x, z facing yaw; the mouse tilts the camera down
    static void Stand(float x, float z, float yaw, float lookDown = 0.1f)
    {
        // Height 1 puts the player on the ground, so the aim height is the same in every test.
        Me.transform.position = new Vector3(x, 1, z);
        Me.transform.rotation = Quaternion.Euler(0, yaw, 0);
        // Zeroing the velocity keeps a moving body from drifting off the spot before the shot.
        Me.m_Rigidbody.velocity = Vector3.zero;
        // The camera tilts only while Mouse Y is held at -1, so lookDown sets how far it drops;
        // the wall-hit tests pass 0 to keep the shot level.
        Sandbox.Play("axis Mouse Y -1", "wait " + lookDown, "axis Mouse Y 0");
    }

    // lobby -> a room of the mode (map 1) and time of day -> its map
    static void Online(int mode, int timeDay, Action prefs = null)
    {
        // The prefs callback runs before the menu loads, so values such as skin and admin are
        // already set when the scene reads them.
        Sandbox.Start(1, prefs);
        var net = Sandbox.Find("PhotonMultiplayer").GetComponent<PhotonMultiplayer>();
        // Mode and time are written straight into the component before the clicks, so the room
        // that gets created carries them.
        net.m_GameMode = mode;
        net.m_TimeDay = timeDay;
        // The one-second waits let the lobby connection, and then room creation with its map load,
        // finish before the asserts.
        Sandbox.Play("click PhotonMultiplayer ConnectToLobby", "wait 1", "click PhotonMultiplayer CreateRooomOnline", "wait 1");
    }

    [Fact]
    public void SinglePlayerSpawnsAtASpawnPointWithTheMenusTimeOfDay()
    {
        Sandbox.Start(1);
        // Two clicks move the menu's time-of-day choice on twice before the single-player map
        // loads, and the asserts expect evening lighting from that.
        Sandbox.Play("click Menu ChangeTimeDay TimeDayImage", "click Menu ChangeTimeDay TimeDayImage", "click PhotonMultiplayer LoadingSingleScene 1", "wait 1");
        Assert.True(Manager.Instance.single);
        Assert.Same(Sandbox.Find("Player(Clone)").GetComponent<PlayerSetup>(), Me);
        Assert.True(AtSpawn());
        // Evening keeps the DayLight object on; NightLight belongs to night (compare the online
        // test).
        Assert.True(Active("Evening") && Active("DayLight"));
        Assert.False(Active("Morning") || Active("NightLight"));
    }

    [Fact]
    public void OnlineSpawnCarriesSkinAndAdminAndTheRoomsTime()
    {
        // Mode 1 with time 4 gives f_desert at night; the prefs ask for skin 2 and the admin flag.
        Online(1, 4, () => { PlayerPrefs.SetInt("CurrentPlayer", 2); PlayerPrefs.SetInt("ADMIN", 1); });
        Assert.Equal("f_desert", Application.loadedLevelName);
        Assert.False(Manager.Instance.single);
        // Other clients get the skin index and the admin flag through instantiationData, in that
        // order.
        Assert.Equal(new object[] { 2, true }, Me.photonView.instantiationData);
        Assert.True(Me.admin);
        Assert.True(Active("Night") && Active("NightLight"));
        Assert.False(Active("Morning") || Active("DayLight"));
    }

    [Fact]
    public void KeysChangeTheHeldWeaponIconAnimationAndSkin()
    {
        Sandbox.Start(2);
        // Keys count from 1 and the weapon list from 0, so key 2 picks Weapons[1].
        Sandbox.Play("key 2");
        var rifle = Me.Weapons[1];
        Assert.True(Active("Rifle") && !Active("GravyGun"));
        Assert.True(rifle.WeaponImageUi.enabled && !Me.Weapons[0].WeaponImageUi.enabled);
        Assert.Equal(5, Me.anim.GetInteger("WeaponType_int"));
        // The shooter now forwards fire input to the rifle object itself.
        Assert.Same(rifle, Me.s_PlayerShooter.WeaponPlayerFunction);
        Sandbox.Play("key 4");
        var knife = (WeaponMelle)Me.Weapons[3];
        Assert.Equal(PlayerSetup.WeaponState.Melle, Me.s_WeaponState);
        Assert.Equal(8, Me.anim.GetInteger("WeaponType_int"));
        // One skin index switches the model, the icon sprite and the hit sound together.
        knife.SetWeaponSkin(1);
        Assert.True(Active("KnifeSkin1") && !Active("KnifeSkin0"));
        Assert.Equal("Knife1", knife.WeaponImageUi.sprite.name);
        Assert.Equal("KnifeHit1", knife.MelleSound.name);
    }

    [Fact]
    public void RifleShootsTheCarHitsTheWallAndReloadsWhenEmpty()
    {
        Sandbox.Start(2);
        Sandbox.Play("key 2");
        var rifle = (WeaponRifle)Me.Weapons[1];
        // Facing yaw 180 from the origin with a level camera, the shot lands on a wall at z =
        // -11.5, and the impact's forward points back along +z toward the shooter.
        Stand(0, 0, 180, 0);
        Sandbox.Play("button Fire1", "wait 0.05");
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<ParticleSystem>(), p => p.name == "Impact(Clone)" && Mathf.Abs(p.transform.position.z + 11.5f) < 0.01f && p.transform.forward.z > 0.99f);
        // From (8, 3) facing yaw 0, the shots go into the car.
        Stand(8, 3, 0);
        // Holding fire for 0.35 s uses 5 of the 10 rounds. The asserts expect 4 of them to hit the
        // car at 34 each: 300 - 136 = 164.
        Sandbox.Play("hold Fire1 on", "wait 0.35", "hold Fire1 off", "wait 0.1");
        Assert.Equal(5, rifle.WeaponSpecific.boletsСurent);
        Assert.Equal(300 - 4 * 34, Car.currentHP);
        // With the magazine emptied by hand, the next Fire1 starts a reload instead of firing.
        rifle.WeaponSpecific.boletsСurent = 0;
        Sandbox.Play("button Fire1");
        Assert.True(Me.anim.GetBool("Reload_b"));
        // After 1.6 s the reload is done: the magazine is full at 10 and Reload_b is cleared.
        Sandbox.Play("wait 1.6");
        Assert.Equal(10, rifle.WeaponSpecific.boletsСurent);
        Assert.False(Me.anim.GetBool("Reload_b"));
    }

    [Fact]
    public void RifleSpreadGrowsWithShotsAndResetsOnRelease()
    {
        Sandbox.Start(2);
        Sandbox.Play("key 2");
        var rifle = (WeaponRifle)Me.Weapons[1];
        Stand(0, 0, 180, 0);
        Sandbox.Play("hold Fire1 on", "wait 0.05");
        // The counter grows by one per shot while fire is held (1 after the first, 6 half a second
        // later) and goes back to 1 on release, not to 0.
        Assert.Equal(1, Shots(rifle));
        Sandbox.Play("wait 0.5");
        Assert.Equal(6, Shots(rifle));
        Sandbox.Play("hold Fire1 off", "wait 0.05");
        Assert.Equal(1, Shots(rifle));
    }

    [Fact]
    public void ShotgunFiresSeveralPelletsForOneShell()
    {
        Sandbox.Start(2);
        Sandbox.Play("key 3");
        var shotgun = (WeaponShotgun)Me.Weapons[2];
        Stand(8, 5, 0);
        Sandbox.Play("button Fire1");
        // Pressing fire once uses a single shell, even though several pellets fly.
        Assert.Equal(5, shotgun.WeaponSpecific.boletsСurent);
        float damage = 300 - Car.currentHP;
        // Every pellet that hits does 12, so the car's loss must be a multiple of 12, and at least
        // 24 means two or more pellets hit.
        Assert.True(damage >= 2 * 12 && damage % 12 == 0, "pellet damage " + damage);
    }

    [Fact]
    public void MeleeDamagesAPlayerInReachAndPlaysTheSkinsSound()
    {
        Online(1, 1);
        Stand(0, 0, 0, 0);
        // A second client is added and its player is spawned 1.5 units in front of ours, with data
        // meaning skin 1 and no admin.
        var near = PhotonServer.Instantiate(PhotonServer.AddPlayer("Bob"), "Player", new Vector3(0, 1, 1.5f), Quaternion.identity, new object[] { 1, false }).GetComponent<PlayerHealth>();
        near.currentHP = 100; // what its owner's first OnPhotonSerializeView brings
        Sandbox.Play("key 4", "button Fire1");
        // One knife hit takes 50 from the 100.
        Assert.Equal(50, near.currentHP);
        // The damage goes out as a TakeDamage RPC, not only as a local change.
        Assert.Contains(PhotonServer.SentRpcs, r => r.Method == "TakeDamage");
        // With skin 0 equipped, the swing plays that skin's hit sound.
        Assert.Equal("KnifeHit0", AudioSource.Played.Last().Clip.name);
        // At 4 units the target is out of the knife's reach, so the second swing leaves its health
        // at 50.
        near.transform.position = new Vector3(0, 1, 4);
        Sandbox.Play("wait 0.1", "button Fire1");
        Assert.Equal(50, near.currentHP);
    }

    [Fact]
    public void SniperZoomsAndBackToTheSavedSensitivity()
    {
        // The saved sensitivity of 3 is the value the camera must return to after zooming.
        Sandbox.Start(2, () => ObscuredPrefs.SetFloat("Sensivity", 3));
        var fpc = Me.s_RigidibodyFPSController;
        // The click on ChangeWeapon 4 picks the sniper, then AIM zooms in.
        Sandbox.Play("click Player(Clone) ChangeWeapon 4", "button AIM", "wait 0.05");
        // While scoped, the view narrows to 12.5 and the sensitivity drops to 0.5; unscoping
        // brings back 60 and the saved 3.
        Assert.Equal(12.5f, fpc.cam.fieldOfView);
        Assert.Equal(0.5f, fpc.mouseLook.XSensitivity);
        Assert.True(Active("SniperScope") && !Active("Crosshair") && !Active("AllWeapons"));
        Sandbox.Play("button AIM", "wait 0.05");
        Assert.Equal(60f, fpc.cam.fieldOfView);
        Assert.Equal(3f, fpc.mouseLook.YSensitivity);
        Assert.True(!Active("SniperScope") && Active("Crosshair") && Active("Sniper"));
        // a weapon change undoes the zoom
        Sandbox.Play("button AIM", "wait 0.05", "key 2", "wait 0.05");
        Assert.False(Me.b_WeaponZoom || Active("SniperScope"));
        Assert.Equal(60f, fpc.cam.fieldOfView);
    }

    [Fact]
    public void DamageDeathRestartCanvasAdAndRespawn()
    {
        Sandbox.Start(2);
        // The ad client is started so the death ad can be counted in its Shown list.
        Appodeal.initialize("key", Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO);
        var health = Me.s_PlayerHealth;
        Sandbox.Play("key 2");
        ((WeaponRifle)Me.Weapons[1]).WeaponSpecific.boletsСurent = 3;
        // 30 damage leaves 70 of 100, and both the slider and the text follow.
        health.TakeDamage(30, Me.transform.position);
        Assert.Equal(70, Me.HpPlayerSlider.value);
        Assert.Equal("70 HP", Me.TextHpPlayer.text);
        // 80 more is enough to kill: the death camera takes over and the player's canvas is
        // hidden.
        health.TakeDamage(80, Me.transform.position);
        Assert.True(health.isDead && health.CameraDead.enabled && !Me.m_Camera.enabled && !Active("PlayerCanvas"));
        // The restart canvas appears between 2.9 and 3.3 seconds after death.
        Sandbox.Play("wait 2.9");
        Assert.False(Active("CanvasRestart"));
        Sandbox.Play("wait 0.4");
        Assert.True(Active("CanvasRestart"));
        // One ad is shown for the death.
        Assert.Single(((AndroidAppodealClient)Appodeal.Client).Shown);
        // Moving away first means the spawn check afterwards proves that the respawn moved the
        // player.
        Me.transform.position = new Vector3(50, 1, 50);
        Sandbox.Play("click Player(Clone) RespawnPlayer");
        Assert.True(!health.isDead && health.currentHP == 100 && Me.HpPlayerSlider.value == 100);
        // Respawning refills the rifle from 3 to a full 10.
        Assert.Equal(10, ((WeaponRifle)Me.Weapons[1]).WeaponSpecific.boletsСurent);
        Assert.True(AtSpawn());
        Assert.True(Active("PlayerCanvas") && !Active("CanvasRestart") && Me.m_Camera.enabled);
    }

    [Fact]
    public void DamageCountsOnlyWhileAliveAndDeathHappensOnce()
    {
        Sandbox.Start(2);
        var health = Me.s_PlayerHealth;
        // Exactly 100 damage kills.
        health.TakeDamage(100, Vector3.zero);
        int blood = Clones("Blood");
        // Clearing Death_b lets the test see whether a second hit would start the death again.
        Me.anim.SetBool("Death_b", false);
        health.TakeDamage(10, Vector3.zero);
        // Damage to a dead player makes no new blood and does not set Death_b again.
        Assert.Equal(blood, Clones("Blood"));
        Assert.False(Me.anim.GetBool("Death_b"));
        // a dead player's weapons stay silent; a wrecked car takes no more shots
        Sandbox.Play("key 2", "button Fire1");
        // A dead player's fire press uses no round.
        Assert.Equal(10, ((WeaponRifle)Me.Weapons[1]).WeaponSpecific.boletsСurent);
        Me.RespawnPlayer();
        // The car is wrecked at exactly 0 health.
        Car.TakeDamage(300, Vector3.zero);
        Stand(8, 3, 0);
        Sandbox.Play("key 2", "button Fire1");
        // A shot at the wreck still uses a round (10 -> 9), but its health stays at 0 and does not
        // go below.
        Assert.Equal(9, ((WeaponRifle)Me.Weapons[1]).WeaponSpecific.boletsСurent);
        Assert.Equal(0, Car.currentHP);
    }

    [Fact]
    public void BorderRespawnsAFallingPlayerAndRemovesItems()
    {
        Sandbox.Start(2);
        var prop = Sandbox.Find("Props1");
        // y = -20 is below the map's border, for both the player and the prop.
        Me.transform.position = new Vector3(30, -20, 30);
        prop.transform.position = new Vector3(0, -20, 40);
        Sandbox.Play("wait 0.1");
        Assert.True(AtSpawn());
        // Unity's overloaded == treats a destroyed object as null, which Assert.Null would not do.
        Assert.True(prop == null);
    }

    [Fact]
    public void BunnyHopBorderRespawnsWithAtMostOneAdPer150Seconds()
    {
        // Mode 2 loads b_OrangeMap.
        Online(2, 1);
        Assert.Equal("b_OrangeMap", Application.loadedLevelName);
        Appodeal.initialize("key", Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO);
        var ads = ((AndroidAppodealClient)Appodeal.Client).Shown;
        // Two falls in a row each respawn the player, but only one ad is shown for them.
        for (int i = 0; i < 2; i++)
        {
            Me.transform.position = new Vector3(30, -20, 30);
            Sandbox.Play("wait 0.1");
            Assert.True(AtSpawn());
        }
        Assert.Single(ads);
        // After 150 seconds of game time, the next fall may show an ad again.
        Sandbox.Play("wait 150");
        Me.transform.position = new Vector3(30, -20, 30);
        Sandbox.Play("wait 0.1");
        Assert.Equal(2, ads.Count);
    }
}
