/*
 * Turns a set of particle systems off at zero engine value and back on otherwise, switching their
 * game objects as a group.
 */
using UnityEngine;

namespace BelvaLia.Controllers
{
	public class ExhaustController : MonoBehaviour {
		public ParticleSystem[] Exhaust;

		public void VisualizeExhaustAir(float engineValue)
		{
			if (Exhaust == null || Exhaust.Length == 0)
			{
				return;
			}

			// Only an exact zero hides them; for any other value the first system's state stands
			// for the group, so they are switched on only when it is off.
			if (engineValue == 0f)
			{
				foreach (var item in Exhaust)
				{
					item.gameObject.SetActive(false);
				}
			}
			else if (!this.Exhaust[0].gameObject.activeSelf)
			{
				foreach (var item in Exhaust)
				{
					item.gameObject.SetActive(true);
				}
			}
		}
	}
}
