/*
 * Tests saving and loading of map items through the game's own keys (P saves, L loads) and the
 * menu's save rows. A save is an XML file in Assets/SavePc/ named after the save; its root element
 * names the map, and each child is one item named after its prefab, with position, rotation,
 * velocity, mass, gravity and kinematic as attributes, and welded parts nested inside. Clean
 * resets the folder and writes seed files before Start, so the menu lists them. Items counts only
 * top-level objects tagged Item, and At finds one by its x and z.
 */
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;

// Saves: the game keeps them in Assets/SavePc/ of the working folder; each test starts without it.
public class SaveTests
{
    /// <summary>
    /// The path is relative, so the tests and the game share files only when they run from the same
    /// working folder.
    /// </summary>
    const string Folder = "Assets/SavePc/";
    /// <summary>
    /// A one-item f_port save: a kinematic, gravity-free Props1 at (2, 0.5, 6), turned 45 degrees
    /// about y.
    /// </summary>
    const string Port = "<f_port><Props1 Px=\"2\" Py=\"0.5\" Pz=\"6\" Rx=\"0\" Ry=\"45\" Rz=\"0\" Vx=\"0\" Vy=\"0\" Vz=\"0\" Mass=\"20\" Gravity=\"False\" Kinematic=\"True\" /></f_port>";

    static void Clean(params (string name, string xml)[] saves)
    {
        // The recursive delete makes sure no earlier test's saves show up in the list or get
        // loaded.
        if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        Directory.CreateDirectory(Folder);
        // The file name without .xml becomes the save's name, which the menu rows and the click
        // commands use.
        foreach (var s in saves) File.WriteAllText(Folder + s.name + ".xml", s.xml);
    }

    /// <summary>
    /// Only parentless items count, so a prop with a welded part counts once, matching one
    /// top-level element in the save.
    /// </summary>
    static GameObject[] Items() => GameObject.FindGameObjectsWithTag("Item").Where(g => g.transform.parent == null).ToArray();

    /// <summary>
    /// Height is ignored and the match is within 0.01 on x and z; it returns null when nothing is
    /// there.
    /// </summary>
    static GameObject At(float x, float z) => Items().FirstOrDefault(g => Mathf.Abs(g.transform.position.x - x) < 0.01f && Mathf.Abs(g.transform.position.z - z) < 0.01f);

    /// <summary>
    /// Returns the top-level elements only, one per saved item; welded parts stay nested inside
    /// them.
    /// </summary>
    static XmlElement[] Saved(string name = "Test")
    {
        var doc = new XmlDocument();
        doc.Load(Folder + name + ".xml");
        return doc.DocumentElement.ChildNodes.OfType<XmlElement>().ToArray();
    }

