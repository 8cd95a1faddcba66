/*
 * Fires one hitscan rifle shot per Fire call, bending the camera's forward ray by random spread
 * and then by upward recoil, and both grow with the shot count. The shots counter is state shared
 * by the methods: Fire raises it while IsShooting has set the shooting flag, and IsShooting(false)
 * or a reload puts it back to 1. Only the local or single-player copy spends ammo and raycasts,
 * while other copies just play the sound and muzzle flash.
 */
using UnityEngine;

public class WeaponRifle : WeaponShootOption
{
    public float dispersion;  // Разброс
    public float recoil;    // Отдача

    private bool isShooting;
    /// <summary>
    /// Index of the current shot in a burst, starting at 1; it feeds both the spread growth and the
    /// recoil offset.
    /// </summary>
    private int shots = 1;

    private float _dispersionCoeff = 1f; // Коэффициент разброса
    // Use this for initialization
    void Awake()
    {
        // Makes every rifle start with the spread coefficient at 1 until SetDispersionCoeff
        // changes it.
        SetDispersionCoeff(1f);
    }
    public override void Fire(bool isMine)
    {
        Debug.Log("FIre");
        if (isMine || Manager.Instance.single)
        {
            // An empty magazine only raises the reload animation flag and returns, so there is no
            // shot, sound or ammo change.
            if (WeaponSpecific.boletsСurent <= 0)
            {
                anim.SetBool("Reload_b", true);
                return;
            }

            // While the trigger is held, each call raises the count before aiming, so spread and
            // recoil already use the new value.
            if (isShooting)
            {
                shots += 1;
            }

            if (FireEffect != null)
            {
                FireEffect.Play();

            }
            Vector3 shootDirection = GetShotDirection(m_camera.forward, shots);
            Ray ray = new Ray(m_camera.position - Vector3.up * 0, shootDirection);
            WeaponSpecific.boletsСurent -= 1;
            audios.PlayOneShot(WeaponSpecific.shotSound);
            RaycastHit hit;

            // Anything further than WeaponRadious is not hit.
            if (Physics.Raycast(ray, out hit, WeaponRadious))
            {
                // Impact effects are drawn only on surfaces that are not items, vehicles, players
                // or the object named ShieldFieldDM.
                if (hit.transform.tag != "Item" && hit.transform.tag != "Car" && hit.transform.tag != "Player" && hit.transform.tag != "Helicopter" && hit.transform.tag != "Bike" && hit.transform.name != "ShieldFieldDM")
                {
                    Manager.Instance.PlayerSetup.s_PlayerShooter.HitImpact(hit);

                }


                // Hits on the rifle's own object are skipped, and players and the three vehicle
                // tags all take the same Damage.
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

            }

        }
        else
        {
            // Non-local copies give only audio and a muzzle flash, with no raycast or ammo change.
            audios.PlayOneShot(WeaponSpecific.shotSound);
            if (FireEffect != null)
            {
                FireEffect.Play();

            }
        }
    }

    public override void ChangeWeapon(PlayerSetup _playerSetup, int CurrentWeapon)
    {
        base.ChangeWeapon(_playerSetup, CurrentWeapon);
    }

    public override void IsShooting(bool shoting)
    {
        // Releasing the trigger resets the count, so the next burst starts from the smallest
        // spread and recoil.
        if (shoting) { isShooting = true; } else { isShooting = false; shots = 1; }
    }

    public override void ReloadingWeapon()
    {
        Debug.Log("ReloadingWeapon");
        base.ReloadingWeapon();
        // Refilling the magazine through the base method also resets the burst counter.
        shots = 1;
    }
    /// <summary>
    /// Spread is added first and recoil second, and each step returns a renormalised vector.
    /// </summary>
    public Vector3 GetShotDirection(Vector3 cameraDirect, int shotNumber) // Метод вычисляющий направление луча
    {
        Vector3 shotDirection = cameraDirect;

        shotDirection = GetDispersion(shotDirection);    // добавляем разброс
        shotDirection = GetRecoil(shotDirection, shotNumber);    // добавляем отдачу
                                                                 // и возвращаем его обратно в вызывающий его метод
        return shotDirection;
    }
    private Vector3 GetDispersion(Vector3 shotDirection)    // Вычисляем вектор разброса
    {
        Vector3 randomDirecrion = (m_camera.up * UnityEngine.Random.Range(-1f, 1f) + m_camera.right * UnityEngine.Random.Range(-1f, 1f)).normalized;    // Получаем случайный вектор 
        // Growth factor: shot 1 gives 1.02, shot 5 gives 1.5 and shot 10 gives 3, so spread
        // triples by the tenth shot; it reads the shots field, not the shotNumber parameter.
        float coef = 1 + Mathf.Pow(shots, 2) / 50;  //Время через которое оружие становится максимально неточным 
        // Example: dispersion 5, coefficient 1 and shot 10 give an offset of length 5*1*3/100 =
        // 0.15, added to the unit forward vector before renormalising.
        Vector3 direction = dispersion * _dispersionCoeff * coef * randomDirecrion / 100;                                  //Раз за сколько метров луч отклоняется в сторону отдачи. Влияет на кучность
        return (shotDirection + direction).normalized;
    }
    private Vector3 GetRecoil(Vector3 shotDiretion, int shotNumber) // Вычисляем вектор отдачи
    {
        // Recoil rises linearly with the shot number: recoil 2 on shot 5 adds 0.1 along camera up.
        Vector3 direction = m_camera.up * recoil * shotNumber / 100;                                                   //Сила отдачи в экран
        return (shotDiretion + direction).normalized;                                                       
    }
    public void SetDispersionCoeff(float coefficient)   // Метод установки коэффициента разброса.
    {
        _dispersionCoeff = coefficient;
    }
}
