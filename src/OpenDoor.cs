/*
 * Forwards a door state integer to the Animator parameter DoorOpenOrClose_int; setting it before
 * Awake has cached the Animator throws.
 */
using UnityEngine;

public class OpenDoor : MonoBehaviour
{
	private Animator anim;
	private int openOrCloseDoor = 0;
	void Awake()
	{
		anim = GetComponent<Animator>();
	}

	public int OpenOrCloseDoor_int {
		get { return openOrCloseDoor; }
		set {
			openOrCloseDoor = value;
			anim.SetInteger("DoorOpenOrClose_int", openOrCloseDoor);
		}
	}

	public void OpenOrCloseDoor(int CloseOpenDr)
	{
		this.OpenOrCloseDoor_int = CloseOpenDr;
	}
	
}