    [Fact]
    public void PSavesTheMapsItemsAndLBringsThemBack()
    {
        Clean();
        Sandbox.Start(2);
        // look down, spawn a prop, carry it aside with the gravity gun and freeze it
        Sandbox.Play("axis Mouse Y -1", "wait 0.2", "axis Mouse Y 0", "click Player(Clone) SpawnObject Props1", "wait 1",
            "click Player(Clone) GetObject", "axis Mouse X 2", "wait 0.3", "axis Mouse X 0", "wait 0.5", "key F", "wait 0.5");
        // Freezing makes the carried prop kinematic, which tells it apart from any other Props1 on
        // the map.
        var moved = Items().Single(g => g.name == "Props1" && g.GetComponent<Rigidbody>().isKinematic);
        // A second Props1 with no Rigidbody, tagged WeldObject and made a child one unit up,
        // stands for a welded part that the save must nest.
        var weld = Object.Instantiate(Resources.Load<GameObject>("Props1"));
        weld.tag = "WeldObject";
        Object.Destroy(weld.GetComponent<Rigidbody>());
        weld.transform.SetParent(moved.transform);
        weld.transform.localPosition = new Vector3(0, 1, 0);
        Vector3 pos = moved.transform.position, rot = moved.transform.eulerAngles;
        // Turning the view while carrying the prop also turns it; more than 10 degrees makes the
        // rotation check meaningful.
        Assert.True(rot.y > 10);
        Assert.Contains("Save", Sandbox.Play("key P"));

        var saved = Saved();
        // One element per top-level item.
        Assert.Equal(Items().Length, saved.Length);
        var row = saved.Single(e => e.GetAttribute("Kinematic") == "True" && e.Name == "Props1");
        Assert.Equal(pos.x, float.Parse(row.GetAttribute("Px")), 3);
        Assert.Equal(rot.y, float.Parse(row.GetAttribute("Ry")), 3);
        // The frozen prop keeps mass 20 and saves Vy as 0; Gravity is written as True or False.
        Assert.Equal(("20", "True", "0"), (row.GetAttribute("Mass"), row.GetAttribute("Gravity"), row.GetAttribute("Vy")));
        // The child is written as a nested element holding its local position, so Py is 1.
        Assert.Equal("1", ((XmlElement)row.SelectSingleNode("Props1")).GetAttribute("Py"));

        foreach (var g in Items()) Object.Destroy(g);
        // The wait lets the destructions finish before L loads the save.
        Sandbox.Play("wait 0.1", "key L", "wait 0.1");
        // the props come back; the map's own door and chair are no prefabs and stay out
        Assert.Equal(2, Items().Count(g => g.name == "Props1"));
        // The loaded prop is found at the x and z it was saved with.
        var back = At(pos.x, pos.z);
        Assert.Equal("Props1", back.name);
        Assert.Equal(pos.y, back.transform.position.y, 3);
        Assert.Equal(rot.y, back.transform.eulerAngles.y, 2);
        // Loading restores the kinematic state both on the Rigidbody and in the item's own flag.
        Assert.True(back.GetComponent<Rigidbody>().isKinematic && back.GetComponent<ItemFunctions>().m_ObjectIsKinematic);
        var child = back.transform.Find("Props1");
        Assert.Equal(new Vector3(0, 1, 0), child.localPosition);
        // The welded part comes back as a child at its local offset, still without a Rigidbody.
        Assert.Null(child.GetComponent<Rigidbody>());
    }

    [Fact]
    public void SavesListShowsEverySaveWithItsMap()
    {
        // A save whose root is MainScene is listed as f_desert, and the map of the other row comes
        // from its root element.
        Clean(("Old", "<MainScene />"), ("Port", Port));
        Sandbox.Start(1);
        Sandbox.Play("click SavesPanel SetActive true");
        var rows = Sandbox.Find("SavesContent").GetComponentsInChildren<LoadInfo>().ToDictionary(r => r.name, r => r.mapName.text);
        Assert.Equal(("f_desert", "f_port", 2), (rows["Old"], rows["Port"], rows.Count));
    }

    [Fact]
    public void LoadMapInSinglePlayerLoadsTheMapAndItsItems()
    {
        Clean(("Port", Port));
        Sandbox.Start(1);
        // Clicking LoadMap on a row in the menu loads that save's map in single player and marks
        // the load as local.
        Sandbox.Play("click Port LoadMap", "wait 1");
        Assert.Equal("f_port", Application.loadedLevelName);
        Assert.True(SavesAllFunctions.Local);
        var item = At(2, 6);
        Assert.Equal(45, item.transform.eulerAngles.y, 2);
        var rb = item.GetComponent<Rigidbody>();
        Assert.True(rb.isKinematic && !rb.useGravity);
        Assert.NotNull(Sandbox.Find("Player(Clone)"));
    }

