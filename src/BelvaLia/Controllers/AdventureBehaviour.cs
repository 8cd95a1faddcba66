using System;

namespace BelvaLia.Controllers
{
	public class AdventureBehaviour : Photon.MonoBehaviour
	{
		public Action<AdventureBehaviour> OnDestroyAction;

		// Tells the subscribers that this object is gone
		protected virtual void OnDestroyObject()
		{
			if (OnDestroyAction != null)
			{
				OnDestroyAction(this);
			}
		}

		private void OnDestroy()
		{
			OnDestroyObject();
		}
	}
}
