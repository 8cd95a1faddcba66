/*
 * Groups the menu's panels and icons in one serializable class, so a single inspector field can
 * hold them all.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuPanels
{
    public GameObject RegionPanel;
    public GameObject MainButtonPanel;
    public GameObject GooglePlayerIcon;
    public GameObject MainMenu;
    public GameObject ConnectPanel;
    public GameObject LobbyMenu;
    public GameObject SimpelSandboxObj;
    public GameObject PlayMenuPanel;
    public GameObject LoadingPanel;
}
