/*
 * Serializable set of four sprites, one for each time of day.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeDay
{
    public Sprite Morning;
    public Sprite Day;
    public Sprite Evening;
    public Sprite Night;
}
