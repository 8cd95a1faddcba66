// Stand-in for the motorbike controller package (not the real package): rides its rigidbody from the axes, turns its wheels, leans the rider.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class BikeControl : MonoBehaviour
{
    public Transform[] wheels = new Transform[0];
    public float steer;
    Rigidbody body;
    float wheelAngle;

    void Awake() { body = GetComponent<Rigidbody>(); }

    void FixedUpdate()
    {
        steer = CrossPlatformInputManager.GetAxis("Horizontal");
        RCC_CarControllerV3.Drive(body, CrossPlatformInputManager.GetAxis("Vertical"), steer, 120f, 10f, 80f);
        wheelAngle += Vector3.Dot(body.velocity, transform.forward) * Time.fixedDeltaTime * Mathf.Rad2Deg / 0.35f;
        SerialiseWheelRotate(wheelAngle);
    }

    public void SerialiseWheelRotate(float angle)
    {
        foreach (Transform w in wheels) w.localRotation = Quaternion.Euler(angle, 0f, 0f);
    }
}

public class BikeAnimation : MonoBehaviour
{
    public Transform[] IKPoints;
    public float RestTime = 2f;
    public BikeControl myBike;
    public AudioClip crashSound;
    public Transform eventPoint;

    Quaternion rest;

    void Awake() { rest = transform.localRotation; }

    void Update()
    {
        if (myBike != null)
            transform.localRotation = rest * Quaternion.Euler(0f, 0f, myBike.enabled ? -myBike.steer * 20f : 0f);
    }
}
