// Stand-in for Realistic Car Controller (not the real package): a small rigidbody driving model, settings, a following car camera.
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class RCC_CarControllerV3 : MonoBehaviour
{
    const float MaxSpeed = 160f, Acceleration = 8f, SteerRate = 60f;
    public bool canControl = true;
    public float speed;
    Rigidbody body;

    void Awake() { body = GetComponent<Rigidbody>(); }

    void FixedUpdate()
    {
        speed = Drive(body, canControl ? CrossPlatformInputManager.GetAxis("Vertical") : 0f,
            canControl ? CrossPlatformInputManager.GetAxis("Horizontal") : 0f, MaxSpeed, Acceleration, SteerRate);
    }

    // Pushes the body along its forward axis and turns it while it rolls; returns the speed in km/h.
    internal static float Drive(Rigidbody body, float gas, float steer, float maxKmh, float accel, float steerRate)
    {
        Transform t = body.transform;
        float forward = Vector3.Dot(body.velocity, t.forward);
        if (Mathf.Abs(forward) * 3.6f < maxKmh || gas * forward < 0)
            body.velocity += t.forward * gas * accel * Time.fixedDeltaTime;
        if (Mathf.Abs(forward) > 0.5f)
        {
            Quaternion turn = Quaternion.Euler(0f, steer * steerRate * Mathf.Sign(forward) * Time.fixedDeltaTime, 0f);
            t.rotation = t.rotation * turn;
            body.velocity = turn * body.velocity;
        }
        return body.velocity.magnitude * 3.6f;
    }
}

public class RCC_Settings
{
    public enum BehaviorType { Simulator, Racing, SemiArcade, Drift, Fun, Custom }
    public static RCC_Settings Instance { get; } = new RCC_Settings();
    public BehaviorType behaviorType;
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}

public class RCC_Camera : MonoBehaviour
{
    public Transform playerCar;
    public Camera cam;

    // Takes the car now: the rig jumps to it; cam keeps its local offset (the car's camera pivot).
    public void GetPlayerCar()
    {
        transform.position = playerCar.position;
        transform.rotation = Quaternion.Euler(0f, playerCar.eulerAngles.y, 0f);
    }

    void LateUpdate()
    {
        if (playerCar == null) return;
        transform.position = playerCar.position;
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0f, playerCar.eulerAngles.y, 0f), Time.deltaTime * 5f);
    }
}

public class RCC_DashboardColors : MonoBehaviour
{
}
