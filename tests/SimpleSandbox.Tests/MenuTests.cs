/*
 * Checks the splash and menu scenes: ad start-up, first-run defaults, settings kept across
 * restarts, language and time-of-day cycling, the car and player shop, rewarded coins and
 * quitting. Menu seeds PlayerPrefs from key/value strings before scene 1 starts. Restart loads a
 * scene again on the same prefs file, so a fresh run reads what the last one saved. Assertions
 * read texts, sprites and active flags of named objects, PlayerPrefs, the raw prefs file and the
 * ad client's record of what it showed.
 */
using System;
using System.IO;
using System.Linq;
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Menu and shop, from the splash or the menu scene.
public class MenuTests
{
    /// <summary>
    /// Passed to Menu to save a region, which skips the first-run region panel.
    /// </summary>
    static readonly string[] Region = { "Region2", "1" };

    // prefs as key/value pairs (float if it holds a dot); no Region2 = first run
    static void Menu(params string[] kv) => Sandbox.Start(1, () =>
    {
        // Steps over key/value pairs two at a time, so an odd count throws on the last key. The
        // invariant culture makes "0.4" parse the same under any locale.
        for (int i = 0; i < kv.Length; i += 2)
            if (kv[i + 1].Contains('.')) PlayerPrefs.SetFloat(kv[i], float.Parse(kv[i + 1], System.Globalization.CultureInfo.InvariantCulture));
            else PlayerPrefs.SetInt(kv[i], int.Parse(kv[i + 1]));
    });

    // a new run of play/ on the same prefs file
    static void Restart(int scene = 1)
    {
        // Reset keeps the same prefs file, so the scene loaded next reads everything the earlier
        // run saved; Game.Register runs again before the load.
        Host.Reset(PrefsFile);
        Game.Register();
        SceneManager.LoadScene(scene);
        // A tenth of a second of play lets the scene's start-up code run before the caller
        // asserts.
        Host.Run(0.1f);
    }

    static string P(params string[] lines) => Sandbox.Play(lines);
    /// <summary>
    /// The process id in the name gives each test process its own prefs file.
    /// </summary>
    static string PrefsFile => Path.Combine(Path.GetTempPath(), "simple-sandbox-tests-" + Environment.ProcessId + ".prefs");
    static string Text(string name) => Sandbox.Find(name).GetComponent<Text>().text;
    static string Sprite(string name) => Sandbox.Find(name).GetComponent<Image>().sprite.name;
    /// <summary>
    /// Uses activeSelf, so only the object's own flag counts, whatever its parents are.
    /// </summary>
    static bool Active(string name) => Sandbox.Find(name).activeSelf;
    static bool Accepted => Sandbox.Find("AcceptPlayerImage").GetComponent<Image>().enabled;
    /// <summary>
    /// Returns -1 for a missing key, so "never saved" differs from a saved 0.
    /// </summary>
    static int Pref(string key) => PlayerPrefs.GetInt(key, -1);
    static AndroidAppodealClient Ads => (AndroidAppodealClient)Appodeal.Client;

    [Fact]
    public void SplashInitializesAdsOwnsDefaultsAndOpensTheMenuAfter4_5s()
    {
        Sandbox.Start(0);
        // The splash starts three ad types and writes owned defaults of 1 for the starter vehicles
        // and player.
        Assert.Equal(Appodeal.INTERSTITIAL | Appodeal.SKIPPABLE_VIDEO | Appodeal.REWARDED_VIDEO, Ads.InitializedTypes);
        foreach (var key in new[] { "Car1", "Car2", "Car13", "Bike1", "Helicopter1", "Player" }) Assert.Equal(1, Pref(key));
        // The menu appears between 4.3 s and 4.5 s after the splash starts.
        P("wait 4.3");
        Assert.Null(Sandbox.Find("Menu"));
        P("wait 0.2");
        Assert.NotNull(Sandbox.Find("Menu"));
    }

    [Fact]
    public void MenuStartAppliesTheSavedState()
    {
        // Volume 0.4 shows as 40 and Language 1 as the Russian flag. CurrentPlayer 2 shows only
        // ShopPlayer2, priced 10000, and the saved region hides the region panel.
        Menu("MainVolume", "0.4", "CurrentPlayer", "2", "Coins", "1234", "Language", "1", "Region2", "1");
        Assert.True(AudioListener.volume == 0.4f && Text("AudioVolumeText") == "40");
        Assert.True(Sprite("FlagButton") == "FlagRussian" && SavesAllFunctions.Instance.m_TimeDay == 1);
        Assert.True(Active("ShopPlayer2") && !Active("ShopPlayer") && !Active("ShopPlayer1"));
        Assert.True(Text("CoinsText") == "1234" && Text("PricePlayerText") == "10000" && Text("PriceCarText") == "0");
        Assert.True(!Active("RegionPanel") && Active("MainButtonPanel"));
    }

