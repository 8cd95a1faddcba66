/*
 * Drives a helicopter's engine and visuals. Held buttons start coroutines that ramp engine force
 * up or down in small steps every 0.01 seconds, and each step and each physics step push the force
 * into rotor speeds, sound pitch and exhaust. The owner sends the force over the network, and
 * remote copies apply it through a separate visual path. The two flags keep the ramps exclusive:
 * starting one ends the other's loop.
 */
using System.Collections;
using System.Collections.Generic;
using BelvaLia.PhysicsModel;
using BelvaLia.Weapons;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace BelvaLia.Controllers
{
	public class HelicopterPlayerController : PlayerController
	{
		public DustAirController DustAirController;
		public ExhaustController ExhaustController;
		public HelicopterSoundController HelicopterSound;
		public RotorController MainRotorController;
		public RotorController TwoMainRotorController;
		public RotorController SubRotorController;
		public WeaponController WeaponController;

		public HelicopterPhysicsModel model;
		public bool EngineStart = false;
		public bool EngineStop = true;

		/// <summary>
		/// Copy of engine force that is sent to, or received from, the network.
		/// </summary>
		public float _engineForceMultyplayer = 0.0f;

		public void Update()
		{
			// Remote copies in a networked room skip input; their visuals come from
			// OnPhotonSerializeView.
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && !photonView.isMine)
			{
				return;
			}

			 // GetButton stays true while held, so the flag guards keep a ramp from restarting on
			 // every frame.
			 if (CrossPlatformInputManager.GetButton("EngineStart") && EngineStart != true)
			{
				Debug.Log("EngineStart");
				StopCoroutine("IEEngineStart");
				StartCoroutine("IEEngineStart");
			}

			if (CrossPlatformInputManager.GetButton("EngineStop") && EngineStop == true)
			{
				Debug.Log("EngineStop");
				StopCoroutine("IEEngineStop");
				StartCoroutine("IEEngineStop");
			}
		}

		private IEnumerator IEEngineStart()
		{
			// EngineStop set to true ends a running ramp-down loop on its next check.
			EngineStop = true;
			EngineStart = true;
			yield return new WaitForSeconds(0.0f);
			// model stays null until Visualize has run, which Processing does on each physics
			// step; before that the ramp ends at once.
			if (model == null)
				yield break;
			while (EngineStart == true)
			{
				yield return new WaitForSeconds(0.01f);
				model.engineForce += model.settings.EngineUpStep;
				_engineForceMultyplayer = model.engineForce;

				Visualize();

				// The ramp goes on until force passes the maximum, so it can stop one step above
				// it.
				if (model.EngineForce > model.settings.EngineForceMax)
				{
					EngineStart = false;
				}
			}
		}

		private IEnumerator IEEngineStop()
		{
			// EngineStart set to false ends a running ramp-up loop.
			EngineStart = false;
			EngineStop = false;
			yield return new WaitForSeconds(0.0f);
			if (model == null)
				yield break;
			while (EngineStop == false)
			{
				yield return new WaitForSeconds(0.01f);
				model.engineForce -= model.settings.EngineDownStep;
				_engineForceMultyplayer = model.engineForce;
				model.currentHeightForce -= model.settings.EngineDownStep;

				Visualize();

				// Once force drops below zero, force and height force are set to zero and the loop
				// ends.
				if (model.EngineForce < 0)
				{
					model.engineForce = 0;
					model.currentHeightForce = 0;
					EngineStop = true;
					Visualize();
				}
			}
		}

		public void ExitHelicopter()
		{
			if (photonView.isMine || Manager.Instance.single)
			{
				StopCoroutine("IEEngineStop");
				StartCoroutine("IEEngineStop");
			}
		}

		protected override void Processing()
		{
			base.Processing();
			Visualize();
		}

		private void Visualize()
		{
			// Lazy cast; it throws if PhysicsModel is not a HelicopterPhysicsModel.
			if (model == null)
			{
				model = (HelicopterPhysicsModel) PhysicsModel;
			}

			if (MainRotorController != null)
			{
				// Main rotors spin at twice the tail rotor rate: force 2 gives 80 for the main
				// rotors and 40 for the tail.
				MainRotorController.RotarSpeed = model.EngineForce * 40;
			}

			if (TwoMainRotorController != null)
			{
				TwoMainRotorController.RotarSpeed = model.EngineForce * 40;
			}

			if (SubRotorController != null)
			{
				SubRotorController.RotarSpeed = model.EngineForce * 20;
			}

			if (MainRotorController != null)
			{
				HelicopterSound.ProgressAudio(model.EngineValue);
			}

			if (ExhaustController != null)
			{
				ExhaustController.VisualizeExhaustAir(model.EngineValue);
			}
		}

		public void VisualiseAudioEffect()
		{
			if (MainRotorController != null)
			{
				MainRotorController.RotarSpeed = _engineForceMultyplayer * 40;
			}

			if (TwoMainRotorController != null)
			{
				TwoMainRotorController.RotarSpeed = _engineForceMultyplayer * 40;
			}

			if (SubRotorController != null)
			{
				SubRotorController.RotarSpeed = _engineForceMultyplayer * 20;
			}

			if (MainRotorController != null)
			{
				HelicopterSound.ProgressAudio(_engineForceMultyplayer / 60);
			}
		}

		protected override void Initialize()
		{
			base.Initialize ();

			PhysicsModel.InitializeModel (this.transform);
		}

		protected override void OnKeyPressed(List<ActionCode> actionCodes)
		{
			base.OnKeyPressed(actionCodes);

			if (WeaponController)
			{
				WeaponController.ApplyPhysicActions(actionCodes);
			}
		}

		public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
		{
			if (stream.isWriting)
			{
				// we own this player: send the others our data
				stream.SendNext(_engineForceMultyplayer);
			}
			else
			{
				// network player, receive data
				this._engineForceMultyplayer = (float)stream.ReceiveNext();
				// Remote copies drive rotors and sound from the received force alone, without a
				// physics model.
				VisualiseAudioEffect();
			}
		}
	}
}
