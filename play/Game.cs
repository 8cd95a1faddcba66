// The project's own content, built in code from the game's classes: layers, the prefabs loaded by name and the scenes.
using System.Collections.Generic;
using System.Linq;
using BelvaLia.Controllers;
using BelvaLia.InputModel;
using BelvaLia.PhysicsModel;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using State = WeaponFunction.WeaponState;

public static class Game
{
    /// <summary>
    /// Register gives these two layer numbers their names, and Body puts every object on one of
    /// them: props, the door and the chair on ItemLayer 8, cars, helicopters and the bike on
    /// VehicleLayer 9.
    /// </summary>
    public const int ItemLayer = 8, VehicleLayer = 9;
    // Map scenes in build order from index 2 (0 splash, 1 menu); LoadingSingleScene(n) loads Maps[n - 1] for n 1..9.
    public static readonly string[] Maps = { "f_desert", "f_underground", "f_port", "f_Airport", "f_SnowMap", "f_RacerMap", "f_SandGround", "f_Ruin", "f_Mars", "b_OrangeMap", "dm_Battlepost" };
    // Player skins in shop order: the saved CurrentPlayer indexes them, the names are their ownership keys.
    public static readonly string[] Skins = { "Player", "Player1", "Player2" };
    /// <summary>
    /// Menu pairs index i of this array with carPrices[i] and carNames[i], so the three arrays must
    /// keep the same length. Register builds Car1 to Car4 whatever this list holds.
    /// </summary>
    public static readonly string[] ShopCars = { "Car1", "Car2", "Car4" };

    /// <summary>
    /// Hands Host every layer, prefab factory and scene builder by name. The builders below fetch
    /// prefabs by these same names through Load, so a name used with Load or Place must be
    /// registered here. Scene indices are fixed: Splash 0, Menu 1, then Maps[i] at i + 2, so
    /// "f_desert" is 2 and "dm_Battlepost" is 12.
    /// </summary>
    public static void Register()
    {
        Host.SetLayer(ItemLayer, "Item");
        Host.SetLayer(VehicleLayer, "Vehicle");
        Host.RegisterPrefab("Player", Player);
        // A C# for loop shares one i across iterations, so each lambda captures its own local n
        // instead. Capturing i would build every car with the name "Car5".
        for (int i = 1; i <= 4; i++) { string n = "Car" + i; Host.RegisterPrefab(n, () => Car(n)); }
        // Both names build the same helicopter. Only the name passed to Body differs, and it
        // becomes the object's name and its ItemFunctions.m_NameObject.
        foreach (var n in new[] { "Heli1", "Helicopter1" }) Host.RegisterPrefab(n, () => Heli(n)); // Helicopter1: the name of its ownership key
        Host.RegisterPrefab("Props1", () => Props("Props1"));
        // This prefab is a bare object with a FreeCar component: no body, collider or network
        // view.
        Host.RegisterPrefab("FreeCar", () => Go("FreeCar").AddComponent<FreeCar>().gameObject);
        Host.RegisterPrefab("HeliPhysics", HeliPhysics);
        Host.RegisterPrefab("BikeRiders", BikeRiders);
        // Each effect is one root object holding only an empty ParticleSystem, named after the
        // effect. Seats, Player and the rows load them back by these names.
        foreach (var n in new[] { "Impact", "Blood", "Explosion" }) Host.RegisterPrefab(n, () => Ui<ParticleSystem>(null, n).gameObject);
        Host.RegisterPrefab("SaveRow", SaveRow);
        Host.RegisterPrefab("ServerRow", ServerRow);
        Host.RegisterPrefab("PlayerRow", PlayerRow);
        Host.RegisterScene(0, "Splash", Splash);
        Host.RegisterScene(1, "Menu", Menu);
        // Copies Maps[i] into m for the same capture reason as the car loop, and offsets the scene
        // index by 2 to leave room for Splash and Menu.
        for (int i = 0; i < Maps.Length; i++) { string m = Maps[i]; Host.RegisterScene(i + 2, m, () => Map(m)); }
    }

