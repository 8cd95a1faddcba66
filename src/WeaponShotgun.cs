/*
 * Fires a shotgun blast in which one trigger pull casts shotFragments rays, each tilted at random
 * by up to spreadAngle degrees off the camera's forward. Every ray can deal the full Damage on its
 * own, while ammo drops by one per blast. Non-local calls only play the sound and flash.
 */
using UnityEngine;

public class WeaponShotgun : WeaponShootOption
{
    public int shotFragments = 8;
    public float spreadAngle = 10;

 
    public override void FireShotGun(bool isMine)
    {
        if (isMine)
        {
 
        // An empty magazine raises the reload flag and returns before any pellets are cast.
        if (WeaponSpecific.boletsСurent <= 0)
        {
            anim.SetBool("Reload_b", true);
            return;
        }

        if (FireEffect != null)
            FireEffect.Play();
  
        for(int i = 0; i < shotFragments; i++) 
        { 
        RaycastHit hit;
        //Выясняем каким будет угол вылета пуль (SpreadAngle).
        Quaternion spread = Quaternion.LookRotation(m_camera.forward);
        Quaternion randomSpread = Random.rotation;
        // RotateTowards turns the aim rotation toward a random rotation by at most the rolled
        // angle, so with spreadAngle 10 each pellet flies within 10 degrees of the aim.
        spread = Quaternion.RotateTowards(spread, randomSpread, Random.Range(0.0f, spreadAngle));
        // Используем raycast вместо старого метода при котором использовался дополнительный 
        // объект пули bullet  от которого raycast отражался.
        if (Physics.Raycast(m_camera.position, spread * Vector3.forward, out hit, WeaponRadious))
        {
            if (hit.transform.tag != "Item" && hit.transform.tag != "Car" && hit.transform.tag != "Player" && hit.transform.tag != "Helicopter" && hit.transform.tag != "Bike" && hit.transform.name != "ShieldFieldDM")
            {
                Manager.Instance.PlayerSetup.s_PlayerShooter.HitImpact(hit);

            }


            // Damage is counted per pellet: eight pellets hitting one player make eight
            // ObjectDamage calls.
            if (hit.transform.gameObject != transform.gameObject)
            {
                if (hit.transform.tag == "Player")
                {
                    ObjectDamage(hit, WeaponSpecific.Damage);
                }

                if (hit.transform.tag == "Car" || hit.transform.tag == "Helicopter" || hit.transform.tag == "Bike")
                {
                    ObjectDamage(hit, WeaponSpecific.Damage);
                }


            }

                // This runs for every pellet that hits and comes before the decrement below, so it
                // reads the magazine count from before this blast.
                ReloadWhenChangeWeapon();

            }

        }
        // One round and one shot sound are spent per blast, whatever the pellet count.
        WeaponSpecific.boletsСurent -= 1;
        audios.PlayOneShot(WeaponSpecific.shotSound);
        }
        else
        {
            audios.PlayOneShot(WeaponSpecific.shotSound);
            if (FireEffect != null)
                FireEffect.Play();
        }
    }


}
