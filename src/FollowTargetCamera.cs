using UnityEngine;

public class FollowTargetCamera : MonoBehaviour
{
	public Transform Target;
	//child camera, placed at the vehicle's camera pivot
	public Camera m_CameraHeli;
	public float damping = 5.0f;

	void LateUpdate()
	{
		if (Target != null)
		{
			// The rig eases to the target and turns with its heading, so the camera stays behind it.
			transform.position = Vector3.Lerp(transform.position, Target.position, Time.deltaTime * damping);
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0, Target.eulerAngles.y, 0), Time.deltaTime * damping);
			m_CameraHeli.transform.LookAt(Target);
		}
	}
}
