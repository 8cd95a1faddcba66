using UnityEngine;

namespace Examples.Scenes.TouchpadCamera
{
    /// <summary>
    /// Вращение камеры вокруг Origin обьекта.
    /// Подразумевается, что тач панелью управлять
    /// </summary>
    public class RotateCamera : MonoBehaviour
    {
        //Точка трансформа вокруг которой будет вращаться камера
        public Transform OriginTransform;

        //Скорость вращения камеры
        public float RotationSpeed = 15f;

        public void Update()
        {
            float horizontalAxis = CnControls.CnInputManager.GetAxis("Horizontal");
            // Rotate defaults to local space, so this spins about OriginTransform's own up axis.
            // Full stick gives RotationSpeed degrees per second.
            OriginTransform.Rotate(Vector3.up, horizontalAxis * Time.deltaTime * RotationSpeed);
        }
    }
}
