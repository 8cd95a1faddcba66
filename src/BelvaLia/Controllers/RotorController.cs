using UnityEngine;

namespace BelvaLia.Controllers
{
	public class RotorController : MonoBehaviour
	{
		public float RotarSpeed;

		// Spins the rotor around its own up axis, RotarSpeed degrees per second
		void Update()
		{
			transform.Rotate(0, RotarSpeed * Time.deltaTime, 0);
		}
	}
}
