/*
 * Base for firearms that holds ammo data, audio, range and muzzle flash, and keeps the animator's
 * reload flag in step with the magazine count.
 */
using UnityEngine;

public class WeaponShootOption : WeaponFunction
{

    public WeaponSpecification WeaponSpecific;
       public AudioSource audios;


 
    //Радиус стрельбы
    public float WeaponRadious;

 
 
 
 
 
    //Создаем объект ParticleSystem для отображения вспышки дульного пламени 
    public ParticleSystem FireEffect;

 

    public override void ReloadingWeapon()
    {
        // Refills to the maximum and clears the reload flag; WeaponRifle also resets its shot
        // counter after calling this.
        WeaponSpecific.boletsСurent = WeaponSpecific.boletsMax;
        anim.SetBool("Reload_b", false);
    }

    public override void ReloadWhenChangeWeapon()
    {
        Debug.Log("ReloadWhenChangeWeapon");
        // Clears the shooting flag, then raises the reload flag only when the magazine is empty.
        anim.SetBool("Shoot_b", false);
        if (WeaponSpecific.boletsСurent <= 0)
        {
            anim.SetBool("Reload_b", true);
        }
        else if (WeaponSpecific.boletsСurent > 0)
        {
            anim.SetBool("Reload_b", false);
        }
    }

    public override bool CheackBolets()
    {
        // True whenever the magazine is below the maximum, meaning a reload would add ammo.
        if (WeaponSpecific.boletsСurent < WeaponSpecific.boletsMax)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public override void RefreshBolets()
    {
        // Refills like ReloadingWeapon but leaves the animator flags as they are.
        WeaponSpecific.boletsСurent = WeaponSpecific.boletsMax;
    }

}
