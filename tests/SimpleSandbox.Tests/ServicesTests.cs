/*
 * Tests the game's smaller components and its outside services. Some tests run inside a loaded
 * scene started with Start; others begin from an empty world after Reset and build objects in
 * code. Build makes objects the way a scene load does and then runs one frame, so their start-up
 * code has run before the asserts. Pointer sends UI events straight to a component's object,
 * skipping raycasts, and Axis reads the virtual axes that the on-screen joystick and touchpad
 * write. Time moves on only through Run, Frame and Play waits, so every value checked is tied to a
 * known amount of time.
 */
using System.IO;
using System.Linq;
using BelvaLia.InputModel;
using CodeStage.AntiCheat.Detectors;
using CustomJoystick;
using Examples.Scenes.TouchpadCamera;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using UnityStandardAssets.Copy._2D;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Sandbox;
using static UnityEngine.Host;
using static Xunit.Assert;
using static UnityEngine.EventSystems.ExecuteEvents;

public class ServicesTests
{
    /// <summary>
    /// Each call makes a new object holding just this component.
    /// </summary>
    static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();
    // objects made as a scene holds them, then their first frame
    static void Build(System.Action build) { Host.Build(build); Frame(); }
    /// <summary>
    /// Returns the component that the Build callback assigned.
    /// </summary>
    static T Make<T>(string name) where T : Component { T c = null; Build(() => c = Add<T>(name)); return c; }
    /// <summary>
    /// Position and delta go into the event data, so a drag can carry a movement without a real
    /// pointer.
    /// </summary>
    static void Pointer<T>(Component c, EventFunction<T> f, float x, float y, float dx = 0, float dy = 0) where T : IEventSystemHandler
        => Execute(c.gameObject, new PointerEventData(null) { position = new Vector2(x, y), delta = new Vector2(dx, dy) }, f);
    static Transform At(string name) => Find(name).transform;
    static float Axis(string name) => CrossPlatformInputManager.GetAxis(name);
    static bool Near(Vector3 a, Vector3 b, float d = 0.01f) => Vector3.Distance(a, b) < d;

    [Fact]
    public void AntiCheatDetectionWipesProgressAndQuitsAndItsFlagQuitsAtStart()
    {
        // The detection writes this file; it is deleted before and after, so finding it proves
        // this run wrote it.
        const string file = "Assets/SavePc/CH.xml";
        File.Delete(file);
        try
        {
            // Large values are set in the progress keys that the detection is expected to wipe.
            Start(1, () => { foreach (var k in new[] { "Car", "Car3", "Player", "Player2", "Bike4", "Coins" }) PlayerPrefs.SetInt(k, 9000); });
            False(QuitRequested);
            ObscuredCheatingDetector.ReportDetection();
            // A detection asks the game to quit and writes the file.
            True(QuitRequested && File.Exists(file));
            // Bike slots are zeroed only under a bare "Bike" key
            Equal(new[] { 0, 0, 0, 9000, 1 }, new[] { "Coins", "Car3", "Player2", "Bike4", "Cheats" }.Select(k => PlayerPrefs.GetInt(k)));
            // While the file exists, the next start quits right away.
            Start(1);
            True(QuitRequested);
            File.Delete(file);
            // Without the file, the Cheats pref alone is enough to quit at start.
            Start(1, () => PlayerPrefs.SetInt("Cheats", 1));
            True(QuitRequested);
        }
        finally { File.Delete(file); }
    }

    [Fact]
    public void GooglePlayLoginConnectsOrDisconnects()
    {
        Start(1);
        // Starting the menu connects and shows the connected text on the status bar.
        Equal((GPConnectionState.STATE_CONNECTED, "Player Connected"), (GooglePlayConnection.State, SA_StatusBar.text));
        Application.LoadLevel(1); // the menu again
        // Loading the menu again disconnects; the carriage returns are stripped so the expected
        // lines match on any platform.
        Contains("StatusBar: Disconnecting from Play Service...\nStatusBar: Player Disconnected\n", Play("wait 0.1").Replace("\r", ""));
        Equal(GPConnectionState.STATE_DISCONNECTED, GooglePlayConnection.State);
    }

