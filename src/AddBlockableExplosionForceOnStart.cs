/*
 * On start, applies an explosion force from this position to each rigidbody whose collider lies
 * within radius and is the first thing a ray from here hits, so bodies behind other colliders get
 * no push.
 */
using UnityEngine;

public class AddBlockableExplosionForceOnStart : MonoBehaviour {
public float upwardsModifier;
public ForceMode forceMode;
public float force = 100f;
public float radius = 5f;
	// Use this for initialization
	void Start () {
		foreach (Collider collider in Physics.OverlapSphere (transform.position, radius)) {
			RaycastHit hit;
			if (collider.GetComponent<Rigidbody> () != null)
				if (Physics.Raycast (transform.position, collider.transform.position - transform.position,
					out hit, Mathf.Infinity))
					if (hit.collider == collider)
						collider.GetComponent<Rigidbody> ().AddExplosionForce (force, transform.position, radius,
							upwardsModifier, forceMode);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
