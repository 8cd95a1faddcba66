/*
 * Each frame sets the local rotation to look along the vector from target to this object, plus the
 * position offset.
 */
using UnityEngine;

public class RearLookAt : MonoBehaviour {
    public Transform target;
    public Vector3 position;

	// Update is called once per frame
	void Update () {
        var direction = transform.localPosition - target.localPosition;
        var rotation = Quaternion.LookRotation(direction + position);
        transform.localRotation = rotation;
        
	}
}
