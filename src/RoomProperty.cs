/*
 * Gathers string keys for room custom properties, several of them used by RoomPropertyFunction,
 * plus the integer limit MaxPropsInt.
 */
using UnityEngine;

public class RoomProperty
{
    public const string MaxProps = "MaxProps";
    public const string CurrentProps = "CurrentProps";

    public const string CurrentMobs = "CurrentMobs";
    public const string CurrentWave = "CurrentWave";

    /// <summary>
    /// The Map and Mode keys are read back as ints.
    /// </summary>
    public const string Map = "C0";

    public const string Mode = "C1";

    public const int MaxPropsInt = 250;

    public const string FriendlyFire = "FriendlyFire";

    public const string Building = "Buildin";

    public const string StartTime = "PropertyStartTime";
}
