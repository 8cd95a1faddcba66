/*
 * Base weapon behaviour plus its serializable data classes. ChangeWeapon makes this weapon the
 * player's current one, mapping WeaponStatus onto PlayerSetup's state enum by number and setting
 * the animator weapon type and body pose. SetActiveWeapon hides the weapon again. SetWeaponSkin
 * shows one skin and its UI sprite, and ObjectDamage applies hit damage either by RPC to all
 * clients or directly in single-player. The other virtual methods are empty hooks for subclasses.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;
#region SerializableClass
[System.Serializable]
public class WeaponSpecification
{
	public float Damage;
	public int boletsMax;
	public int boletsСurent;
	public AudioClip shotSound;
}
[System.Serializable]
public class WeaponMelleSpecifitaion
{
	public float Damage;
	public float Radious;
}
[System.Serializable]
public class WeaponSkins
{
	public GameObject SkinGameobject;
	public Sprite SkinSprite;
	public AudioClip FireClip;

}
#endregion SerializableClass

public class WeaponFunction : MonoBehaviour
{
	/// <summary>
	/// The cast in ChangeWeapon relies on PlayerSetup.WeaponState having the same member order.
	/// </summary>
	public enum WeaponState
    {
		GravyGun,
		Automate,
		Pistol,
		Sniper,
		Bazooka,
		Melle,
		BuildGun
    }

	public WeaponState WeaponStatus;

	public WeaponPositionFPC PositionFpc;
	public WeaponPostion3thPerson Postion3ThPerson;
	public Image WeaponImageUi;
	public Image WeaponChangeImageUI;
	public Text BulletsUiText;
	public int NumberAnimation;
	public float WeaponRotate;
	public float Head_Horizontal;
	public float Body_Vertical;
	public float Body_Horizontal;
	public WeaponSkins[] WeaponSkins;
	[HideInInspector]
	public Transform m_camera;
	public Animator anim;
	void Start()
	{
		// Cached once at Start from the local player setup, for subclasses to cast rays from.
		m_camera = Manager.Instance.PlayerSetup.s_RigidibodyFPSController.cam.transform;
	}
	public void SetWeaponSkin(int skins)
    {
		for (int i = 0; i < WeaponSkins.Length; ++i)
		{
			// Every skin is hidden first and only index skins is shown, so an out-of-range index
			// leaves all skins hidden.
			if (WeaponSkins[i].SkinGameobject.activeSelf)
				WeaponSkins[i].SkinGameobject.SetActive(false);

				if (i == skins)
				{
					WeaponSkins[i].SkinGameobject.SetActive(true);
					// Both UI images are set only when WeaponImageUi exists, so
					// WeaponChangeImageUI must be assigned alongside it.
					if (WeaponImageUi != null)
					{
						WeaponImageUi.sprite = WeaponSkins[i].SkinSprite;
						WeaponChangeImageUI.sprite = WeaponSkins[i].SkinSprite;
					}

					if (WeaponStatus == WeaponState.Melle)
						SetWeaponAudioAttack(i);
				}
				
		}

	}
	public virtual void SetWeaponAudioAttack(int skins)
    {
		
	}
	public virtual void ChangeWeapon(PlayerSetup _playerSetup, int CurrentWeapon)
	{
		_playerSetup.s_WeaponState = (PlayerSetup.WeaponState)WeaponStatus;
		// Switching to any weapon other than GravyGun drops whatever the gravity gun holds.
		if (WeaponStatus != WeaponState.GravyGun)
			_playerSetup.s_PlayerGravyGun.DropObject(false);
		else
			_playerSetup.anim.SetBool("Shoot_b", false);

		_playerSetup.m_CurrentWeapon = CurrentWeapon;
		_playerSetup.s_PlayerShooter.WeaponPlayerFunction = this;
		gameObject.SetActive(true);
		if (WeaponImageUi != null)
			WeaponImageUi.enabled = true;

		// For the owner or in single-player, this sets the weapon animation and turns the
		// first-person model by WeaponRotate. Melee uses the stored body offsets, and every other
		// weapon uses zero.
		if (_playerSetup.photonView.isMine || Manager.Instance.single)
		{
			_playerSetup.anim.SetInteger("WeaponType_int", NumberAnimation);

			if (_playerSetup.s_WeaponState == PlayerSetup.WeaponState.Melle)
			{
				SetBodyAnim(Body_Vertical, Body_Horizontal, _playerSetup);
			}
			else
				SetBodyAnim(0, 0, _playerSetup);
			_playerSetup.c_FPSControl.FirstPersonChar.transform.localRotation = Quaternion.Euler(0, WeaponRotate, 0);
		}
		// For remote players whose third-person model is active, the choice is reversed: melee
		// zeroes the body offsets and other weapons use them.
		if (!_playerSetup.photonView.isMine)
		{
			if (!_playerSetup.c_ThirdControl.ThirdPersonChar.activeSelf)
				return;
			if (_playerSetup.s_WeaponState == PlayerSetup.WeaponState.Melle)
			{
				SetBodyAnim(0, 0, _playerSetup);
			}
			else
				SetBodyAnim(Body_Vertical, Body_Horizontal, _playerSetup);
		}
	}

	public virtual void ReloadingWeapon()
    {

    }
	public virtual void ReloadWhenChangeWeapon()
	{
	}

	void SetBodyAnim(float bodyVeritcal, float bodyHorizontal, PlayerSetup _playerSetup)
	{
		_playerSetup.anim.SetFloat("Body_Vertical_f", bodyVeritcal);
		_playerSetup.anim.SetFloat("Body_Horizontal_f", bodyHorizontal);
	}
	public void SetActiveWeapon()
	{
		gameObject.SetActive(false);
		if (WeaponImageUi != null)
			WeaponImageUi.enabled = false;
	}

	public virtual void Fire(bool isMine)
	{

	}
	public virtual void FireShotGun(bool isMine)
	{

	}
	public virtual void MelleAttack(bool isMine)
	{

	}
	public virtual void IsShooting(bool shoting)
	{
	}

	public void ObjectDamage(RaycastHit hit, float damage)
	{

		Health target = hit.transform.GetComponent<Health>();
		// The hit object must carry a Health component, and damage is only applied while it has HP
		// left.
		if (target.currentHP > 0)
		{
			// Online, TakeDamage runs on every client through the RPC. Offline, it is called
			// directly.
			if (!Manager.Instance.single)
				target.photonView.RPC("TakeDamage", PhotonTargets.All, damage, hit.point);
			else
				target.TakeDamage(damage, hit.point);
		}
	}
	public virtual void RefreshBolets(){
    }
	public virtual bool CheackBolets()
    {
		return false;
    }

}
