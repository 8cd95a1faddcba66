using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildTests
{
    [Fact]
    public void RoomPropertiesOfARoomCreatedThroughPhoton()
    {
        Host.Reset(Sandbox.TempPrefs());
        PhotonNetwork.ConnectToRegion(CloudRegionCode.eu, "1");
        Host.Run(0.1f);
        var props = new Hashtable { { RoomProperty.Mode, 2 }, { RoomProperty.Map, 5 } };
        PhotonNetwork.CreateRoom("r", new RoomOptions { maxPlayers = 4, customRoomProperties = props }, TypedLobby.Default);
        Host.Run(0.1f);

        Assert.Equal(2, RoomPropertyFunction.GetGameMode());
        Assert.Equal(5, RoomPropertyFunction.GetGameMap());
        Assert.True(RoomPropertyFunction.GetBuilding());
        RoomPropertyFunction.AddItemScore();
        RoomPropertyFunction.AddItemScore();
        RoomPropertyFunction.RemoveItemScore();
        Assert.Equal(1, RoomPropertyFunction.GetItemScore());
    }

    [Fact]
    public void ManagerTimeKeepsOnePeriodOn()
    {
        Host.Reset(Sandbox.TempPrefs());
        ManagerTime time = null;
        Host.Build(() =>
        {
            time = new GameObject("Time").AddComponent<ManagerTime>();
            time.MorningPrefab = new GameObject("Morning"); time.DayPrefab = new GameObject("Day");
            time.EveningPrefab = new GameObject("Evening"); time.NightPrefab = new GameObject("Night");
            time.DayLight = new GameObject("DayLight"); time.NightLight = new GameObject("NightLight");
        });
        time.SetTimeDay(4);
        Assert.True(time.NightPrefab.activeSelf && time.NightLight.activeSelf);
        Assert.False(time.MorningPrefab.activeSelf || time.DayLight.activeSelf);
        time.SetTimeDay(7);
        Assert.False(time.NightPrefab.activeSelf || time.NightLight.activeSelf);
    }
}
