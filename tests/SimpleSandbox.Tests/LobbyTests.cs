/*
 * Drives the menu scene through scripted clicks, typing and waits, then checks the lobby and room
 * state left in the Photon layer and the menu panels. Each test begins a fresh run with
 * Sandbox.Start, and can seed ObscuredPrefs through the prefs action. Most tests go through Lobby,
 * which opens the multiplayer panel and connects before anything else is clicked. Assertions read
 * the PhotonMultiplayer singleton, PhotonNetwork, saved prefs and the active flags of named
 * objects, so they depend on those object names.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LobbyTests
{
    /// <summary>
    /// Instance is read again at each use, so after a new Sandbox.Start this returns the current
    /// run's PhotonMultiplayer.
    /// </summary>
    static PhotonMultiplayer Net => PhotonMultiplayer.Instance;
    /// <summary>
    /// Uses activeInHierarchy, so an object whose own flag is set still counts as hidden when a
    /// parent is inactive.
    /// </summary>
    static bool Active(string name) => Sandbox.Find(name).activeInHierarchy;
    static string Text(string name) => Sandbox.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// One ServerInfo per entry of m_ServerList, in list order; tests index this array to reach
    /// particular rooms.
    /// </summary>
    static ServerInfo[] Rows => Net.m_ServerList.Select(r => r.GetComponent<ServerInfo>()).ToArray();

    // the Multiplayer button: main buttons hidden, "Connecting..." shown, connect
    static void Lobby(int scene = 1, System.Action prefs = null)
    {
        Sandbox.Start(scene, prefs);
        // The half-second wait gives ConnectToLobby time to reach the lobby, since callers assert
        // insideLobby right after.
        Sandbox.Play("click Menu OpenSettingMenu MainButtonPanel", "click ConnectPanel SetActive true", "click PhotonMultiplayer ConnectToLobby", "wait 0.5");
    }

    [Fact]
    public void PlayerNameIsRandomWhenEmptyTypedOtherwiseAndReadBackAtTheNextStart()
    {
        Sandbox.Start(1);
        string first = PhotonNetwork.playerName;
        // With no saved name, the first start makes up Player plus digits, saves it under
        // NamePlayer and fills the input field with it.
        Assert.Matches("^Player[0-9]+$", first);
        Assert.Equal(first, ObscuredPrefs.GetString("NamePlayer"));
        Assert.Equal(first, Sandbox.Find("PlayerNameInputField").GetComponent<InputField>().text);

        Sandbox.Play("type PlayerNameInputField Bob", "click PhotonMultiplayer EnterName");
        Assert.Equal("Bob", PhotonNetwork.playerName);
        string saved = ObscuredPrefs.GetString("NamePlayer");
        Assert.Equal("Bob", saved);

        // The saved name is written back before the second start, so "Bob" must come from
        // NamePlayer rather than a newly generated name.
        Sandbox.Start(1, () => ObscuredPrefs.SetString("NamePlayer", saved));
        Assert.Equal("Bob", PhotonNetwork.playerName);
        Assert.Contains("InputField \"Bob\"", Sandbox.Play("show PlayerNameInputField"));
    }

    [Fact]
    public void ConnectUsesTheSavedRegionOrEuropeAndShowsTheLobby()
    {
        // A saved Region2 of 5 connects to jp; the second connect has no Region2 and uses eu.
        Lobby(1, () => ObscuredPrefs.SetInt("Region2", 5));
        Assert.Equal(CloudRegionCode.jp, PhotonServer.Region);
        Assert.True(PhotonNetwork.insideLobby);
        // Joining the online lobby leaves the local-save flag off, while single player turns it
        // on.
        Assert.False(SavesAllFunctions.Local);
        Assert.True(Active("LobbyMenu") && Active("SimpelSandboxObj"));
        Assert.False(Active("ConnectPanel") || Active("MainButtonPanel"));
        Assert.Matches("^Room[0-9]+$", Net.ServerNameInputField.text);

        Lobby();
        Assert.Equal(CloudRegionCode.eu, PhotonServer.Region);
        Assert.True(PhotonNetwork.insideLobby);
    }

    [Fact]
    public void RoomSettingsFollowTheDropdownsAndSliders()
    {
        Lobby();
        // Dropdown indexes sit one below the stored values, so index 2 stores mode 3. Switching
        // mode resets the map to 1 and shows only that mode's map dropdown.
        Sandbox.Play("click GameModeDropdown set_value 2");
        Assert.Equal(3, (int)Net.m_GameMode);
        Assert.Equal(1, (int)Net.m_GameMap);
        Assert.True(Active("DeathMachMapDropdown"));
        Assert.False(Active("FreeMapDropdown") || Active("BunnyHopMapDropdown"));
        Assert.Equal(16.4f, Net.PlayerCountSlider.maxValue);

        // Free-mode map index 4 stores map 5, and time index 2 stores 3. The slider texts round to
        // whole numbers: 7.6 shows 8 and 99.4 shows 99.
        Sandbox.Play("click GameModeDropdown set_value 3", "click FreeMapDropdown set_value 4", "click TimeDropdown set_value 2",
            "click PlayerCountSlider set_value 7.6", "click PropsCountSlider set_value 99.4");
        Assert.Equal(4, (int)Net.m_GameMode);
        Assert.Equal(5, (int)Net.m_GameMap);
        Assert.True(Active("FreeMapDropdown"));
        Assert.Equal(3, (int)Net.m_TimeDay);
        Assert.Equal("8", Text("PlayerCountText"));
        Assert.Equal("99", Text("PropsCountText"));
        // SetGameMap stores its argument as given, without the dropdown's offset of one.
        Sandbox.Play("click PhotonMultiplayer SetGameMap 7");
        Assert.Equal(7, (int)Net.m_GameMap);
    }

    [Fact]
    public void CreatedRoomCarriesTheSettingsAndLoadsItsMap()
    {
        // A stale LoadMap value is seeded so the test can show that creating a room clears it.
        Lobby(1, () => ObscuredPrefs.SetString("LoadMap", "old"));
        // Map index 2 stores map 3 and time index 3 stores 4, while the mode stays at its default
        // of 1.
        Sandbox.Play("click FreeMapDropdown set_value 2", "click TimeDropdown set_value 3", "click PlayerCountSlider set_value 6",
            "click PropsCountSlider set_value 100", "type PasswordCreateField pw", "type ServerNameInputField MyRoom",
            "click PhotonMultiplayer CreateRooomOnline", "wait 1");
        var room = PhotonNetwork.room;
        Assert.Equal("MyRoom", room.name);
        Assert.Equal(6, room.maxPlayers);
        var p = room.customProperties;
        // In the expected values, C1 carries the mode (1) and C0 the map (3). The slider's 6
        // becomes maxPlayers, and the props cap is 100 with none placed yet.
        Assert.Equal(new object[] { 1, 3, PhotonMultiplayer.PasswordHash("pw"), 100, 0, true, true, 4 }, // the lobby never sees "pw"
            new[] { "C1", "C0", "Password", "MaxProps", "CurrentProps", "FriendlyFire", "Buildin", "TimeDay" }.Select(k => p[k]));
        Assert.Equal("", ObscuredPrefs.GetString("LoadMap"));
        // Under mode 1, map 3 is the third Game.Maps name, here f_port, and it loads with a
        // networked player and single off.
        Assert.Equal("f_port", Application.loadedLevelName);
        Assert.False(Manager.Instance.single);
        Assert.NotNull(Sandbox.Find("Player(Clone)"));
    }

    [Fact]
    public void RoomListShowsOneRowPerRoom()
    {
        Lobby();
        // Each room line gives name, mode, map, time, players, max players and an optional
        // password, as the row texts below show. The list is refreshed twice to show that rows are
        // not duplicated.
        Sandbox.Play("room Alpha 1 3 2 4 4", "room Beta 2 1 4 1 8 secret", "click PhotonMultiplayer UpdateServerList", "wait 0.1",
            "click PhotonMultiplayer UpdateServerList", "wait 0.1");
        Assert.Equal(2, Sandbox.Find("ServerList").transform.childCount);
        Assert.Equal("6", Net.PlayersInLobby.text);
        var rows = Rows.Select(r => string.Join("|", r.NameServer.text, r.GameMode.text, r.GameMap.text, r.TimeDayImage.sprite.name,
            r.PasswordImage.activeSelf, r.Password, r.playerNumber.text));
        // Only the password room shows the lock image, and its row keeps the hash rather than the
        // typed text.
        Assert.Equal(new[] { "Alpha|Free|f_port|Day|False||4/4", "Beta|Bunny Hop|b_OrangeMap|Night|True|" + PhotonMultiplayer.PasswordHash("secret") + "|1/8" }, rows);
    }

    [Fact]
    public void PasswordRoomAsksAndJoinsWithTheRightPassword()
    {
        Lobby();
        // Clicking a locked row opens PasswordMenu and stores that row in serverInfo instead of
        // joining.
        Sandbox.Play("room Locked 2 1 3 1 8 secret", "click PhotonMultiplayer UpdateServerList", "click ServerRow(Clone) JoinRoom", "wait 0.2");
        Assert.True(Active("PasswordMenu"));
        Assert.Same(Rows[0], Net.serverInfo);
        Assert.Null(PhotonNetwork.room);

        Sandbox.Play("type PasswordJoinField secret", "click PhotonMultiplayer JoinWithPassword", "wait 1");
        Assert.Equal("Locked", PhotonNetwork.room.name);
        // The listed player plus the local one makes two players. Mode 2, map 1 loads b_OrangeMap.
        Assert.Equal(2, PhotonNetwork.room.playerCount);
        Assert.Equal("b_OrangeMap", Application.loadedLevelName);
        Assert.NotNull(Sandbox.Find("Player(Clone)"));
    }

    [Fact]
    public void WrongPasswordAndFullRoomAreRefused()
    {
        Lobby();
        Sandbox.Play("room Full 1 2 1 4 4", "room Locked 1 1 1 1 8 secret", "click PhotonMultiplayer UpdateServerList");
        // A room at 4 of 4 is refused without opening the password menu, and the map setting stays
        // 1.
        Rows[0].JoinRoom();
        Sandbox.Play("wait 0.3");
        Assert.Null(PhotonNetwork.room);
        Assert.Equal(1, (int)Net.m_GameMap);
        Assert.False(Active("PasswordMenu"));

        Rows[1].JoinRoom();
        // A wrong password leaves both menus open and the scene unchanged.
        Sandbox.Play("type PasswordJoinField wrong", "click PhotonMultiplayer JoinWithPassword", "wait 0.3");
        Assert.Null(PhotonNetwork.room);
        Assert.True(Active("PasswordMenu") && Active("LobbyMenu"));
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void BackAndDisconnectReturnToTheMainPanels()
    {
        Lobby();
        // BackMultyplayer disconnects and puts back the main buttons.
        Sandbox.Play("click Menu BackMultyplayer", "wait 0.2");
        Assert.False(PhotonNetwork.connected);
        Assert.True(Active("MainButtonPanel"));
        Assert.False(Active("LobbyMenu") || Active("ConnectPanel"));

        // Reconnects without the ConnectPanel step, then DisconnectForLoby also restores the icon
        // and the sandbox object and hides PlayMenuPanel.
        Sandbox.Play("click Menu OpenSettingMenu MainButtonPanel", "click PhotonMultiplayer ConnectToLobby", "wait 0.5", "click PlayMenuPanel SetActive true");
        Assert.True(Active("LobbyMenu"));
        Sandbox.Play("click PhotonMultiplayer DisconnectForLoby", "wait 0.2");
        Assert.False(PhotonNetwork.connected);
        Assert.True(Active("MainButtonPanel") && Active("GooglePlayerIcon") && Active("SimpelSandboxObj"));
        Assert.False(Active("LobbyMenu") || Active("PlayMenuPanel"));
    }

    [Fact]
    public void SinglePlayerLoadsTheChosenMapLocally()
    {
        Sandbox.Start(1, () => ObscuredPrefs.SetString("LoadMap", "old"));
        // Map 9 loads f_Mars, the name the table gives for map 9, as a local game with LoadMap
        // cleared.
        Sandbox.Play("click PhotonMultiplayer LoadingSingleScene 9", "wait 1");
        Assert.Equal("f_Mars", Application.loadedLevelName);
        Assert.True(SavesAllFunctions.Local);
        Assert.Equal("", ObscuredPrefs.GetString("LoadMap"));
        Assert.True(Manager.Instance.single);
        Assert.Contains("Player(Clone) active", Sandbox.Play("show Player(Clone)"));
    }

    [Fact]
    public void ModeAndMapNameTables()
    {
        Sandbox.Start(1);
        // Mode names are indexed by the stored value, so 0 and 5 give empty strings.
        Assert.Equal(new[] { "", "Free", "Bunny Hop", "DeathMach", "Private", "" }, Enumerable.Range(0, 6).Select(Net.GameModeInt));
        // Under mode 1, maps 1 to 9 are the first nine Game.Maps entries and map 10 is empty.
        Assert.Equal(Game.Maps.Take(9).Append(""), Enumerable.Range(1, 10).Select(m => Net.GameMapInt(m, 1)));
        Assert.Equal("f_Mars", Net.GameMapInt(9, 4));
        // Bunny Hop and DeathMach each name map 1 only, and mode 5 names no map.
        Assert.Equal(new[] { "b_OrangeMap", "", "dm_Battlepost", "", "" },
            new[] { (1, 2), (2, 2), (1, 3), (2, 3), (1, 5) }.Select(x => Net.GameMapInt(x.Item1, x.Item2)));
    }

    [Fact]
    public void PlayerSliderRoundsAndFollowsTheModeLimitAndAdmin()
    {
        Lobby();
        // Mode index 1 caps the slider so 25 shows 20; index 0 has a lower cap and cuts the
        // current value down to 10.
        Sandbox.Play("click GameModeDropdown set_value 1", "click PlayerCountSlider set_value 25");
        Assert.Equal("20", Text("PlayerCountText"));
        Sandbox.Play("click GameModeDropdown set_value 0");                                // a lower limit cuts the value
        Assert.Equal("10", Text("PlayerCountText"));

        // ADMIN = 1 raises the slider's maximum to 30 without any dropdown change.
        Sandbox.Start(1, () => ObscuredPrefs.SetInt("ADMIN", 1));
        Assert.Equal(30, Net.PlayerCountSlider.maxValue);
    }
}
