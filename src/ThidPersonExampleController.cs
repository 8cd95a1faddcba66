/*
 * Each frame, moves a CharacterController along the stick input taken relative to the main camera
 * and flattened onto the ground plane, at MovementSpeed. It turns the object to face the direction
 * of travel and always adds Physics.gravity.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class ThidPersonExampleController : MonoBehaviour 
{
    private Transform _mainCameraTransform;								
    private Transform _transform;												
    private CharacterController _characterController;			

    public float MovementSpeed = 10f;

    private void OnEnable() 
    {
        _mainCameraTransform = Camera.main.GetComponent<Transform>();
        _characterController = GetComponent<CharacterController>();
        _transform = GetComponent<Transform>();
    }

    public void Update() 
    {
        // Vertical fills y, so after TransformDirection it reaches the ground plane only through
        // the horizontal part of the camera's up direction.
        Vector3 inputVector = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
        Vector3 movementVector = Vector3.zero;
        if (inputVector.sqrMagnitude > 0.001f) 
        {
            movementVector = _mainCameraTransform.TransformDirection(inputVector);
            movementVector.y = 0;
            movementVector.Normalize();
            movementVector *= MovementSpeed;
            _transform.forward = movementVector;
        }
        // Gravity is added as a fixed velocity each frame rather than accumulated, so falling
        // speed stays at |gravity| units per second.
        movementVector += Physics.gravity;
        _characterController.Move(movementVector* Time.deltaTime);
    }
}