    [Fact]
    public void VkShareAndCommunityLinkOpenTheirAddresses()
    {
        Start(1);
        // Both click commands print the address they would open instead of opening a browser.
        var output = Play("click VK Vkshare", "click VK OpenURL");
        Contains("OpenURL: http://m.vk.com/share.php?url=https://play.google.com/store/apps/details?id=APP_ID_PLACEHOLDER&title=Sandbox Experimental&description=", output);
        Contains("OpenURL: https://community.example/game-page", output);
    }

    [Fact]
    public void JoystickAndTouchPadDriveTheVirtualAxes()
    {
        Start(2);
        var setup = Find("Player(Clone)").GetComponent<PlayerSetup>();
        var joy = setup.m_Joystcik;
        Vector3 at = joy.transform.position, from = setup.transform.position;
        // A pointer press on the joystick's centre, then a drag 200 pixels up, pushes Vertical to
        // its maximum.
        Pointer(joy, pointerDownHandler, at.x, at.y);
        Pointer(joy, dragHandler, at.x, at.y + 200);
        Run(0.5f);
        // In half a second the player moves more than a unit forward.
        True(Axis("Vertical") > 0.99f && setup.transform.position.z > from.z + 1);
        // Releasing the pointer sets the axis back to 0 after one frame.
        Pointer(joy, pointerUpHandler, at.x, at.y);
        Frame();
        Equal(0f, Axis("Vertical"));
        // A touchpad drag with delta (20, -10) gives Mouse X 2 and Mouse Y -1, so the axes are the
        // delta divided by 10.
        Pointer(setup.m_TouchPad, dragHandler, 0, 0, 20, -10);
        Frame();
        True(Mathf.Abs(Axis("Mouse X") - 2) < 1e-4f && Mathf.Abs(Axis("Mouse Y") + 1) < 1e-4f);
        Run(0.1f); // a held pointer that stops moving
        Equal(0f, Axis("Mouse X"));
    }

