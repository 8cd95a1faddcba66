/*
 * Each physics step, copies the main camera's facing and field of view onto this camera whenever a
 * main camera exists.
 */
using UnityEngine;

public class SkyboxCamera : MonoBehaviour
{

	private Camera thisCamera;

	void Start()
	{
		thisCamera = GetComponent<Camera>();
	}

	void FixedUpdate()
	{
		Camera CM = Camera.main;
		if (CM != null)
		{
			transform.forward = CM.transform.forward;
			thisCamera.fieldOfView = CM.fieldOfView;

		}

	}
	private void FindCamera()
	{

	}
}