    [Fact]
    public void SettingsRegionVolumeSensitivityQualityTabsAndPanels()
    {
        // No prefs at all counts as a first run, so the region panel covers the main buttons.
        Menu();
        Assert.True(Active("RegionPanel") && !Active("MainButtonPanel") && !Active("GooglePlayerIcon"));
        P("click PhotonMultiplayer ChangeRegion 3", "click RegionPanel SetActive false", "click Menu ExitSettingMenu");
        Assert.True(Pref("Region2") == 3 && Active("MainButtonPanel") && Active("GooglePlayerIcon"));
        P("click Menu OpenSettingMenu MainButtonPanel", "click SettingsPanel SetActive true");
        Assert.True(!Active("MainButtonPanel") && !Active("GooglePlayerIcon"));
        // Volume 33.4 shows 33 and sets 0.33. Sensitivity 3.47 is saved as typed but shown cut to
        // 3.4, and after the restart the slider reads 3.4.
        P("click AudioSlider set_value 33.4", "click SensivitySlider set_value 3.47", "click Setting setQuality 2", "click Setting ChangeOptionsMenu ControlTab");
        Assert.True(Text("AudioVolumeText") == "33" && AudioListener.volume == 0.33f);
        Assert.True(Text("SensivityText") == "3.4" && PlayerPrefs.GetFloat("Sensivity") == 3.47f);
        Assert.True(QualitySettings.GetQualityLevel() == 2 && Pref("QualitySetting") == 2);
        // The selected tab turns white and the other tab gray.
        Assert.True(Sandbox.Find("ControlTab").GetComponent<Text>().color.Equals(Color.white) && Sandbox.Find("SoundTab").GetComponent<Text>().color.Equals(Color.gray));
        P("click Menu ReturnToOldMenu");
        Assert.True(Active("MainButtonPanel") && Active("GooglePlayerIcon"));
        Restart();
        Assert.True(!Active("RegionPanel") && Active("MainButtonPanel") && Text("AudioVolumeText") == "33");
        Assert.True(Sandbox.Find("SensivitySlider").GetComponent<Slider>().value == 3.4f && Text("SensivityText") == "3.4");
    }

    [Fact]
    public void ChangeLanguageSavesTheNextAndShowsItsFlagEverywhere()
    {
        Menu(Region);
        // Each call saves the next language and sets both flags: 0 goes to 1, and 1 goes back to
        // 0.
        P("click Setting ChangeLanguage");
        Assert.True(Pref("Language") == 1 && Sprite("FlagButton") == "FlagRussian" && Sprite("FlagImage") == "FlagRussian");
        P("click Setting ChangeLanguage");
        Assert.True(Pref("Language") == 0 && Sprite("FlagButton") == "FlagEnglish" && Sprite("FlagImage") == "FlagEnglish");
    }

    [Fact]
    public void TimeOfDayCyclesAndIsKeptForTheNextMap()
    {
        Menu(Region);
        // From 1, two steps give 3, Evening; two more wrap back to 1, Morning, so the cycle has
        // four states.
        P("click Menu ChangeTimeDay TimeDayImage", "click Menu ChangeTimeDay TimeDayImage");
        Assert.True(Sprite("TimeDayImage") == "Evening" && SavesAllFunctions.Instance.m_TimeDay == 3);
        P("click Menu ChangeTimeDay TimeDayImage", "click Menu ChangeTimeDay TimeDayImage"); // wraps
        Assert.True(Sprite("TimeDayImage") == "Morning" && SavesAllFunctions.Instance.m_TimeDay == 1);
    }

    [Fact]
    public void BuyCarWithEnoughCoins()
    {
        Menu("Coins", "40000", "Region2", "1");
        // Stepping back from the first car wraps to car 4; 40000 minus its price leaves 10000.
        P("click Shops ShopCarsChange -1", "click Shops BuyCar");
        Assert.True(Pref("Car4") == 1 && Pref("Coins") == 10000 && Text("CoinsText") == "10000");
    }

    [Fact]
    public void BuyAndAcceptAPlayer()
    {
        // 6000 coins against player 1's price of 5000 leave 1000 after the purchase.
        Menu("Coins", "6000", "Player", "1", "Region2", "1");
        P("click Shops ShopPlayersChange 1");
        Assert.True(Text("PricePlayerText") == "5000" && Active("ShopPlayer1") && !Active("ShopPlayer") && Active("BuyButton") && !Active("AcceptButton") && !Accepted);
        // Accepting a player not owned shows the warning and keeps CurrentPlayer at 0; the warning
        // hides itself within 2.1 s.
        P("click Shops AcceptPlayer");
        Assert.True(Active("YouDontHaveThisPlayer") && Pref("CurrentPlayer") == 0);
        P("wait 2.1");
        Assert.False(Active("YouDontHaveThisPlayer"));
        P("click Shops BuyPlayer");
        // Buying a player also makes it the current one.
        Assert.True(Pref("Player1") == 1 && Pref("Coins") == 1000 && Pref("CurrentPlayer") == 1 && Accepted);
        P("click Shops ShopPlayersChange -1", "click Shops AcceptPlayer");
        Assert.Equal(0, Pref("CurrentPlayer"));
    }

