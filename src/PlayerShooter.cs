/*
 * Runs the player's firing each time UpdatePlayerShooter is called. Nothing happens while the
 * player is in a car or an object. A timed reload blocks shooting. Otherwise the weapon state
 * picks a melee hit, a build gun use, or shots, and the shoot animation follows the held button.
 * isMine tells the weapon whether this is the local or single player's copy.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerShooter : MonoBehaviour
{
	public PlayerSetup s_PlayerSetup;
	public GameObject m_impactPrefab;
	public bool b_friendlyFire;
	[HideInInspector]
	public WeaponFunction WeaponPlayerFunction;

	//Время перезарядки и пауза между выстрелами автомата
	const float ReloadTime = 1.5f;
	const float AutomateFireRate = 0.1f;
	float nextFireTime;
	float reloadEndTime;
	WeaponFunction reloadingWeapon;
	BuildGun s_BuildGun;

	public void UpdatePlayerShooter ()
	{
		WeaponFunction weapon = WeaponPlayerFunction;
		if (weapon == null || s_PlayerSetup.m_InCar || s_PlayerSetup.b_InObject)
			return;
		bool isMine = s_PlayerSetup.photonView.isMine || Manager.Instance.single;
		bool held = CrossPlatformInputManager.GetButton ("Fire1");

		//Перезарядка по кнопке, если магазин не полный
		if (CrossPlatformInputManager.GetButtonDown ("Reload") && weapon.CheackBolets ())
			weapon.anim.SetBool ("Reload_b", true);

		//Пока идёт перезарядка - не стреляем, по её окончании заполняем магазин
		if (weapon.anim != null && weapon.anim.GetBool ("Reload_b"))
		{
			// The 1.5 s timer starts the first time this weapon is seen reloading. For example, if
			// the reload starts at t=10, the magazine refills on the first call at or after
			// t=11.5.
			if (reloadingWeapon != weapon)
			{
				reloadingWeapon = weapon;
				reloadEndTime = Time.time + ReloadTime;
			}
			else if (Time.time >= reloadEndTime)
			{
				reloadingWeapon = null;
				weapon.ReloadingWeapon ();
			}
			weapon.IsShooting (false);
			s_PlayerSetup.anim.SetBool ("Shoot_b", false);
			return;
		}
		// Once the reload flag is off, clearing this makes the next reload start a fresh timer.
		reloadingWeapon = null;

		bool pressed = CrossPlatformInputManager.GetButtonDown ("Fire1");
		switch (s_PlayerSetup.s_WeaponState)
		{
		case PlayerSetup.WeaponState.Melle:
			if (pressed)
				weapon.MelleAttack (isMine);
			break;
		case PlayerSetup.WeaponState.BuildGun:
			if (pressed)
			{
				if (s_BuildGun == null)
					s_BuildGun = s_PlayerSetup.GetComponent<BuildGun> ();
				s_BuildGun.BuilldGun ();
			}
			break;
		// Automatic fire repeats at most every 0.1 s while the button is held. Every shot calls
		// both Fire and FireShotGun.
		default:
			//Автомат стреляет, пока кнопка зажата, остальное оружие - по нажатию
			if (s_PlayerSetup.s_WeaponState == PlayerSetup.WeaponState.Automate ? held && Time.time >= nextFireTime : pressed)
			{
				nextFireTime = Time.time + AutomateFireRate;
				weapon.Fire (isMine);
				weapon.FireShotGun (isMine);
			}
			break;
		}
		weapon.IsShooting (held);
		s_PlayerSetup.anim.SetBool ("Shoot_b", held);
	}

	public void ReloadWhenChangeWeapon ()
	{
		// Dropping the tracked weapon makes any later reload start its timer anew.
		reloadingWeapon = null;
		if (WeaponPlayerFunction != null)
			WeaponPlayerFunction.ReloadWhenChangeWeapon ();
	}

	//След от пули на поверхности, повернутый по нормали
	public void HitImpact (RaycastHit hit)
	{
		GameObject impact = Instantiate (m_impactPrefab, hit.point, Quaternion.LookRotation (hit.normal));
		Destroy (impact, 3f);
	}
}