    // ---- building blocks ----
    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        // SetParent with worldPositionStays false keeps the new object's local values, so it
        // starts at its parent's origin rather than the world origin.
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        // Passing active false creates the object already inactive. The hidden panels, skins and
        // periods use this, so they need an explicit SetActive(true) to appear.
        g.SetActive(active);
        return g;
    }
    /// <summary>
    /// Sets localPosition after parenting, so the coordinates are relative to the parent, or world
    /// coordinates when the parent is null.
    /// </summary>
    static GameObject Go(string name, Transform parent, float x, float y, float z)
    {
        var g = Go(name, parent);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }
    /// <summary>
    /// Every UI part is its own object named after it, with exactly one component of type T added,
    /// which is how the show and click commands can address it by name.
    /// </summary>
    static T Ui<T>(Transform parent, string name, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();
    static Text Txt(Transform p, string name, string text = "", bool active = true) { var t = Ui<Text>(p, name, active); t.text = text; return t; }
    static Image Img(Transform p, string name, string sprite = null, bool active = true) { var i = Ui<Image>(p, name, active); if (sprite != null) i.sprite = Spr(sprite); return i; }
    /// <summary>
    /// A button is a Text and a Button on one object, with the label as the text. No listener is
    /// added, so a press does nothing until something wires it.
    /// </summary>
    static GameObject Btn(Transform p, string name, string label) { var t = Txt(p, name, label); t.gameObject.AddComponent<Button>(); return t.gameObject; }
    static Slider Sld(Transform p, string name, float min, float max, float value) { var s = Ui<Slider>(p, name); s.minValue = min; s.maxValue = max; s.value = value; return s; }
    static Dropdown Drop(Transform p, string name, IEnumerable<string> options, bool active = true) { var d = Ui<Dropdown>(p, name, active); d.AddOptions(options.ToList()); return d; }
    /// <summary>
    /// The Sprite carries only its name, with no texture set here, so code and the show output can
    /// tell sprites apart by name alone.
    /// </summary>
    static Sprite Spr(string name) => new Sprite { name = name };
    /// <summary>
    /// The arguments are 44100 samples, 1 channel and 44100 Hz, not streamed: 44100 / 44100 gives a
    /// one-second mono clip named after its sound.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);
    static GameObject Load(string name) => Resources.Load<GameObject>(name);
    /// <summary>
    /// Each call builds a new set of four period sprites. ServerRow and Menu each get their own
    /// set.
    /// </summary>
    static TimeDay Times() => new TimeDay { Morning = Spr("Morning"), Day = Spr("Day"), Evening = Spr("Evening"), Night = Spr("Night") };

    // A loose physical thing the code finds by tag and layer: box collider, rigidbody, network view, ItemFunctions.
    static GameObject Body(string name, string tag, int layer, Vector3 size, float mass, bool kinematic = false)
    {
        // Bodies are created as parentless roots, and their transform is left at the origin for
        // the caller to place.
        var g = Go(name);
        g.tag = tag;
        g.layer = layer;
        // The box is centred on the object's origin, so a size of (2, 1.5, 4.5) reaches 0.75 above
        // and below it.
        g.AddComponent<BoxCollider>().size = size;
        var rb = g.AddComponent<Rigidbody>();
        rb.mass = mass;
        // Kinematic bodies, here the door and the chair, are not moved by gravity or collisions.
        rb.isKinematic = kinematic;
        g.AddComponent<PhotonView>();
        // m_NameObject is set to the object's name, so two prefabs built alike still report
        // different names.
        g.AddComponent<ItemFunctions>().m_NameObject = name;
        return g;
    }

    /// <summary>
    /// Shared vehicle setup for cars, helicopters and the bike: seat count, hit points, explosion
    /// settings and the two effect prefabs.
    /// </summary>
    static void Seats(Transport t, int seats, float hp)
    {
        t.maxPlayersInCar = seats;
        // Each vehicle gets its own empty list of names, so vehicles never share one list.
        t.playerInCar = new List<string>();
        t.maxHP = hp;
        t.maxDamage = 100;
        t.explosionRadius = 10;
        // -1 sets all 32 bits of the mask, so every layer is included.
        t.ExploerMask = -1;
        // The death effect is the Impact prefab and the crash effect is the Explosion prefab, both
        // loaded by the names Register gives them.
        t.DeadEffect = Load("Impact");
        t.CrashEffect = Load("Explosion");
    }

    static void Place(string prefab, float x, float y, float z)
    {
        // Instantiate names copies with a "(Clone)" suffix, so renaming the copy to the prefab
        // name lets Commands.Find reach it as "Car1" or "Props1".
        Object.Instantiate(Load(prefab), new Vector3(x, y, z), Quaternion.identity).name = prefab;
    }

    // ---- prefabs ----
    static GameObject Props(string name)
    {
        // A one-metre cube of mass 20, tagged Item on the item layer.
        var g = Body(name, "Item", ItemLayer, Vector3.one, 20);
        var item = g.GetComponent<ItemFunctions>();
        // isBuild is set, and sizeSpawn matches the one-metre collider.
        item.isBuild = true;
        item.sizeSpawn = Vector3.one;
        return g;
    }

    static GameObject Car(string name)
    {
        // A car is a 2 by 1.5 by 4.5 box of mass 1200, tagged Car on the vehicle layer.
        var c = Body(name, "Car", VehicleLayer, new Vector3(2, 1.5f, 4.5f), 1200);
        var rcc = c.AddComponent<RCC_CarControllerV3>();
        // The RCC controller is added disabled.
        rcc.enabled = false;
        var car = c.AddComponent<CarFunction>();
        // Four seats and 300 hit points.
        Seats(car, 4, 300);
        var visual = c.AddComponent<AnimatioTexture>();
        visual.Rotor = Go("Fan", c.transform);
        visual.carController = rcc;
        visual.carFunction = car;
        // The wheel offsets are (x, z) pairs at height -0.5: Wheel0 (-1, 1.5), Wheel1 (1, 1.5),
        // Wheel2 (-1, -1.5), Wheel3 (1, -1.5). With +z as forward, wheels 0 and 1 are the front
        // pair.
        visual.Whell = new[] { (-1f, 1.5f), (1f, 1.5f), (-1f, -1.5f), (1f, -1.5f) }.Select((w, i) => Go("Wheel" + i, c.transform, w.Item1, -0.5f, w.Item2)).ToArray();
        return c;
    }

    static GameObject Heli(string name)
    {
        // A helicopter is a 3 by 2.5 by 9 box of mass 800, tagged Helicopter.
        var h = Body(name, "Helicopter", VehicleLayer, new Vector3(3, 2.5f, 9), 800);
        var heli = h.AddComponent<HellicopterFunctions>();
        // Two seats and 400 hit points.
        Seats(heli, 2, 400);
        // One "Sounds" child holds both the sound controller and the AudioSource it drives, and it
        // is also handed to the helicopter as allSources.
        heli.allSources = Go("Sounds", h.transform);
        var sound = heli.allSources.AddComponent<HelicopterSoundController>();
        sound.HelicopterSound = heli.allSources.AddComponent<AudioSource>();
        // The rotor sound is a looping one-second clip.
        sound.HelicopterSound.clip = Clip("Rotor");
        sound.HelicopterSound.loop = true;
        var ctl = h.AddComponent<HelicopterPlayerController>();
        // The player controller is added disabled.
        ctl.enabled = false;
        // The model comes from the HeliPhysics prefab's component rather than a new one.
        ctl.PhysicsModel = Load("HeliPhysics").GetComponent<HelicopterPhysicsModel>();
        ctl.HelicopterSound = sound;
        ctl.MainRotorController = Ui<RotorController>(h.transform, "MainRotor");
        ctl.SubRotorController = Ui<RotorController>(h.transform, "TailRotor");
        ctl.DustAirController = Ui<DustAirController>(h.transform, "DustAir");
        ctl.ExhaustController = Ui<ExhaustController>(h.transform, "Exhaust");
        // The exhaust controller gets one smoke particle system, created inactive under it.
        ctl.ExhaustController.Exhaust = new[] { Ui<ParticleSystem>(ctl.ExhaustController.transform, "ExhaustSmoke", false) };
        return h;
    }

    // The helicopter's tuning asset; each helicopter flies its own copy of it.
    static GameObject HeliPhysics()
    {
        var g = Go("HeliPhysics");
        // The settings component sits on the same object as the model and is linked to it, so
        // copying the object copies both together.
        g.AddComponent<HelicopterPhysicsModel>().PhysicSettings = g.AddComponent<HelicopterPhysicSettings>();
        return g;
    }

    // One rider skin per player skin, put on a bike by BikeFunction.
    static GameObject BikeRiders()
    {
        var r = Go("BikeRiders");
        var skins = r.AddComponent<PlayerSkins>();
        // Builds one inactive rider per Skins entry, Rider0 to Rider2, so rider i lines up with
        // skin i.
        skins.PlayerSkinsObjects = Skins.Select((n, i) => Go("Rider" + i, r.transform, false)).ToArray();
        foreach (var s in skins.PlayerSkinsObjects) s.AddComponent<Animator>();
        // BikeAnimations[i] is taken from PlayerSkinsObjects[i], so both arrays keep the same
        // order and length.
        skins.BikeAnimations = skins.PlayerSkinsObjects.Select(s => s.AddComponent<BikeAnimation>()).ToArray();
        return r;
    }

    /// <summary>
    /// Menu's SavesList loads this as its SaveInfo row. LoadInfo is given the two name texts, and
    /// its two buttons get no listeners here.
    /// </summary>
    static GameObject SaveRow()
    {
        var r = Go("SaveRow");
        var info = r.AddComponent<LoadInfo>();
        info.name_Load = Txt(r.transform, "SaveName");
        info.mapName = Txt(r.transform, "MapName");
        Btn(r.transform, "LoadButton", "Load");
        Btn(r.transform, "DeleteButton", "Delete");
        return r;
    }

    /// <summary>
    /// PhotonMultiplayer loads this as its ServerInfo row, and ServerInfo writes the room's name,
    /// mode, map and player count into these texts.
    /// </summary>
    static GameObject ServerRow()
    {
        var r = Go("ServerRow");
        var info = r.AddComponent<ServerInfo>();
        info.NameServer = Txt(r.transform, "ServerName");
        info.GameMode = Txt(r.transform, "ModeText");
        info.GameMap = Txt(r.transform, "MapText");
        info.playerNumber = Txt(r.transform, "PlayersText");
        // The lock image starts inactive.
        info.PasswordImage = Img(r.transform, "PasswordImage", "Lock", false).gameObject;
        // The row gets its own four period sprites, with an empty image to show one of them in.
        info.TimeDaySprites = Times();
        info.TimeDayImage = Img(r.transform, "TimeDayImage");
        Btn(r.transform, "JoinButton", "Join");
        return r;
    }

    /// <summary>
    /// CanvasPlayer loads this as KickPlayerObj, one row per player in the room menu's PlayerList.
    /// The three buttons have no listeners here.
    /// </summary>
    static GameObject PlayerRow()
    {
        var r = Go("PlayerRow");
        r.AddComponent<PlayerListFunction>().pLayerName = Txt(r.transform, "PlayerName");
        Btn(r.transform, "KickButton", "Kick");
        Btn(r.transform, "GiveMoneyButton", "Give money");
        Btn(r.transform, "GiveVehicleButton", "Give vehicle");
        return r;
    }

    /// <summary>
    /// Each player skin and the first-person view get their own PlayerShooter, all pointing to the
    /// same PlayerSetup and Impact prefab.
    /// </summary>
    static PlayerShooter Shooter(GameObject g, PlayerSetup setup, GameObject impact)
    {
        var s = g.AddComponent<PlayerShooter>();
        s.s_PlayerSetup = setup;
        s.m_impactPrefab = impact;
        return s;
    }

    /// <summary>
    /// Every weapon starts inactive under AllWeapons with its icon hidden, except the GravyGun. For
    /// "Rifle" it creates RifleIcon, RifleChoice and RifleBullets under the icons panel, skins
    /// RifleSkin0 (active) and RifleSkin1 with sprites Rifle0 and Rifle1, and clips RifleHit0 and
    /// RifleHit1.
    /// </summary>
    static T Weapon<T>(Transform all, Transform icons, Animator anim, string name, State state, int animation) where T : WeaponFunction
    {
        var w = Ui<T>(all, name, state == State.GravyGun);
        w.WeaponStatus = state;
        w.NumberAnimation = animation;
        w.anim = anim;
        w.WeaponImageUi = Img(icons, name + "Icon", name);
        w.WeaponImageUi.enabled = state == State.GravyGun;
        w.WeaponChangeImageUI = Img(icons, name + "Choice", name);
        w.BulletsUiText = Txt(icons, name + "Bullets");
        w.WeaponSkins = new[] { 0, 1 }.Select(i => new WeaponSkins { SkinGameobject = Go(name + "Skin" + i, w.transform, i == 0), SkinSprite = Spr(name + i), FireClip = Clip(name + "Hit" + i) }).ToArray();
        return w;
    }

    /// <summary>
    /// Current ammo starts full. Gun(rifle, 34, 10) gives 34 damage with 10 of 10 rounds. Each gun
    /// also gets an AudioSource, a range of 300 and a flash effect named after it, such as
    /// RifleFlash.
    /// </summary>
    static void Gun(WeaponShootOption w, float damage, int bullets)
    {
        w.WeaponSpecific = new WeaponSpecification { Damage = damage, boletsMax = bullets, boletsСurent = bullets, shotSound = Clip(w.name + "Shot") };
        w.audios = w.gameObject.AddComponent<AudioSource>();
        w.WeaponRadious = 300;
        w.FireEffect = Ui<ParticleSystem>(w.transform, w.name + "Flash");
    }

    /// <summary>
    /// Builds the whole avatar used for both the local player and remote players. PlayerSetup,
    /// PlayerHealth, PlayerGravyGun, PlayerOthers and PlayerAdminConsole get their references from
    /// the parts built below.
    /// </summary>
    static GameObject Player()
    {
        var p = Go("Player");
        p.tag = "Player";
        var t = p.transform;
        var body = p.AddComponent<Rigidbody>();
        body.mass = 70;
        // FreezeRotation stops the physics engine from rotating the body, so collisions cannot tip
        // the capsule over.
        body.constraints = RigidbodyConstraints.FreezeRotation;
        p.AddComponent<CapsuleCollider>();
        p.AddComponent<PhotonView>();
        var controller = p.AddComponent<RigidbodyFirstPersonController>();
        var ps = p.AddComponent<PlayerSetup>();
        var health = p.AddComponent<PlayerHealth>();
        var gravy = p.AddComponent<PlayerGravyGun>();
        var others = p.AddComponent<PlayerOthers>();
        var admin = p.AddComponent<PlayerAdminConsole>();
        p.AddComponent<BuildGun>();
        var impact = Load("Impact");
        health.maxHP = 100;
        health.DeadEffect = Load("Blood");
        health.CameraDead = Ui<Camera>(t, "CameraDead");
        // The death camera starts disabled, placed 3 up and 4 behind the player's origin.
        health.CameraDead.enabled = false;
        health.CameraDead.transform.localPosition = new Vector3(0, 3, -4);
        gravy.AudioSource = p.AddComponent<AudioSource>();
        // The three clips are in this order: throw, freeze, delete.
        gravy.GravyAudioClips = new[] { Clip("GravyThrow"), Clip("GravyFreeze"), Clip("GravyDelete") };

        // first person: camera, arms, the hand that takes AllWeapons
        var cam = Ui<Camera>(t, "MainCamera");
        // The MainCamera tag makes this the camera that Camera.main returns.
        cam.tag = "MainCamera";
        // The eye sits 0.6 above the player's origin. The arms and their Animator hang under the
        // camera, so they turn with it.
        cam.transform.localPosition = new Vector3(0, 0.6f, 0);
        cam.gameObject.AddComponent<AudioListener>();
        controller.cam = cam;
        var fp = Go("FirstPersonChar", cam.transform);
        var fpAnim = fp.AddComponent<Animator>();
        var arms = Ui<SkinnedMeshRenderer>(fp.transform, "Arms");
        // AllWeapons hangs off the player root, not the camera, and PlayerSetup and ChangePricel
        // both hold it.
        var all = Go("AllWeapons", t);
        ps.AllWeapons = all;

        // third person: one skin per shop player, each with its hand and head joints
        var third = Go("ThirdPersonChar", t, 0, -1, 0);
        // Creates Skin0 to Skin2, all inactive, one per Skins entry, so the saved skin index picks
        // the matching child.
        ps.m_PlayerSkins = Skins.Select((s, i) => Go("Skin" + i, third.transform, false)).ToArray();
        foreach (var s in ps.m_PlayerSkins)
        {
            s.AddComponent<Animator>();
            Shooter(s, ps, impact);
            // Each skin gets a right hand at (0.3, 1.2, 0.3) and a head at height 1.7, relative to
            // ThirdPersonChar, which sits 1 below the player's origin.
            Go("Hand_Right_jnt", s.transform, 0.3f, 1.2f, 0.3f);
            Go("Head_jnt", s.transform, 0, 1.7f, 0);
        }
        var skin0 = ps.m_PlayerSkins[0];
        // The third-person parts start from skin 0: its hand joint is found by name as the direct
        // child created above.
        ps.c_ThirdControl = new ThirdPersonCharacter { ThirdPersonChar = third, HandThird = skin0.transform.Find("Hand_Right_jnt").gameObject, anim_Third = skin0.GetComponent<Animator>(), m_PlayerShooter = skin0.GetComponent<PlayerShooter>() };

        // cameras for cars, helicopters and seats: PlayerSetup takes them out of the player
        var carCam = Go("CarCamera", t, false);
        // The car camera object starts inactive, and its RCC_Camera drives a Camera on a child.
        carCam.AddComponent<RCC_Camera>().cam = Ui<Camera>(carCam.transform, "CarCam");
        ps.m_CarCamera = carCam;
        // The helicopter and free-look cameras also start inactive, each with its own Camera
        // child.
        ps.m_HeliCamera = Ui<FollowTargetCamera>(t, "HeliCamera", false);
        ps.m_HeliCamera.m_CameraHeli = Ui<Camera>(ps.m_HeliCamera.transform, "HeliCam");
        ps.m_ObjectCameraFreeLock = Ui<FreeLookCam>(t, "ObjectCamera", false);
        Ui<Camera>(ps.m_ObjectCameraFreeLock.transform, "ObjectCam");

        // screen: the playing canvas, the other canvases of EscapeMenu and CanvasPlayer
        var ui = Go("PlayerUI", t);
        var u = ui.transform;
        // Every on-screen part of normal play goes under PlayerCanvas. The other canvases hang
        // under PlayerUI.
        var pc = Go("PlayerCanvas", u).transform;
        ps.m_Joystcik = Ui<Joystick>(pc, "Joystick");
        ps.m_Joystcik.JoyModel = Go("JoyModel", ps.m_Joystcik.transform);
        ps.m_Joystcik.JoySphere = Go("JoySphere", ps.m_Joystcik.transform);
        // The joystick gets a model, a sphere and a radius of 60.
        ps.m_Joystcik.radius = 60;
        ps.m_TouchPad = Ui<TouchPad>(pc, "TouchPad");
        // The HP slider runs from 0 to 100 and starts full, matching maxHP 100 and the "100 HP"
        // text.
        ps.HpPlayerSlider = Sld(pc, "HpSlider", 0, 100, 100);
        ps.TextHpPlayer = Txt(pc, "HpText", "100 HP");
        gravy.CanvasDelObj = Img(pc, "DeleteProgress");
        // The delete-progress image starts with a fill of 0, so it is empty.
        gravy.CanvasDelObj.fillAmount = 0;
        var crosshair = Img(pc, "Crosshair", "Crosshair").gameObject;
        // The sniper scope starts inactive while the crosshair is shown.
        var scope = Img(pc, "SniperScope", "SniperScope", false).gameObject;
        var icons = Go("PlayerWeaponPanelsCanvas", pc).transform;
        // ChangePricel sits on the first-person object and gets both sights, the arms mesh and
        // AllWeapons.
        var zoom = fp.AddComponent<ChangePricel>();
        zoom.pricel = crosshair;
        zoom.pricelAWP = scope;
        zoom.playerSkin = arms;
        zoom.AllWeapon = all;
        // The first-person hand sits at (0.3, -0.3, 0.5) under the arms, and this view gets its
        // own PlayerShooter.
        ps.c_FPSControl = new FirstPersonCharacter { FirstPersonChar = fp, HandFirst = Go("HandFirst", fp.transform, 0.3f, -0.3f, 0.5f), anim_First = fpAnim, m_PlayerShooter = Shooter(fp, ps, impact), changePricel = zoom, baseMesh = arms };

        // weapons: keys 1-4 pick the first four, PlayerSetup.ChangeWeapon (the weapon panel) any
        var gun = Weapon<WeaponFunction>(all.transform, icons, fpAnim, "GravyGun", State.GravyGun, 1);
        // The GravyGun's beam starts disabled, 0.6 ahead of the gun, and its transform is the
        // gravity gun's gunEnd.
        var gunEnd = Ui<LineRenderer>(gun.transform, "GunEnd");
        gunEnd.enabled = false;
        gunEnd.transform.localPosition = new Vector3(0, 0, 0.6f);
        gravy.gunEnd = gunEnd.transform;
        var rifle = Weapon<WeaponRifle>(all.transform, icons, fpAnim, "Rifle", State.Automate, 5);
        Gun(rifle, 34, 10);
        rifle.dispersion = 2;
        rifle.recoil = 1;
        // The shotgun uses the Pistol state, 12 damage and 6 rounds.
        var shotgun = Weapon<WeaponShotgun>(all.transform, icons, fpAnim, "Shotgun", State.Pistol, 4);
        Gun(shotgun, 12, 6);
        var knife = Weapon<WeaponMelle>(all.transform, icons, fpAnim, "Knife", State.Melle, 8);
        knife.AudiosSourceMelle = knife.gameObject.AddComponent<AudioSource>();
        // The knife has no ammo: 50 damage within a radius of 2.5, and its sound is the clip of
        // skin 0.
        knife.MelleSpecifitaion = new WeaponMelleSpecifitaion { Damage = 50, Radious = 2.5f };
        knife.MelleSound = knife.WeaponSkins[0].FireClip;
        // The sniper reuses the WeaponRifle type with the Sniper state, 90 damage and 5 rounds,
        // and keeps the default dispersion and recoil.
        var sniper = Weapon<WeaponRifle>(all.transform, icons, fpAnim, "Sniper", State.Sniper, 6);
        Gun(sniper, 90, 5);
        var build = Weapon<WeaponFunction>(all.transform, icons, fpAnim, "BuildGun", State.BuildGun, 1);
        // The index order is 0 GravyGun, 1 Rifle, 2 Shotgun, 3 Knife, 4 Sniper, 5 BuildGun, so
        // keys 1 to 4 reach the gravity gun, rifle, shotgun and knife.
        ps.Weapons = new WeaponFunction[] { gun, rifle, shotgun, knife, sniper, build };

        // Panels start inactive and go under PlayerUI unless a parent is given.
        GameObject Panel(string n, Transform parent = null) => Go(n, parent ?? u, false);
        ps.c_EscapeMenu = new EscapeMenu { PlayerCanvas = pc.gameObject, CanvasRestart = Panel("CanvasRestart"), CanvasCarController = Panel("CanvasCarController"), CanvasHelliController = Panel("CanvasHelliController"), ObjectCanvasOther = Panel("ObjectCanvasOther") };
        Btn(ps.c_EscapeMenu.CanvasRestart.transform, "RestartButton", "Restart");
        // The option, room, save, weapon-panel and graphics menus hang under ToolsMenuCanvas.
        var tools = Panel("ToolsMenuCanvas").transform;
        var options = Panel("OptionMenuCanvas", tools).transform;
        var room = Panel("RoomMenuCanvas", tools).transform;
        var save = Panel("SaveMenuCanvas", tools).transform;
        var chat = Panel("ChatCanvas").transform;
        // The name tag floats 1.3 above the player's origin and holds TextPlayerName.
        var nameTag = Go("NameTag", t, 0, 1.3f, 0);
        // The sensitivity slider here repeats Menu's range (0.1 to 10, starting at 1.5). The
        // dashboard colours sit on the car controller canvas.
        others.c_CanvasPlayer = new CanvasPlayer
        {
            MainCanvas = ui, ToolsMenuCanvas = tools.gameObject, PalyerButtonPanels = Go("PalyerButtonPanels", pc), OptionMenuCanvas = options.gameObject,
            WeaponPanelCanvas = Panel("WeaponPanelCanvas", tools), PlayerWeaponPanelsCanvas = icons.gameObject,
            SensivitySlider = Sld(options, "SensivitySlider", 0.1f, 10, 1.5f), currentSensivity = Txt(options, "SensivityText", "1.5"),
            ChatCanvas = chat.gameObject, ChatSliderVal = Ui<Scrollbar>(chat, "ChatScrollbar"), ChatLocal = Go("ChatLocal", chat), ChatButtonClose = new GameObject[0],
            DashboardColos = ps.c_EscapeMenu.CanvasCarController.AddComponent<RCC_DashboardColors>(), GraphicsMenuCanvas = Panel("GraphicsMenuCanvas", tools),
            RoomMenuCanvas = room.gameObject, SpawnTranformKickPlayer = Go("PlayerList", room), KickPlayerObj = Load("PlayerRow"),
            YouKicked = Txt(u, "YouKicked", "You were kicked", false).gameObject, SaveMenuCanvas = save.gameObject, SaveNameText = Txt(save, "SaveNameText"),
            YouDontHaveCar = Txt(u, "YouDontHaveCar", "You don't have this vehicle", false).gameObject, TextPlayerName = Txt(nameTag.transform, "TextPlayerName").gameObject,
        };
        // For "MoneyForPlayerText" it creates an InputField named "MoneyForPlayerField" in the
        // room menu, whose text component is a child Text named "MoneyForPlayerText". That Text is
        // returned.
        Text Field(string n) { var f = Ui<InputField>(room, n.Replace("Text", "Field")); return f.textComponent = Txt(f.transform, n); }
        admin.MoneyForPlayerText = Field("MoneyForPlayerText");
        admin.ObjectForPlayerText = Field("ObjectForPlayerText");
        return p;
    }

    // ---- scenes ----
    static void Splash()
    {
        // The ad object gets one-element bike and helicopter count arrays and an empty tank array.
        var ads = Go("AppodelReklama").AddComponent<AppodelReklama>();
        ads.bikeCount = new[] { 1 };
        ads.HeliCount = new[] { 1 };
        ads.tankCount = new int[0];
        // The splash screen shows only a logo and a loading text.
        var c = Go("SplashCanvas").transform;
        Img(c, "Logo", "Logo");
        Txt(c, "LoadingText", "Loading...");
    }

    static void Menu()
    {
        var c = Go("Canvas").transform;
        // The EventSystem makes EventSystem.current available in the menu, which the pointer
        // command passes to its events.
        Go("EventSystem").AddComponent<EventSystem>();
        var panels = new MenuPanels { MainMenu = Go("MainMenu", c) };
        var main = panels.MainMenu.transform;
        panels.MainButtonPanel = Go("MainButtonPanel", main);
        var mb = panels.MainButtonPanel.transform;
        // Creates PlayButton to ExitButton, each labelled with its word.
        foreach (var b in new[] { "Play", "Multiplayer", "Shop", "Saves", "Settings", "Exit" }) Btn(mb, b + "Button", b);
        var times = Times();
        // The menu's time image starts on the Morning sprite.
        Img(mb, "TimeDayImage", "Morning");
        // The flag image is also handed to Setting as its first flag object.
        var flag = Img(mb, "FlagButton");
        panels.GooglePlayerIcon = Img(main, "GooglePlayerIcon", "GooglePlayer").gameObject;
        panels.SimpelSandboxObj = Txt(main, "SimpelSandboxObj", "Sandbox").gameObject;
        panels.RegionPanel = Go("RegionPanel", c, false);
        var regions = new[] { "Europe", "USA", "Australia", "Asia", "Japan", "South America", "Canada East" };
        // Creates Region1 to Region7 in this order.
        for (int i = 0; i < regions.Length; i++) Btn(panels.RegionPanel.transform, "Region" + (i + 1), regions[i]);
        panels.PlayMenuPanel = Go("PlayMenuPanel", c, false);
        // Map1 to Map9 are labelled Maps[0] to Maps[8], the f_ maps. The b_ and dm_ maps are
        // reached only through the lobby's mode dropdowns.
        for (int i = 0; i < 9; i++) Btn(panels.PlayMenuPanel.transform, "Map" + (i + 1), Maps[i]);
        panels.ConnectPanel = Txt(c, "ConnectPanel", "Connecting...", false).gameObject;
        panels.LobbyMenu = Go("LobbyMenu", c, false);
        panels.LoadingPanel = Txt(c, "LoadingPanel", "Loading...", false).gameObject;

        var settings = Go("SettingsPanel", c, false).transform;
        var set = Go("Setting").AddComponent<Setting>();
        set.AudioSlider = Sld(settings, "AudioSlider", 0, 100, 100);
        set.AudioVolumeText = Txt(settings, "AudioVolumeText", "100");
        set.StandartColor = Color.gray;
        set.CurrentOptionText = Txt(settings, "SoundTab", "Sound");
        Txt(settings, "ControlTab", "Control").color = set.StandartColor; // tabs not chosen are grey
        Txt(settings, "GraphicsTab", "Graphics").color = set.StandartColor;
        set.SensivitySlider = Sld(settings, "SensivitySlider", 0.1f, 10, 1.5f);
        set.currentSensivity = Txt(settings, "SensivityText", "1.5");
        set.AudioSlider.onValueChanged.AddListener(set.ChangeSound); // the sliders' handlers, as the scene wires them
        // The sensitivity handler ignores the slider's value passed with the event.
        set.SensivitySlider.onValueChanged.AddListener(v => set.ChangeSensivity());
        set.FlagsObjects = new[] { flag, Img(settings, "FlagImage") };
        // LocalManager holds two flag sprites, English first.
        Go("LocalManager").AddComponent<LocalManager>().Flags = new[] { Spr("FlagEnglish"), Spr("FlagRussian") };

        var shop = Go("ShopPanel", c, false).transform;
        // Showroom is a scene root outside the canvas, holding one model per car and per skin.
        // Only the first of each starts active.
        var showroom = Go("Showroom").transform;
        var shops = Go("Shops").AddComponent<Shops>();
        int[] carPrices = { 0, 15000, 30000 };
        string[] carNames = { "Sedan", "Pickup", "Sport" };
        // Cars pair by index: Car1 "Sedan" for 0, Car2 "Pickup" for 15000, Car4 "Sport" for 30000.
        shops.m_ShopCars = ShopCars.Select((n, i) => new Cars { NamePrefab = n, Car = Go("Shop" + n, showroom, i == 0), Price = carPrices[i], NameCar = carNames[i] }).ToArray();
        // Skin prices are i * 5000: Player 0, Player1 5000, Player2 10000.
        shops.m_PlayerShop = Skins.Select((n, i) => new PlayersShop { NamePrefab = n, Player = Go("Shop" + n, showroom, i == 0), Price = i * 5000 }).ToArray();
        shops.m_MyCoins = Txt(shop, "CoinsText", "0");
        shops.m_NameCar = Txt(shop, "NameCarText", carNames[0]);
        shops.m_priceCar = Txt(shop, "PriceCarText");
        shops.m_pricePlayer = Txt(shop, "PricePlayerText");
        shops.YouHaveCar = Txt(shop, "YouHaveCar", "You already have it", false).gameObject;
        shops.YouDontHaveThisPlayer = Txt(shop, "YouDontHaveThisPlayer", "You don't have this player", false).gameObject;
        shops.i_InputKeyCode = Ui<InputField>(shop, "InputKeyCode");
        shops.AcceptPlayerIM = Img(shop, "AcceptPlayerImage", "Accepted");
        shops.ButonBuy = Btn(shop, "BuyButton", "Buy");
        shops.ButonAccept = Btn(shop, "AcceptButton", "Accept");
        shops.WeaponSprite = Img(shop, "WeaponSprite");

        var lobby = panels.LobbyMenu.transform;
        var net = Go("PhotonMultiplayer").AddComponent<PhotonMultiplayer>();
        net.versionPhoton = "1.0";
        net.PlayerNameInputField = Ui<InputField>(mb, "PlayerNameInputField");
        net.ServerNameInputField = Ui<InputField>(lobby, "ServerNameInputField");
        net.PasswrodFieldCreate = Ui<InputField>(lobby, "PasswordCreateField");
        // The mode order is Free, Bunny Hop, DeathMach, Private.
        net.GameModDropDown = Drop(lobby, "GameModeDropdown", new[] { "Free", "Bunny Hop", "DeathMach", "Private" });
        // The Free map dropdown lists Maps[0] to Maps[8], so option i there is Maps[i]. The other
        // two list only Maps[9] and Maps[10] and start hidden.
        net.FreeDropDown = Drop(lobby, "FreeMapDropdown", Maps.Take(9));
        net.BunyHopDropDown = Drop(lobby, "BunnyHopMapDropdown", new[] { Maps[9] }, false);
        net.DeathMachDropDown = Drop(lobby, "DeathMachMapDropdown", new[] { Maps[10] }, false);
        net.TimeDropdown = Drop(lobby, "TimeDropdown", new[] { "Morning", "Day", "Evening", "Night" });
        // The player slider runs from 2 to 10.4 and starts at 4.
        net.PlayerCountSlider = Sld(lobby, "PlayerCountSlider", 2, 10.4f, 4);
        net.PlayerCountTextSlider = Txt(lobby, "PlayerCountText", "4");
        // The props slider is not stored on PhotonMultiplayer. It reaches it only through its
        // listener, and starts at 250 to match PropsCountText.
        var propsSlider = Sld(lobby, "PropsCountSlider", 0, 250, 250);
        // the lobby controls call their handlers as the scene's onValueChanged lists do
        net.GameModDropDown.onValueChanged.AddListener(v => net.ChangeGameMode());
        // All three map dropdowns share one handler.
        foreach (var d in new[] { net.FreeDropDown, net.BunyHopDropDown, net.DeathMachDropDown }) d.onValueChanged.AddListener(v => net.ChangeGameMap());
        net.TimeDropdown.onValueChanged.AddListener(v => net.ChangeTimeDay());
        net.PlayerCountSlider.onValueChanged.AddListener(net.ChangeMaxPlayerInRoomSlider);
        propsSlider.onValueChanged.AddListener(net.ChangeMaxPropsInRoomSlider);
        net.PropsCountTextSlider = Txt(lobby, "PropsCountText", "250");
        net.PlayersInLobby = Txt(lobby, "PlayersInLobby", "0");
        // PhotonMultiplayer fills ServerList with copies of the ServerRow prefab and starts with
        // an empty m_ServerList.
        net.ServerInfo = Load("ServerRow");
        net.ServerList = Go("ServerList", lobby);
        net.m_ServerList = new List<GameObject>();
        net.PasswordMenu = Go("PasswordMenu", lobby, false);
        net.PasswrodFieldJoin = Ui<InputField>(net.PasswordMenu.transform, "PasswordJoinField");
        net.TouchPad = Ui<TouchPad>(c, "MenuTouchPad");
        net.m_SavesAllFunct = Go("SavesAllFunctions").AddComponent<SavesAllFunctions>();

        var saves = Go("SavesPanel", c, false).transform;
        var list = Go("SavesList").AddComponent<SavesList>();
        list.parentButton = Go("SavesContent", saves).transform;
        list.button = Btn(saves, "LoadSaveButton", "Load").GetComponent<Button>();
        // SavesList adds SaveRow copies under SavesContent.
        list.SaveInfo = Load("SaveRow");

        var menu = Go("Menu").AddComponent<MainMenu>();
        menu.MenuPanels = panels;
        menu.SettingScript = set;
        menu.m_Shops = shops;
        menu.Multiplayer = net;
        // The time sprites follow the TimeDropdown's option order: Morning, Day, Evening, Night.
        menu.TimeSprites = new[] { times.Morning, times.Day, times.Evening, times.Night };
        // This FreeCar is a new scene object, not a copy of the FreeCar prefab.
        menu.FreeCar = Go("FreeCar").AddComponent<FreeCar>();
        Go("CheaterDetect").AddComponent<CheaterDetect>();
        Go("GooglePlayLogin").AddComponent<GooglePlayLogin>();
        Go("VK").AddComponent<VK>();
    }

    // Every map: ground, a Border below it, the map's managers, spawn points, and a prop, car, door, chair and bike ahead of the spawn.
    static void Map(string map)
    {
        Go(map); // named after the map: `show MAP` tells which map is loaded
        // The ground box is 1 thick and centred at -0.5, so its top is at y 0, across 1000 by
        // 1000.
        Go("Ground", null, 0, -0.5f, 0).AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
        // The wall spans 0 to 4 in height, 40 wide, at z -12 behind the spawn points.
        Go("Wall", null, 0, 2, -12).AddComponent<BoxCollider>().size = new Vector3(40, 4, 1);
        var border = Go("Border", null, 0, -60, 0);
        var box = border.AddComponent<BoxCollider>();
        // The trigger is centred at -60 and 100 tall, so it spans y -110 to -10: everything more
        // than 10 below the ground, over 3000 by 3000.
        box.size = new Vector3(3000, 100, 3000);
        box.isTrigger = true;
        // Only b_ maps ("b_OrangeMap") get BorderBunnyHop. Every other map gets Border.
        if (map.StartsWith("b_")) border.AddComponent<BorderBunnyHop>(); else border.AddComponent<Border>();

        var time = Go("ManagerTime").AddComponent<ManagerTime>();
        // Each period and light object starts inactive under ManagerTime.
        GameObject Period(string n) => Go(n, time.transform, false);
        time.MorningPrefab = Period("Morning");
        time.DayPrefab = Period("Day");
        time.EveningPrefab = Period("Evening");
        time.NightPrefab = Period("Night");
        time.DayLight = Period("DayLight");
        time.NightLight = Period("NightLight");
        var manager = Go("Manager").AddComponent<Manager>();
        manager.m_ManagerTime = time;
        // Spawn points sit at height 1.1, at (x, z) = (0, 0), (4, 0), (-4, 0), (0, -4). Manager
        // sits at the origin, so these are world positions too.
        manager.SpawnPoints = new[] { (0f, 0f), (4f, 0f), (-4f, 0f), (0f, -4f) }.Select((s, i) => Go("SpawnPoint" + i, manager.transform, s.Item1, 1.1f, s.Item2).transform).ToArray();
        Go("SaveAndLoad").AddComponent<SaveAndLoad>().objsSave = new List<Transform>();
        var input = Go("InputController");
        var model = input.AddComponent<HelicopterInputModel>();
        // The helicopter input model shares the InputController object and becomes its InputModel.
        input.AddComponent<InputController>().InputModel = model;

        // The props, car, door, chair and bike stand in one row at z 10, at x 0, 8, 4, -4 and -8.
        Place("Props1", 0, 0.5f, 10);
        Place("Car1", 8, 0.75f, 10);
        // The door is a kinematic 1 by 2 by 0.1 panel whose base rests on the ground at height 1.
        var door = Body("Door", "Item", ItemLayer, new Vector3(1, 2, 0.1f), 20, true);
        door.transform.position = new Vector3(4, 1, 10);
        door.AddComponent<Animator>();
        var doorItem = door.GetComponent<ItemFunctions>();
        doorItem.s_OpenDoor = door.AddComponent<OpenDoor>();
        // The door is flagged both as a door and as kinematic on its ItemFunctions.
        doorItem.m_ItDoor = doorItem.m_ObjectIsKinematic = true;
        var chair = Body("Chair", "Item", ItemLayer, Vector3.one, 10, true);
        chair.transform.position = new Vector3(-4, 0.5f, 10);
        var seat = chair.AddComponent<SitDownItem>();
        // The chair holds one sitter, with one seat point 0.5 above its centre, facing forward,
        // using animation 2.
        seat.m_maxPlayersSitDown = 1;
        seat.m_playerSitDownNow = new List<string>();
        seat.sitDownPointPosition = new[] { new Vector3(0, 0.5f, 0) };
        seat.sitDownPoinRotation = new[] { Quaternion.identity };
        seat.AnimmationNumber = 2;
        chair.GetComponent<ItemFunctions>().s_SitDownItem = seat;

        var bike = Body("Bike1", "Bike", VehicleLayer, new Vector3(0.6f, 1.2f, 2), 150);
        bike.transform.position = new Vector3(-8, 0.6f, 10);
        var drive = bike.AddComponent<BikeControl>();
        // BikeControl is added disabled. The wheels sit 0.8 ahead of and behind the centre.
        drive.enabled = false;
        drive.wheels = new[] { Go("FrontWheel", bike.transform, 0, -0.3f, 0.8f).transform, Go("BackWheel", bike.transform, 0, -0.3f, -0.8f).transform };
        var pose = Ui<BikeAnimation>(bike.transform, "RiderPose");
        pose.myBike = drive;
        pose.IKPoints = new Transform[0];
        pose.eventPoint = pose.transform;
        pose.crashSound = Clip("BikeCrash");
        var bf = bike.AddComponent<BikeFunction>();
        // The bike has one seat and 150 hit points. Its rider skins come from the BikeRiders
        // prefab, and its PlayerSkins start empty.
        Seats(bf, 1, 150);
        bf.PrefabPlayerSkins = Load("BikeRiders");
        bf.SpawnSkin = Go("SpawnSkin", bike.transform, 0, 0.5f, 0);
        bf.BikeAnimation = pose;
        bf.allSources = Go("Sounds", bike.transform);
        bf.PlayerSkins = new GameObject[0];

        // Maps without the dm_ prefix end here. Only "dm_Battlepost" gets the shield.
        if (!map.StartsWith("dm_")) return;
        // the DeathMatch map's shield: its owner toggles the mesh (named as the weapons' rays expect) with a warning sound
        var shield = Go("ShieldField", null, 0, 0, -8);
        shield.AddComponent<PhotonView>();
        var field = shield.AddComponent<SheldField>();
        field.audioSource = new[] { shield.AddComponent<AudioSource>() };
        field.audioSource[0].clip = Clip("ShieldWarning");
        field.MeshGameObject = Go("ShieldFieldDM", shield.transform);
        // The mesh child is a 12 by 4 by 0.2 collider panel.
        field.MeshGameObject.AddComponent<BoxCollider>().size = new Vector3(12, 4, 0.2f);
    }
}
