/*
 * Connects input to physics for one player. On Start it subscribes to the input controller's
 * action event and replaces the assigned physics model with an instance parented under this
 * object. Each fixed step runs that model's physics, and key actions are forwarded to it.
 * Networked copies that this client does not own skip both. Destroying the object unsubscribes
 * from input.
 */
using System.Collections.Generic;
using BelvaLia.InputModel;
using BelvaLia.PhysicsModel;
using UnityEngine;

namespace BelvaLia.Controllers
{
	/// <summary>
	/// Player controller. Input data -> PHysicsModel
	/// </summary>
	[RequireComponent(typeof(Rigidbody))]
	public class PlayerController : AdventureBehaviour {
		public InputController InputController;
		public PlayerPhysicsModel PhysicsModel;

		// Initialisation default controller
		private void Start () {
			Initialize ();
		}

		// Processing physics objects
		void FixedUpdate () {
			// Only the owner, or any object when offline or outside a room, simulates physics.
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && !photonView.isMine)
			{
				return;
			}

			Processing ();
		}

		protected virtual void Initialize()
		{
			if (InputController == null)
			{
				// Falls back to the shared runtime input controller when none is assigned.
				InputController = InputController.runtime;
			}

			InputController.AcionPressed += OnKeyPressed;

			// The field is then pointed at the instance, so later calls change the copy and not
			// the assigned original.
			PlayerPhysicsModel model = Instantiate(PhysicsModel);
			model.gameObject.transform.parent = this.transform;
			PhysicsModel = model;
		}

		protected virtual void Processing()
		{
			if (PhysicsModel != null)
			{
				PhysicsModel.ProcessingPhysics ();
			}
		}

		protected virtual void OnKeyPressed(List<ActionCode> actionCodes)
		{
			// Remote copies in a networked room take no local input.
			if (PhotonNetwork.room != null && !PhotonNetwork.offlineMode && !photonView.isMine)
			{
				return;
			}

			if (PhysicsModel != null)
			{
				PhysicsModel.ApplyPhysicActions (actionCodes);
			}
		}

		protected override void OnDestroyObject()
		{
			base.OnDestroyObject();

			if (InputController != null)
			{
				InputController.AcionPressed -= OnKeyPressed;
			}
		}
	}
}
