/*
 * Shakes the camera: Shake sets an amplitude and restarts a timer that calls StopShaking, Update
 * jitters the local position while shaking, and every frame eases the camera back toward its
 * starting position.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	public static CameraShake Instance;

	Vector3 initialPosition;
	bool isShaking;
    float _amplitude = 0.1f;
    float[] rV = new float[] { -1, 1 };

	void Start()
	{
		Instance = this;
		initialPosition = this.transform.localPosition;
	}

    public void Shake(float amplitude, float duration)
	{
        _amplitude = amplitude;
		isShaking = true;
		CancelInvoke ();
		Invoke ("StopShaking", duration);
	}
	public void StopShaking()
	{
		isShaking = false;
	}
	void Update()
	{
		if(isShaking)
		{
            this.transform.localPosition += new Vector3(Random.Range (0, 2)==0?-1:1, Random.Range (0, 2)==0?-1:1, 0) * _amplitude;
		}
        // At 60 fps the lerp factor is 5/60 ≈ 0.083, so about 8% of the offset is removed each
        // frame.
        transform.localPosition = Vector3.Lerp(transform.localPosition, initialPosition, 5 * Time.deltaTime);
	}
}
