/*
 * Spins the object about one local axis, chosen in the Inspector, by Speed degrees each frame.
 */
using UnityEngine;

public class RotateObjectXYZ : MonoBehaviour 
{
    public enum Axis
    {
        x,
        z,
        y
    }

    public Axis axis;
    public float Speed = 10;
 
    // Use this for initialization
    void Start () 
    {

    }
 
    // Update is called once per frame
    void Update ()
    {
        switch (axis)
        {
            case Axis.x:
                Quaternion AxisX = Quaternion.AngleAxis(Speed, Vector3.right);
                // Multiplying on the right applies the turn in local space. The step is per frame
                // rather than per second, so Speed 10 at 60 frames a second is 600 degrees a
                // second.
                transform.localRotation = transform.localRotation * AxisX;
                break;
            case Axis.y:
                Quaternion AxisY = Quaternion.AngleAxis(Speed, Vector3.up);
                transform.localRotation = transform.localRotation * AxisY;
                break;
            case Axis.z:
                Quaternion AxisZ = Quaternion.AngleAxis(Speed, Vector3.forward);
                transform.localRotation = transform.localRotation * AxisZ;
                break;
        }
    }
}
