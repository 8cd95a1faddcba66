using UnityEngine;

public class RotateObject : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update () {
		// The z angle advances by 10 degrees a second.
		transform.localRotation = Quaternion.Euler(0,0,transform.localRotation.eulerAngles.z + 10 * Time.deltaTime);
	}
}
