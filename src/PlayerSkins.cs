/*
 * Copies template settings onto a player's skin variants. SetPlayerShoot wires and enables the
 * PlayerShooter on one chosen skin object. SetBikeAnimation copies bike IK, timing and crash
 * settings into each BikeAnimation and fills the bike's PlayerSkins array.
 */
using UnityEngine;

public class PlayerSkins : MonoBehaviour
{

	public GameObject[] PlayerSkinsObjects;
	public BikeAnimation[] BikeAnimations;
	PlayerShooter currentPlayerShooter;
	public int currentSkins = 0;
	public void SetPlayerShoot(PlayerShooter s_playerShoot, int currentPlayer)
	{

		currentPlayerShooter = PlayerSkinsObjects[currentPlayer].GetComponent<PlayerShooter>();
		currentPlayerShooter.s_PlayerSetup = s_playerShoot.s_PlayerSetup;
		currentPlayerShooter.m_impactPrefab = s_playerShoot.m_impactPrefab;
		currentPlayerShooter.b_friendlyFire = s_playerShoot.b_friendlyFire;
		currentPlayerShooter.enabled = true;


	}



	public void SetBikeAnimation(BikeAnimation s_bikeAnim, BikeFunction bikeFunct)
	{
		// The new array has one slot per BikeAnimation, and slot i takes PlayerSkinsObjects[i], so
		// PlayerSkinsObjects needs at least as many entries.
		bikeFunct.PlayerSkins = new GameObject[(BikeAnimations.Length)];
		for (int i = 0; i < BikeAnimations.Length; ++i)
		{
			BikeAnimations[i].IKPoints = s_bikeAnim.IKPoints;
			BikeAnimations[i].RestTime = s_bikeAnim.RestTime;
			BikeAnimations[i].myBike = s_bikeAnim.myBike;
			BikeAnimations[i].crashSound = s_bikeAnim.crashSound;
			BikeAnimations[i].eventPoint = s_bikeAnim.eventPoint;
			bikeFunct.PlayerSkins[i] = PlayerSkinsObjects[i].gameObject;
		}
	}


}
