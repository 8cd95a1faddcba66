/*
 * Keeps one player alive in the scene. On Awake it publishes itself as the static runtime
 * instance, fills unassigned references by searching the scene, and spawns the player prefab at
 * the spawn transform. Each new player is handed to the UI, camera and, if present, radar, and
 * OnAddPlayer fires. When the player's destroy action runs, those parts drop it, OnDestroyPlayer
 * fires, and a replacement spawns three seconds later, so the cycle repeats.
 */
using System;
using BelvaLia.InputModel;
using BelvaLia.Radar;
using UnityEngine;
using UnityEngine.UI;

namespace BelvaLia.Controllers
{
	public class GameController : MonoBehaviour {
		public static GameController runtime;

		public Transform PlayerPrefab;
		public Transform PlayerInstancePosition;
		private PlayerController playerController;

		public Action<PlayerController> OnAddPlayer;
		public Action<PlayerController> OnDestroyPlayer;

		[Header("Controllers")]
		public UIGameController UiGameController;
		public InputController InputController;
		public FollowTargetCamera FollowTargetCamera;
		public RadarSystem RadarSystem;

		private void Awake () {
			Initialize ();
		}

		private void Initialize()
		{
			// Set first so other components can reach this controller through the static field.
			runtime = this;

			if (!UiGameController)
			{
				UiGameController = FindObjectOfType<UIGameController>();
			}

			if (!InputController)
			{
				InputController = FindObjectOfType<InputController>();
			}

			if (!FollowTargetCamera)
			{
				FollowTargetCamera = FindObjectOfType<FollowTargetCamera>();
			}

			if (!RadarSystem)
			{
				RadarSystem = FindObjectOfType<RadarSystem>();
			}

			// Without a spawn point, players appear at this object's own position and rotation.
			if (!PlayerInstancePosition)
			{
				PlayerInstancePosition = transform;
			}

			CreateNewPlayer();
		}

		public void CreateNewPlayer()
		{
			Transform player = Instantiate(PlayerPrefab);
			player.position = PlayerInstancePosition.position;
			player.rotation = PlayerInstancePosition.rotation;

			// GetComponent yields null when the prefab lacks a PlayerController; SetPlayer then
			// returns early and nothing is wired to the spawned object.
			SetPlayer(player.GetComponent<PlayerController>());
		}

		void SetPlayer(PlayerController player)
		{
			if (player == null)
			{
				return;
			}

			playerController = player;
			playerController.OnDestroyAction += DestroyPlayer;
			playerController.InputController = InputController;

			// UI and camera are used without checks, so both must exist; only the radar is
			// optional.
			UiGameController.SetPlayer(playerController);
			FollowTargetCamera.SetPlayer(playerController);

			if (RadarSystem)
			{
				RadarSystem.SetPlayer(playerController);
			}

			if (OnAddPlayer != null)
			{
				OnAddPlayer(playerController);
			}
		}

		void DestroyPlayer(AdventureBehaviour player)
		{
			// Detached so the handler is not kept on the destroyed player.
			player.OnDestroyAction -= DestroyPlayer;

			UiGameController.DeletePlayer(playerController);
			FollowTargetCamera.DeletePlayer(playerController);

			if (RadarSystem)
			{
				RadarSystem.DeletePlayer(playerController);
			}

			if (OnDestroyPlayer != null)
			{
				OnDestroyPlayer(playerController);
			}

			// Invoke finds the method by its name string, so renaming CreateNewPlayer would
			// quietly stop respawning.
			Invoke("CreateNewPlayer", 3f);
		}
	}
}
