/*
 * PrimaryFire casts shotFragments rays against layerMask from this transform; each turns from
 * forward toward a random rotation by a random angle of at most spreadAngle degrees, giving a cone
 * of spread.
 */
using UnityEngine;

public class ShotgunWeapon : WeaponBase
{

    public int shotFragments = 8;
    public float spreadAngle = 10f;
    protected override void PrimaryFire()
    {
        for (int i = 0; i < shotFragments; i++)
        {
            RaycastHit hit = new RaycastHit();

            Quaternion rot = Quaternion.LookRotation(transform.forward);
            Quaternion randomRotation = Random.rotation;

            rot = Quaternion.RotateTowards(rot, randomRotation, Random.Range(0.0f, spreadAngle));

            if (Physics.Raycast(transform.position, (rot * Vector3.forward), out hit, Mathf.Infinity, layerMask))
            {
            }
        }
    }
}
