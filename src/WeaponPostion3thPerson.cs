/*
 * Serializable weapon position and rotation with a ChangePos flag, for the third-person view.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponPostion3thPerson
{
    public Vector3 positonWeapon;
    public Quaternion rotateWeapon;
    public bool ChangePos;
}
