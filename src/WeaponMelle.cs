using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class WeaponMelle : WeaponFunction
{
	public AudioSource AudiosSourceMelle;
	public WeaponMelleSpecifitaion MelleSpecifitaion;
	public AudioClip MelleSound;
	public override void MelleAttack(bool isMine)
	{
		if (isMine || Manager.Instance.single)
		{
			Ray raycastRay = new Ray(m_camera.position - Vector3.up * 0, m_camera.transform.forward);
			AudiosSourceMelle.PlayOneShot(MelleSound);
			// Cast out a ray straight from the camera to the center of the screen and find out if it hits any objects.
			RaycastHit hit;
			if (Physics.Raycast(raycastRay, out hit, MelleSpecifitaion.Radious))
			{
				if (hit.transform.gameObject != transform.gameObject && hit.transform.tag == "Player")
				{
					ObjectDamage(hit,MelleSpecifitaion.Damage);
				}
			}
		}
		else
			AudiosSourceMelle.PlayOneShot(MelleSound);
	}
	public override void SetWeaponAudioAttack(int skins)
	{
		MelleSound = WeaponSkins[skins].FireClip;
	}
}
