// Stand-in for Unity Standard Assets (not the real package): virtual input axes over Input, a rigidbody first-person controller, a 2D platformer mover, free-look camera, pause menu.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();
        // Registrations live as long as the statics holding them (Joystick, TouchPad); a reset zeroes their values.
        static CrossPlatformInputManager() { Host.Resetting += () => { foreach (VirtualAxis a in axes.Values) a.Update(0f); }; }

        public class VirtualAxis
        {
            public string name { get; private set; }
            public float GetValue { get; private set; }
            public VirtualAxis(string name) { this.name = name; }
            public void Update(float value) { GetValue = value; }
        }

        /// <summary>
        /// A second axis under the same name replaces the first here without a message, whereas the
        /// Standard Assets manager logs an error and keeps the axis already registered.
        /// </summary>
        public static void RegisterVirtualAxis(VirtualAxis axis) { axes[axis.name] = axis; }

        static bool Virtual(string name, out float v)
        {
            v = axes.TryGetValue(name, out VirtualAxis a) ? a.GetValue : 0f;
            return v != 0f;
        }

        public static float GetAxis(string name) { return Virtual(name, out float v) ? v : Input.GetAxis(name); }
        public static float GetAxisRaw(string name) { return Virtual(name, out float v) ? v : Input.GetAxisRaw(name); }
        public static bool GetButton(string name) { return Input.GetButton(name); }
        public static bool GetButtonDown(string name) { return Input.GetButtonDown(name); }
    }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    [Serializable]
    public class MouseLook
    {
        public float XSensitivity = 2f;
        public float YSensitivity = 2f;
        float pitch;

        public void LookRotation(Transform character, Transform camera)
        {
            character.localRotation *= Quaternion.Euler(0f, CrossPlatformInputManager.GetAxis("Mouse X") * XSensitivity, 0f);
            pitch = Mathf.Clamp(pitch - CrossPlatformInputManager.GetAxis("Mouse Y") * YSensitivity, -90f, 90f);
            camera.localRotation = Quaternion.Euler(pitch, 0f, 0f);
        }
    }

    [RequireComponent(typeof(Rigidbody))]
    public class RigidbodyFirstPersonController : MonoBehaviour
    {
        const float Speed = 8f, JumpSpeed = 5f;
        public Camera cam;
        public MouseLook mouseLook = new MouseLook();
        public bool m_Jump;
        Rigidbody body;

        void Awake() { body = GetComponent<Rigidbody>(); }

        void Update()
        {
            mouseLook.LookRotation(transform, cam.transform);
            if (!m_Jump) m_Jump = CrossPlatformInputManager.GetButtonDown("Jump");
        }

        void FixedUpdate()
        {
            Vector3 move = (transform.forward * CrossPlatformInputManager.GetAxis("Vertical") + transform.right * CrossPlatformInputManager.GetAxis("Horizontal")) * Speed;
            Vector3 v = body.velocity;
            // Ground contact is judged only by a vertical speed under 0.01 here, whereas the
            // Standard Assets controller finds the ground with a downward sphere cast.
            bool grounded = Mathf.Abs(v.y) < 0.01f;
            body.velocity = new Vector3(move.x, m_Jump && grounded ? JumpSpeed : v.y, move.z);
            m_Jump = false;
        }
    }
}

namespace UnityStandardAssets.Copy._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
        [SerializeField] float m_MaxSpeed = 10f;
        [SerializeField] float m_JumpSpeed = 8f;
        bool m_FacingRight = true;

        /// <summary>
        /// Takes no crouch flag and moves a 3D Rigidbody, or the transform when there is none,
        /// whereas the Standard Assets version takes move, crouch and jump and drives a
        /// Rigidbody2D.
        /// </summary>
        public void Move(float move, bool jump)
        {
            Rigidbody body = GetComponent<Rigidbody>();
            if (body == null)
                transform.position += Vector3.right * move * m_MaxSpeed * Time.fixedDeltaTime;
            else
                body.velocity = new Vector3(move * m_MaxSpeed, jump && Mathf.Abs(body.velocity.y) < 0.01f ? m_JumpSpeed : body.velocity.y, 0f);
            if (move > 0 && !m_FacingRight || move < 0 && m_FacingRight)
            {
                m_FacingRight = !m_FacingRight;
                Vector3 s = transform.localScale;
                transform.localScale = new Vector3(-s.x, s.y, s.z);
            }
        }
    }
}

public class FreeLookCam : MonoBehaviour
{
    public Transform m_Target;
    public float m_TurnSpeed = 1.5f;
    float lookAngle, tiltAngle;

    public void SetTarget(Transform target) { m_Target = target; }

    void LateUpdate()
    {
        if (m_Target == null) return;
        transform.position = m_Target.position;
        lookAngle += CrossPlatformInputManager.GetAxis("Mouse X") * m_TurnSpeed;
        tiltAngle = Mathf.Clamp(tiltAngle - CrossPlatformInputManager.GetAxis("Mouse Y") * m_TurnSpeed, -45f, 75f);
        transform.rotation = Quaternion.Euler(tiltAngle, lookAngle, 0f);
    }
}

public class PauseMenu : MonoBehaviour
{
    float timeScaleRef = 1f, volumeRef = 1f;
    bool paused;

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape)) { if (paused) MenuOff(); else MenuOn(); }
    }

    void MenuOn()
    {
        paused = true;
        timeScaleRef = Time.timeScale; volumeRef = AudioListener.volume;
        Time.timeScale = 0f; AudioListener.volume = 0f;
    }

    public void MenuOff()
    {
        if (!paused) return;
        paused = false;
        Time.timeScale = timeScaleRef; AudioListener.volume = volumeRef;
    }
}
