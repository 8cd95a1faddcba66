/*
 * Holds references to the player's UI objects (canvases, panels, the sensitivity slider and its
 * label, chat widgets, save, kick and no-car prompts) in one serializable class, so Unity can show
 * and assign them as a group when it is a field of a component. It has no logic.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon;
using System;


[System.Serializable]
public class CanvasPlayer
{
    public GameObject MainCanvas;
    public GameObject ToolsMenuCanvas;
    public GameObject PalyerButtonPanels;
    public GameObject OptionMenuCanvas;
    public GameObject WeaponPanelCanvas;
    public GameObject PlayerWeaponPanelsCanvas;
    public Slider SensivitySlider;
    public Text currentSensivity;
    public GameObject ChatCanvas;
    public Scrollbar ChatSliderVal;
    public RCC_DashboardColors DashboardColos;
    public GameObject GraphicsMenuCanvas;
    public GameObject RoomMenuCanvas;
    public GameObject SpawnTranformKickPlayer;
    public GameObject KickPlayerObj;
    public GameObject YouKicked;
    public GameObject SaveMenuCanvas;
    public Text SaveNameText;
    public GameObject YouDontHaveCar;
    public GameObject ChatLocal;
    public GameObject TextPlayerName;
    /// <summary>
    /// An array, so there can be any number of chat close buttons, including none.
    /// </summary>
    public GameObject[] ChatButtonClose;                      
}
