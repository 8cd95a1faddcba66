/*
 * Sets the audio pitch from the engine value, clamped to zero through MaxPitch: 1.5 gives 1.2,
 * -0.3 gives 0.
 */
using UnityEngine;

public class HelicopterSoundController : MonoBehaviour
{
	public AudioSource HelicopterSound;
	public float MaxPitch = 1.2f;

	public void ProgressAudio(float engineValue)
	{
		HelicopterSound.pitch = Mathf.Clamp(engineValue, 0, MaxPitch);
	}
}