    [Fact]
    public void VisualComponentsMoveTurnFollowAndRender()
    {
        // An empty world with fresh prefs, so only the objects built below exist.
        Reset(TempPrefs());
        var std = Shader.Find("Standard");
        Texture[] tex = { new Texture2D(1, 1), new Texture2D(1, 1) };
        Slider speed = null; MeshRenderer tiles = null, pc = null; SkinnedMeshRenderer skin = null;
        Build(() =>
        {
            var main = Add<Camera>("Main");
            // The main camera is turned 90 degrees and set to 40; the sky camera is expected to
            // copy both.
            main.tag = "MainCamera"; main.fieldOfView = 40; main.transform.rotation = Quaternion.Euler(0, 90, 0);
            Add<Camera>("Sky").gameObject.AddComponent<SkyboxCamera>();
            Add<RotateObjectXYZ>("Xyz").axis = RotateObjectXYZ.Axis.y;
            Add<CameraShake>("Shake");
            Add<CameraScroll>("Scroll").speedSlider = speed = Add<Slider>("Speed"); speed.maxValue = 10;
            var target = new GameObject("Target").transform; target.position = new Vector3(10, 0, 0);
            // With smoothing off, the looker turns toward the target at (10, 0, 0) at once.
            var look = Add<LookAtTargetController>("Look"); look.smooth = false; look.Target = target;
            // The rear looker stands at (10, 0, -5) and ends up facing away from the target, along
            // -z.
            var rear = Add<RearLookAt>("Rear"); rear.target = target; rear.transform.position = new Vector3(10, 0, -5);
            // Two bodies stand 3 units on each side of the blast point, and the wall at x = -1.5
            // sits between the blast and the left one, so only the right body is pushed.
            foreach (var x in new[] { 3, -3 }) Add<BoxCollider>("Body" + x).gameObject.AddComponent<Rigidbody>().position = new Vector3(x, 20, 0);
            Add<BoxCollider>("Wall").transform.position = new Vector3(-1.5f, 20, 0);
            Add<AddBlockableExplosionForceOnStart>("Blast").transform.position = new Vector3(0, 20, 0);
            tiles = Add<MeshRenderer>("Tiles"); tiles.sharedMaterial = new Material(std); tiles.gameObject.AddComponent<TilesUpdate>().speed = 2;
            pc = Add<MeshRenderer>("Computer"); pc.sharedMaterials = new[] { new Material(std), new Material(std) };
            pc.gameObject.AddComponent<AudioSource>().clip = AudioClip.Create("Beep", 100, 1, 44100, false);
            pc.gameObject.AddComponent<ComputerChangeTexture>().Textures = tex;
            skin = Add<SkinnedMeshRenderer>("Skin"); skin.sharedMaterial = new Material(std) { mainTexture = tex[0] };
            skin.gameObject.AddComponent<MaterialChange>();
            Add<GizmoObject>("Gizmo").GSize = 2;
            Add<RotateObject>("Spin");
        });
        var shake = At("Shake");
        // A strong, short shake; it moves the camera more than 0.5 at first and has died down
        // after 4 seconds.
        shake.GetComponent<CameraShake>().Shake(1, 0.3f);
        // A scroll speed of 6 moves the object -6 per second, checked after 4 + 2/60 seconds.
        speed.value = 6;
        Run(2 / 60f);
        True(Near(At("Sky").forward, Vector3.right) && At("Sky").GetComponent<Camera>().fieldOfView == 40);
        // Two frames of 1/60 second turn the object to 30 degrees about y.
        Equal(30f, At("Xyz").localEulerAngles.y, 2);
        True(Near(At("Look").forward, Vector3.right) && Near(At("Rear").forward, Vector3.back));
        True(At("Body3").GetComponent<Rigidbody>().velocity.x > 0 && At("Body-3").GetComponent<Rigidbody>().velocity.x == 0);
        True(shake.localPosition.magnitude > 0.5f);
        Run(4);
        True(shake.localPosition.magnitude < 0.01f);
        Equal(-6f * (4 + 2 / 60f), At("Scroll").position.x, 1);
        // A tile speed of 2 brings the texture offset's y to 8 at the 4-second check.
        Equal(8f, tiles.sharedMaterial.mainTextureOffset.y, 0);
        // The second material starts on the first texture, switches to the second after the next 4
        // seconds, and each switch plays the beep once.
        Same(tex[0], pc.sharedMaterials[1].mainTexture);
        Run(4);
        Same(tex[1], pc.sharedMaterials[1].mainTexture);
        Equal(2, AudioSource.Played.Count(p => p.Source == pc.GetComponent<AudioSource>()));
        // The skin's material changes to an unlit shader and keeps its texture.
        Equal(("Unlit/Texture", tex[0]), (skin.sharedMaterial.shader.name, skin.sharedMaterial.mainTexture));
        // A position past the scroll's end wraps back to 0 on the next frame.
        At("Scroll").position = new Vector3(111, 0, 0);
        Frame();
        Equal(0f, At("Scroll").position.x); // wrapped
        At("Spin").localRotation = Quaternion.identity;
        Run(1);
        Equal(10f, At("Spin").localEulerAngles.z, 0); // 10 degrees a second
        At("Gizmo").gameObject.SendMessage("OnDrawGizmos");
        // The gizmo draws a ray, then a cube whose size on each axis is GSize.
        Equal("Ray Cube (2.0, 2.0, 2.0)", string.Join(" ", Gizmos.Drawn.Select(d => d.Shape)) + " " + Gizmos.Drawn[1].B);
    }