    [Fact]
    public void LoadMapInTheLobbyCreatesARoomWhoseMasterLoadsTheItems()
    {
        // The port save with its map renamed to f_Mars.
        Clean(("Mars", Port.Replace("f_port", "f_Mars")));
        Sandbox.Start(1);
        Sandbox.Play("click PhotonMultiplayer ConnectToLobby", "wait 1");
        Assert.True(PhotonNetwork.insideLobby);
        Sandbox.Play("click Mars LoadMap", "wait 1");
        Assert.NotNull(PhotonNetwork.room);
        // Loading a save from the lobby creates a room, and f_Mars is map 9 in the table below.
        Assert.Equal(9, RoomPropertyFunction.GetGameMap());
        Assert.True(PhotonNetwork.isMasterClient);
        Assert.False(SavesAllFunctions.Local);
        Assert.Equal("f_Mars", Application.loadedLevelName);
        var item = At(2, 6);
        // A null owner means the loaded item belongs to the scene, not to a player.
        Assert.Null(item.GetComponent<PhotonView>().owner);
        Assert.True(item.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void DeleteMapRemovesTheFileAndTheRow()
    {
        Clean(("Old", "<MainScene />"), ("Port", Port));
        Sandbox.Start(1);
        Sandbox.Play("click Port DeleteMap", "wait 0.1");
        Assert.False(File.Exists(Folder + "Port.xml"));
        Assert.Null(Sandbox.Find("Port"));
        Assert.True(File.Exists(Folder + "Old.xml"));
        Assert.NotNull(Sandbox.Find("Old"));
    }

    [Fact]
    public void AtMost250ItemsAreSaved()
    {
        Clean();
        Sandbox.Start(2);
        // 260 props in a row at z = 40, x running from -260 by steps of 2.
        for (int i = 0; i < 260; i++) Object.Instantiate(Resources.Load<GameObject>("Props1"), new Vector3(i * 2 - 260, 0.5f, 40), Quaternion.identity);
        Sandbox.Play("wait 0.1", "key P");
        Assert.True(Items().Length > 260);
        // The save stops at 250 items, even though the map holds more.
        Assert.Equal(250, Saved().Length);
    }

    [Fact]
    public void LoadSkipsUnknownPrefabsAndReadsBadValuesAsZeroOrFalse()
    {
        // Nope is not a prefab and is skipped. Bad numbers such as "x" and "?" read as 0, and
        // "yes" reads as false. Ghost, nested inside, is not a prefab either, so no child is
        // added.
        Clean(("Test", "<f_desert><Nope Px=\"1\" /><Props1 Px=\"x\" Py=\"3\" Pz=\"-20\" Mass=\"?\" Gravity=\"yes\" Kinematic=\"True\"><Ghost Py=\"1\" /></Props1></f_desert>"));
        Sandbox.Start(2);
        int before = Items().Length;
        Sandbox.Play("key L", "wait 0.1");
        Assert.Equal(before + 1, Items().Length);
        Assert.Null(GameObject.Find("Nope"));
        // The bad Px reads as 0, so the item is looked up at x = 0.
        var item = At(0, -20);
        Assert.Equal(3, item.transform.position.y, 3);
        Assert.False(item.GetComponent<Rigidbody>().useGravity);
        Assert.Equal(0, item.transform.childCount);
    }

    [Fact]
    public void GameMapLoadNumbersTheFreeMaps()
    {
        Sandbox.Start(1);
        var info = Object.Instantiate(Resources.Load<GameObject>("SaveRow")).GetComponent<LoadInfo>();
        // The nine free maps are numbered 1 to 9 in this order, and an empty name falls back to 1.
        foreach (var (map, n) in new[] { ("f_desert", 1), ("f_underground", 2), ("f_port", 3), ("f_Airport", 4), ("f_SnowMap", 5), ("f_RacerMap", 6),
            ("f_SandGround", 7), ("f_Ruin", 8), ("f_Mars", 9), ("", 1) })
        {
            info.mapName.text = map;
            Assert.Equal(n, info.GameMapLoad());
        }
    }
}
