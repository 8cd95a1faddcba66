/*
 * Turns this object toward a target each frame, either by easing the rotation or by snapping to
 * it.
 */
using UnityEngine;

public class LookAtTargetController : MonoBehaviour
{
	public Transform Target;
	public bool smooth = true;
	public float damping = 6.0f;

	// Use this for initialization
	void Start () {
	}

	void LateUpdate()
	{
		if (Target != null)
		{
			if (smooth)
			{
				Quaternion rotation = Quaternion.LookRotation(Target.position - transform.position);
				// Moves a fraction of the way each frame: with damping 6 at 60 frames per second,
				// about a tenth of the remaining angle.
				transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
			}
			else
			{
				transform.LookAt(Target);
			}
		}
	}
}