    [Fact]
    public void HelpersInAMapAndTheMenu()
    {
        Start(2);
        // The MenuUI prefab is registered, so each menu loader has something to instantiate.
        RegisterPrefab("MenuUI", () => new GameObject("MenuUI"));
        var tex = new Texture2D(2, 1);
        tex.SetPixel(1, 0, Color.white);
        AlphaButtonClickMask mask = null; Dropdown drive = null;
        // The driving mode is set before Build, so the drop-down reads it when it starts, and it
        // is cleared afterwards; the drop-down then shows index 3.
        RCC_Settings.Instance.behaviorType = RCC_Settings.BehaviorType.Drift;
        Build(() =>
        {
            // A 2 x 2 alphamap in which the second column favours the second layer; the sample
            // point falls there, so index 1 is the main texture.
            var t = Add<Terrain>("Terrain"); t.transform.position = new Vector3(-500, 0, -500);
            t.terrainData = new TerrainData { alphamapResolution = 2 };
            t.terrainData.SetAlphamaps(0, 0, new float[,,] { { { 1, 0 }, { 0.2f, 0.8f } }, { { 1, 0 }, { 0.3f, 0.7f } } });
            Add<EventSystemChecker>("Checker");
            // A 2 x 1 sprite whose right pixel is white. With pivot (1, 1) and size 100 x 50,
            // local x runs from -100 to 0, so -75 hits the left pixel (rejected) and -25 the right
            // one (accepted).
            var image = Add<Image>("Mask"); image.sprite = Sprite.Create(tex, new Rect(0, 0, 2, 1), Vector2.zero);
            image.rectTransform.sizeDelta = new Vector2(100, 50); image.rectTransform.pivot = new Vector2(1, 1);
            mask = image.gameObject.AddComponent<AlphaButtonClickMask>();
            // Two loaders, and each makes one MenuUI copy.
            for (int i = 0; i < 2; i++) Add<MenuSceneLoader>("Loader").menuUI = Resources.Load<GameObject>("MenuUI");
            drive = Add<Dropdown>("Behavior"); drive.AddOptions("012345".Select(c => "" + c).ToList());
            drive.gameObject.AddComponent<RCC_Useless>().useless = RCC_Useless.Useless.Behavior;
        });
        RCC_Settings.Instance.behaviorType = default;
        Equal(1, TerrainSurface.GetMainTexture(new Vector3(400, 0, 0)));
        True(Object.FindObjectOfType<StandaloneInputModule>().forceModuleActive && EventSystem.current != null);
        True(!mask.IsRaycastLocationValid(new Vector2(-75, -25), null) && mask.IsRaycastLocationValid(new Vector2(-25, -25), null));
        Equal((2, 3), (Object.FindObjectsOfType<Transform>().Count(t => t.name == "MenuUI(Clone)"), drive.value));

        var reset = Make<LevelReset>("Reset");
        // Clicking the reset reloads the first map, which destroys the built objects, the reset
        // included.
        Pointer(reset, pointerClickHandler, 0, 0);
        Frame();
        True(reset == null && Find("Terrain") == null && Application.loadedLevelName == Game.Maps[0]);
        var restarter = Make<Restarter>("Restarter");
        foreach (var tag in new[] { "Item", "Player" }) // only the Player restarts
        {
            var other = Make<Collider2D>(tag); other.tag = tag;
            restarter.gameObject.SendMessage("OnTriggerEnter2D", other); Frame();
            Equal(tag == "Player", restarter == null);
        }
        // Escape pauses the game by setting the time scale to 0, and loading a scene from the
        // loader sets it back to 1.
        Build(() => Add<SceneAndURLLoader>("Loader").gameObject.AddComponent<PauseMenu>());
        PressKey(KeyCode.Escape);
        Run(0.05f);
        Equal(0f, Time.timeScale);
        var output = Play("click Loader LoadURL https://example.org/help", "click Loader SceneLoad Menu");
        Contains("OpenURL: https://example.org/help", output);
        Equal((1f, "Menu"), (Time.timeScale, Application.loadedLevelName));

        var shops = Find("Shops").GetComponent<Shops>();
        var item = Make<ShopParamItems>("RifleShop");
        var gold = Make<ShopParamItems>("RifleGold");
        gold.CarShop = new CarShop { NameCar = "Gold" }; gold.Price = 900; gold.WeaponSprite = new Sprite { name = "Gold" }; gold.gameObject.SetActive(false);
        item.WeaponSkins = new[] { new WeaponShopSkin { Weaponskin = gold } };
        // Showing skin 0 copies the gold skin's price, car name and sprite into the shop panel and
        // activates the skin.
        item.ChangeWeaponShop(shops, 0, shops.m_priceCar, shops.m_NameCar);
        Equal(("900", "Gold", "Gold", true), (shops.m_priceCar.text, shops.m_NameCar.text, shops.WeaponSprite.sprite.name, gold.gameObject.activeSelf));
    }

