/*
 * Runs the main menu. Awake loads the volume, registers this object for rewarded, skippable and
 * interstitial ad callbacks, and prepares the shops. Start then applies the language, time of day
 * and player skin. Panels are switched by activating objects in MenuPanels, and CurrentMenu
 * remembers which panel a settings screen hid so it can be shown again. Photon callbacks move
 * between the connect, lobby and room panels, and a finished rewarded video adds 7500 coins to the
 * protected prefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour, AppodealAds.Unity.Common.IInterstitialAdListener, AppodealAds.Unity.Common.IRewardedVideoAdListener, AppodealAds.Unity.Common.ISkippableVideoAdListener
{
    private GameObject CurrentMenu;
    /// <summary>
    /// Zero-based index into TimeSprites. SavesAllFunctions receives it plus one, so 0 is sent as
    /// 1.
    /// </summary>
    private ObscuredInt currentTimeDay = 0;
    public MenuPanels MenuPanels;
    public Setting SettingScript;
    public Shops m_Shops;
    public PhotonMultiplayer Multiplayer;
    public FreeCar FreeCar;
    public Sprite[] TimeSprites;

    void Awake()
    {
        SettingScript.OnStartVolume();
        // Callbacks are registered in Awake so they are in place before any ad can be shown from
        // Start or a button.
        AppodealAds.Unity.Api.Appodeal.setRewardedVideoCallbacks(this);
        AppodealAds.Unity.Api.Appodeal.setSkippableVideoCallbacks(this);
        AppodealAds.Unity.Api.Appodeal.setInterstitialCallbacks(this);
        m_Shops.OnAwake();
    }

    void Start()
    {
        SettingScript.SpriteLanguageChange();

        //время суток
        SavesAllFunctions.Instance.ChangeTimeDay(currentTimeDay + 1);
        //скин игрока
        m_Shops.OnLoadSkin();

        // Replaces any FreeCar assigned in the Inspector with the component on the Resources
        // prefab named FreeCar.
        FreeCar = Resources.Load<GameObject>("FreeCar").GetComponent<FreeCar>();

        // When no Region2 key is saved, the region panel opens and the main buttons are hidden
        // through OpenSettingMenu, which stores them for ReturnToOldMenu.
        if (!ObscuredPrefs.HasKey("Region2"))
        {
            MenuPanels.RegionPanel.SetActive(true);
            OpenSettingMenu(MenuPanels.MainButtonPanel);
        }

        m_Shops.OnStart();
    }

    void Update()
    {

    }

    //Открытие настроек
    public void OpenSettingMenu(GameObject currentMenu)
    {
        // Hides the given panel and stores it so ReturnToOldMenu or ExitSettingMenu can show it
        // again. A later call overwrites the stored panel.
        currentMenu.SetActive(false);
        MenuPanels.GooglePlayerIcon.SetActive(false);
        CurrentMenu = currentMenu;
    }
    //Закрытие настроек
    public void ReturnToOldMenu()
    {
        // Falls back to the main menu when no panel was stored.
        if (CurrentMenu != null)
        {
            CurrentMenu.SetActive(true);
        }
        else
        {
            MenuPanels.MainMenu.SetActive(true);
        }
        MenuPanels.GooglePlayerIcon.SetActive(true);
    }

    public void ExitSettingMenu()
    {
        if (CurrentMenu != null)
        {
            CurrentMenu.SetActive(true);
        }
        else
        {
            MenuPanels.MainMenu.SetActive(true);
        }

        MenuPanels.GooglePlayerIcon.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    void OnJoinedLobby()
    {
        MenuPanels.ConnectPanel.SetActive(false);
        MenuPanels.LobbyMenu.SetActive(true);
        MenuPanels.SimpelSandboxObj.SetActive(true);

        // The integer Range upper bound is exclusive, so room names run from Room1 to Room999999.
        Multiplayer.ServerNameInputField.text = "Room" + UnityEngine.Random.Range(1, 1000000);
    }



    void OnDisconnectedFromPhoton()
    {
        MenuPanels.MainButtonPanel.SetActive(true);
        MenuPanels.PlayMenuPanel.SetActive(false);
        MenuPanels.LobbyMenu.SetActive(false);
        MenuPanels.ConnectPanel.SetActive(false);
        MenuPanels.SimpelSandboxObj.SetActive(true);
        MenuPanels.GooglePlayerIcon.SetActive(true);
    }

    public void BackMultyplayer()
    {
        MenuPanels.LobbyMenu.SetActive(false);
        // Expects CurrentMenu to have been stored earlier by OpenSettingMenu.
        CurrentMenu.SetActive(true);
        PhotonNetwork.Disconnect();
    }
    //Играть с рекламой
    public void PlayReklama()
    {
        showReklama();
    }
    //показыавет рекламу
    public void showReklama()
    {
        // Range(1, 100) yields 1 to 99. Values 1 to 9 choose the skippable video, and 10 to 99
        // choose the interstitial. Nothing is shown if the chosen type has not loaded.
        int rndReklama = Random.Range(1, 100);
        //Вывод рекламы с вероятностью 10% 
        if (rndReklama < 10)
        {
            if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO))
            {
                AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.SKIPPABLE_VIDEO);
            }
        }

        else
        {
            if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL))
            {
                AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
            }
        }
    }

    //Изменение времен суток в меню
    public void ChangeTimeDay(Image im)
    {
        // Wraps to 0 after the last sprite. With four sprites the index runs 0, 1, 2, 3, 0 and is
        // sent on as 1, 2, 3, 4, 1, which ManagerTime.SetTimeDay accepts.
        if (currentTimeDay == TimeSprites.Length - 1)
        {
            currentTimeDay = 0;
        }
        else
        {
            currentTimeDay = currentTimeDay + 1;
        }

        //время суток
        SavesAllFunctions.Instance.ChangeTimeDay(currentTimeDay + 1);

        im.sprite = TimeSprites[currentTimeDay];
    }

    //Подарок 7500 монет
    public void showRewarderVideo()
    {
        if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO))
        {
            AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
        }
    }

    //Вывод меню игры
    IEnumerator IEOpenPlayerMenu()
    {
        // After the three-second wait, the play panel is shown only if neither the lobby nor the
        // main button panel is active.
        yield return new WaitForSeconds(3f);
        if ((!MenuPanels.LobbyMenu.activeSelf) && (!MenuPanels.MainButtonPanel.activeSelf))
        {
            MenuPanels.PlayMenuPanel.SetActive(true);
        }
    }

    void OnJoinedRoom()
    {
        MenuPanels.LobbyMenu.SetActive(false);
        MenuPanels.GooglePlayerIcon.SetActive(false);
        MenuPanels.SimpelSandboxObj.SetActive(false);
        MenuPanels.LoadingPanel.SetActive(true);
    }

    public void onRewardedVideoLoaded() { print("Video loaded"); }
    public void onRewardedVideoFailedToLoad() { print("Video failed"); }
    public void onRewardedVideoShown() { print("Video shown"); }
    public void onRewardedVideoClosed() { print("Video closed"); }
    public void onRewardedVideoFinished(int amount, string name)
    {
        // The reward is a fixed 7500 coins added to the saved total, or 7500 from zero when no
        // Coins key exists. The label is then refreshed from the saved value.
        if (ObscuredPrefs.HasKey("Coins"))
        {
            int currentCoin = ObscuredPrefs.GetInt("Coins") + 7500;
            ObscuredPrefs.SetInt("Coins", currentCoin);
            m_Shops.m_MyCoins.text = (ObscuredPrefs.GetInt("Coins")).ToString();
        }
        else
        {
            int currentCoin = 7500;
            ObscuredPrefs.SetInt("Coins", currentCoin);
            m_Shops.m_MyCoins.text = (ObscuredPrefs.GetInt("Coins")).ToString();
        }
    }//nagrada

    public void onSkippableVideoLoaded() { print("Video loaded"); }
    public void onSkippableVideoFailedToLoad() { print("Video loaded"); }
    public void onSkippableVideoShown() { print("Video shown"); }
    public void onSkippableVideoFinished()
    {
    }
    public void onSkippableVideoClosed()
    {
    }

    public void onInterstitialLoaded() { print("Interstitial loaded"); }
    public void onInterstitialFailedToLoad() { print("Video loaded"); }
    public void onInterstitialShown() { print("Interstitial opened"); }
    public void onInterstitialClosed()
    {
    }
    public void onInterstitialClicked() { }
}
