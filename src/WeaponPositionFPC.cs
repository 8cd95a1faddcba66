/*
 * Serializable weapon position and rotation with a ChangePos flag, for the first-person view.
 */
using UnityEngine;
using System;

[Serializable]
public class WeaponPositionFPC 
{
    public Vector3 positonWeapon;
    public Quaternion rotateWeapon;
    public bool ChangePos;
}
