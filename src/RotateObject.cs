using UnityEngine;

public class RotateObject : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () {
		// The new angle is taken from the current z angle and scaled by frame time.
		transform.localRotation = Quaternion.EulerAngles(0,0,transform.localRotation.eulerAngles.z * 10 * Time.deltaTime);
	}
}
