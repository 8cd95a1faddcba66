/*
 * Reads and writes game state kept in the current Photon room's custom properties: item and mob
 * counters, wave number, mode, map and two flags. Each getter returns a fixed default when its key
 * is absent. Each setter sends a new Hashtable holding only its one key. The Add and Remove
 * methods read the value through the matching getter, shift it by one and write it back. Every
 * method dereferences PhotonNetwork.room, so a room must be joined first.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class RoomPropertyFunction : MonoBehaviour
{
    public static int GetItemScore()
    {
        var itemScore = 0;
        // An absent key yields 0; a stored value that is not a boxed int makes the cast throw.
        if (PhotonNetwork.room.customProperties.ContainsKey(RoomProperty.CurrentProps))
        {
            itemScore = (int) PhotonNetwork.room.customProperties[RoomProperty.CurrentProps];
            return itemScore;
        }

        return itemScore;
    }

    public static void AddItemScore()
    {
        // With CurrentProps at 4 this writes 5; with the key absent, the getter's 0 makes it write
        // 1.
        var itemScore = GetItemScore() + 1;
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.CurrentProps, itemScore);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public static void RemoveItemScore()
    {
        // There is no lower bound: from an absent key this writes -1.
        var itemScore = GetItemScore() - 1;
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.CurrentProps, itemScore);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }


    public static int GetGameMode()
    {
        // Mode and map both default to 1 when their keys are missing.
        int mode = 1;
        if (PhotonNetwork.room.customProperties.ContainsKey(RoomProperty.Mode))
        {
            mode = (int) PhotonNetwork.room.customProperties[RoomProperty.Mode];
            return mode;
        }

        return mode;
    }

    public static int GetGameMap()
    {
        int map = 1;
        if (PhotonNetwork.room.customProperties.ContainsKey(RoomProperty.Map))
        {
            map = (int) PhotonNetwork.room.customProperties[RoomProperty.Map];
            return map;
        }

        return map;
    }

    public static void SetFriendlyFire(bool active)
    {
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.FriendlyFire, active);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public static bool GetFriendlyFire()
    {
        // Friendly fire counts as on until a value is stored; the log below runs only in that
        // default case.
        bool ff = true;
        if (PhotonNetwork.room.customProperties.ContainsKey(RoomProperty.FriendlyFire))
        {
            ff = (bool) PhotonNetwork.room.customProperties[RoomProperty.FriendlyFire];
            return ff;
        }
        Debug.Log("FriendlyFire " + ff);
        return ff;
    }

    public static void SetBuilding(bool active)
    {
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.Building, active);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public static bool GetBuilding()
    {
        // Building also defaults to on when its key is missing.
        bool b = true;
        if (PhotonNetwork.room.customProperties.ContainsKey(RoomProperty.Building))
        {
            b = (bool) PhotonNetwork.room.customProperties[RoomProperty.Building];
            return b;
        }
        return b;
    }
    
    public static void AddMobCount()
    {
        // Because GetCountMobs defaults to 1, the first add on a fresh room writes 2 and the first
        // remove writes 0.
        var countmobs = GetCountMobs() + 1;
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.CurrentMobs, countmobs);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public static void RemoveMobCount()
    {
        var countmobs = GetCountMobs() - 1;
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.CurrentMobs, countmobs);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public static int GetCountMobs()
    {
        int countmobs = 1;
        if (PhotonNetwork.room.customProperties.ContainsKey(RoomProperty.CurrentMobs))
        {
            countmobs = (int) PhotonNetwork.room.customProperties[RoomProperty.CurrentMobs];
            return countmobs;
        }

        return countmobs;
    }
    
    public static void AddWaveCount()
    {
        // Waves also start from a default of 1, so the first call on a fresh room writes 2.
        var countmobs = GetCurrentWave() + 1;
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.CurrentWave, countmobs);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public static void RemoveWaveCount()
    {
        var countmobs = GetCurrentWave() - 1;
        Hashtable customProperties = new Hashtable();
        customProperties.Add(RoomProperty.CurrentWave, countmobs);
        PhotonNetwork.room.SetCustomProperties(customProperties);
    }

    public static int GetCurrentWave()
    {
        int currentWave = 1;
        if (PhotonNetwork.room.customProperties.ContainsKey(RoomProperty.CurrentWave))
        {
            currentWave = (int) PhotonNetwork.room.customProperties[RoomProperty.CurrentWave];
            return currentWave;
        }

        return currentWave;
    }
}