    [Fact]
    public void AWrongPromoCodeChangesNothing()
    {
        Menu("Coins", "100", "Region2", "1");
        // The whole prefs file is compared, so any write counts, not only a change to Coins.
        var before = File.ReadAllText(PrefsFile);
        P("type InputKeyCode SOMECODE", "click Shops EnterKeyCode");
        Assert.Equal(before, File.ReadAllText(PrefsFile));
        Assert.Equal("100", Text("CoinsText"));
    }

    [Fact]
    public void RewardedVideoGives7500CoinsThatTheShopSpendsAfterARestart()
    {
        Sandbox.Start(0);
        // After the 5 s splash wait, each rewarded video adds 7500, so two make 15000.
        Assert.Contains("Video shown", P("wait 5", "click Menu showRewarderVideo"));
        Assert.Equal("7500", Text("CoinsText"));
        P("click Menu showRewarderVideo");
        Assert.Equal(15000, Pref("Coins"));
        // After a restart from the splash, 15000 is read back, and buying player 1 for 5000 leaves
        // 10000.
        Restart(0);
        P("wait 5");
        Assert.Equal("15000", Text("CoinsText"));
        P("click Shops ShopPlayersChange 1", "click Shops BuyPlayer");
        Assert.True(Pref("Coins") == 10000 && Pref("Player1") == 1);
    }

    [Fact]
    public void InterstitialsShowOneLoadedAdEach()
    {
        Sandbox.Start(0);
        P("wait 5");
        // Twenty clicks plus showInterstetial10 record 21 shows, each an interstitial or a
        // skippable video; showInterstetial then records a rewarded video last.
        for (int i = 0; i < 20; i++) P("click Menu PlayReklama");
        AppodelReklama.showInterstetial10();
        Assert.Equal(21, Ads.Shown.Count);
        Assert.All(Ads.Shown, k => Assert.True(k == Appodeal.INTERSTITIAL || k == Appodeal.SKIPPABLE_VIDEO));
        AppodelReklama.showInterstetial();
        Assert.Equal(Appodeal.REWARDED_VIDEO, Ads.Shown.Last());
    }

    [Fact]
    public void ExitGameEndsTheRun()
    {
        Menu(Region);
        Assert.False(Host.QuitRequested);
        P("click Menu ExitGame");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void ShopRefusesTooFewCoinsAndOwnedItemsAndWrapsItsLists()
    {
        Menu("Coins", "100", "Car2", "1", "Player", "1", "Region2", "1");
        // Sport, car 4, costs more than 100 coins, so Car4 stays unset and Coins keep their value.
        P("click Shops ShopCarsChange -1", "click Shops BuyCar");
        Assert.True(Text("NameCarText") == "Sport" && Pref("Car4") == -1 && Pref("Coins") == 100);
        // Two steps on from car 4 wrap to car 2, Pickup, which Car2 = 1 marks as owned.
        P("click Shops ShopCarsChange 1", "click Shops ShopCarsChange 1");
        Assert.True(Text("NameCarText") == "Pickup" && Active("ShopCar2") && !Active("ShopCar1") && !Active("ShopCar4"));
        // The "owned" message is still up at 1.8 s and gone by 2.1 s.
        P("click Shops BuyCar", "wait 1.8");
        Assert.True(Active("YouHaveCar"));
        P("wait 0.3");
        Assert.True(!Active("YouHaveCar") && Pref("Coins") == 100);
        P("click Shops ShopPlayersChange -1");
        Assert.True(Active("ShopPlayer2") && Text("PricePlayerText") == "10000");
        // Player 2 is refused for lack of coins. Stepping to player 0, owned through Player = 1,
        // brings up the same YouHaveCar message.
        P("click Shops BuyPlayer", "click Shops ShopPlayersChange 1", "click Shops BuyPlayer");
        Assert.True(Pref("Player2") == -1 && Pref("Coins") == 100 && Active("YouHaveCar"));
        // no coins saved at all: nothing is bought
        Menu(Region);
        // With no Coins key the purchase fails, and Coins is still not created.
        P("click Shops ShopCarsChange 1", "click Shops ShopCarsChange 1", "click Shops ShopCarsChange 1", "click Shops BuyCar");
        Assert.True(Text("NameCarText") == "Sedan" && Pref("Car1") == -1 && !PlayerPrefs.HasKey("Coins"));
    }
}
