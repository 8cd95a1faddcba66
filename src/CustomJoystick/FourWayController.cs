using UnityEngine;

namespace CustomJoystick
{
public class FourWayController : MonoBehaviour 
{
    private Transform _mainCameraTransform;
    /// <summary>
    /// Index 0 is the starting candidate. The comparison is strict, so on a tie the earlier entry
    /// wins.
    /// </summary>
    private Vector3[] directionalVectors = { Vector3.forward, Vector3.back, Vector3.right, Vector3.left };

    void Awake()
    {
        _mainCameraTransform = Camera.main.transform; 
    }

    void Update () 
    {
        Vector3 inputVector = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), 0, CnControls.CnInputManager.GetAxis("Vertical"));
        // An idle stick means no movement this frame.
        if (inputVector.sqrMagnitude < 0.00001f) return;

        Vector3 fourWayVector = directionalVectors[0];
        float dot = Vector3.Dot(inputVector, fourWayVector);

        // We are going to find the actual four-way direction we're going in by finding the Dot product of the input
        // vector with all four of our directional vectors and take the one with the highest dot product.
        for (int i = 1; i < directionalVectors.Length; i++) 
        {
            float subDot = Vector3.Dot(inputVector, directionalVectors[i]);
            if (subDot > dot)
            {
                fourWayVector = directionalVectors[i];
                dot = subDot;
            }
        }

        // The result is turned from camera-local into world space, then flattened and renormalised,
        // giving one unit per second.
        Vector3 convertedVector = _mainCameraTransform.TransformDirection(fourWayVector);
        convertedVector.y = 0;
        convertedVector.Normalize();

        transform.position += (convertedVector * Time.deltaTime);
    }
}
}
