/*
 * Empty behaviour: its Start and Update do nothing.
 */
using UnityEngine;

public class SortLayer : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