    [Fact]
    public void StickExamplesMoveTurnAndSwitchCameras()
    {
        // An empty world for the example controllers.
        Reset(TempPrefs());
        FourWayController four = null; ThidPersonExampleController third = null; Transform origin = null; PlatformerCharacter2D plat = null; CameraSwitch sw = null; GameObject[] cams = null;
        Build(() =>
        {
            var cam = Add<Camera>("Cam"); cam.tag = "MainCamera"; cam.transform.rotation = Quaternion.Euler(0, 90, 0); // turned right
            four = Add<FourWayController>("Four");
            third = Add<ThidPersonExampleController>("Third");
            origin = Add<RotateCamera>("Orbit").OriginTransform = new GameObject("Origin").transform;
            plat = Add<PlatformerCharacter2D>("Plat"); plat.gameObject.AddComponent<Platformer2DUserControl>();
            sw = Add<CameraSwitch>("Switch"); sw.text = Add<Text>("CameraName");
            sw.objects = cams = new[] { "Back", "Top", "Side" }.Select(n => new GameObject(n)).ToArray();
        });
        Equal("Back", sw.text.text);
        // Horizontal is held at 1 for the whole second.
        SetAxis("Horizontal", 1);
        Run(1);
        True(Near(four.transform.position, Vector3.back, 0.05f)); // the camera's right, not left
        Vector3 p = third.transform.position; // MovementSpeed 10 a second, plus gravity
        // The third-person controller also moves along the camera's right, -z, about 10 units,
        // falling at the same time, and turns to face that way.
        True(Mathf.Abs(p.z + 10) < 0.5f && p.y < -9 && Near(third.transform.forward, Vector3.back));
        // In that second the orbit turns 15 degrees and the 2D character runs 10 units along x.
        Equal((15f, 10f), (Mathf.Round(origin.eulerAngles.y), Mathf.Round(plat.transform.position.x)));
        // NextCamera steps through the list and wraps, and the text names the active camera; after
        // three steps only the first camera is active again.
        Equal(new[] { "Top", "Side", "Back" }, cams.Select(c => { sw.NextCamera(); return sw.text.text; }));
        Equal(new[] { true, false, false }, cams.Select(c => c.activeSelf));
    }

    [Fact]
    public void DemoViewInfoShowsTheHintOfTheInputMode()
    {
        Start(2);
        var input = Find("InputController").GetComponent<InputController>();
        DemoController demo = null;
        Build(() =>
        {
            demo = Add<DemoController>("Demo");
            demo.keyboardInfo = new GameObject("KeyboardInfo"); demo.mobileInfo = new GameObject("MobileInfo");
            demo.ButtonText = Add<Text>("InfoButton"); demo.InputController = input;
        });
        (bool, bool, string) State() => (demo.keyboardInfo.activeSelf, demo.mobileInfo.activeSelf, demo.ButtonText.text);
        // The first call opens the keyboard hint and sets the button to CLOSE.
        demo.ViewInfo();
        Equal((true, false, "CLOSE"), State());
        // The click switches the input model to mobile.
        Play("click InputController ChangeCotroller");
        Equal(InputModelType.Mobile, input.InputModel.GetModelType());
        // After the switch, two calls leave the mobile hint shown with the button on CLOSE, and
        // the keyboard hint also stays active.
        demo.ViewInfo();
        demo.ViewInfo();
        Equal((true, true, "CLOSE"), State());
    }
}
