/*
 * Turns UI pointer presses and drags into a normalized direction and feeds it each frame to two
 * static cross-platform virtual axes shared by every Joystick instance. OnPointerDown sets the
 * centre, OnDrag clamps the knob within radius of startpos through Pos, and OnPointerUp or
 * OnEnable flag a return that Update performs on the next frame. CreateVirtualAxes must run before
 * the first Update, since Update always writes to the static axes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
///  Джойстик
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class Joystick : Photon.MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{

    /// <summary>
    /// Название оси x
    /// </summary>
    public string horizontalAxisName = "Horizontal";
    /// <summary>
    /// Название оси y
    /// </summary>
    public string verticalAxisName = "Vertical";

    private RectTransform joystick;
    /// <summary>
    /// Centre the knob is measured from: the object's position from Start, or the touch point in
    /// auto mode.
    /// </summary>
    private Vector3 startpos;
    /// <summary>
    /// Тип
    /// </summary>
    public bool auto;
    /// <summary>
    /// Дельта 
    /// </summary>
    [HideInInspector]
    public Vector3 joydelta;
    /// <summary>
    /// Последняя дельта
    /// </summary>
    [HideInInspector]
    public Vector3 LastDelta;
    /// <summary>
    /// Текущая позиция
    /// </summary>
    public Vector2 currpos;
    /// <summary>
    /// Дистанция
    /// </summary>
    [HideInInspector]
    public float dist;
    /// <summary>
    /// True between pointer down and up; dist stays zero otherwise.
    /// </summary>
    bool touch;
    /// <summary>
    /// Радиус
    /// </summary>
    public float radius;
    /// <summary>
    /// Модель Джойстика
    /// </summary>
    public GameObject JoyModel, JoySphere;

    /// <summary>
    /// Static, so the last CreateVirtualAxes call sets the axes every instance writes to.
    /// </summary>
    public static CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis;
    public static CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis;

    bool returnJoystick;

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {

        // In auto mode the base appears under the finger and becomes the new centre; otherwise the
        // centre stays fixed.
        if (auto)
        {
            startpos = eventData.position;
            JoySphere.transform.position = startpos;
            JoyModel.SetActive(true);
            JoySphere.SetActive(true);
        }
        else
        {
            JoyModel.SetActive(true);
        }
        JoyModel.transform.position = eventData.position;
        currpos = Vector3.zero;
        returnJoystick = false;
        touch = true;
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        // Pos also updates currpos, joydelta and LastDelta as a side effect.
        JoyModel.transform.position = Pos(eventData.position);
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        // Hiding or recentring is left to Update on the next frame.
        returnJoystick = true;
        joydelta = Vector3.zero;
        currpos = Vector2.zero;
        touch = false;
    }
    private void Start()
    {
        startpos = transform.position;
    }


    private void Update()
    {

        // Distance from centre divided by 100, e.g. startpos (100,100) and currpos (150,100) give
        // 0.5; it is zero when not touched or when both currpos coordinates are zero or below.
        dist = !touch ? 0f : (currpos.x > 0 || currpos.y > 0) ? Vector3.Distance(startpos, currpos) / 100f : 0;

            if (returnJoystick)
            {
                // Auto mode hides the whole joystick, while fixed mode snaps the knob back to its
                // centre.
                if (auto)
                {
                    JoyModel.SetActive(false);
                    JoySphere.SetActive(false);
                }

                else
                    JoyModel.transform.position = startpos;

                returnJoystick = false;
            }
        // The ground-plane direction (x,z) is mapped to axis values (horizontal, vertical).
        UpdateVirtualAxes(new Vector3(joydelta.x, joydelta.z, 0));
    }



    void OnEnable()
    {
        returnJoystick = true;
        joydelta = Vector3.zero;
        currpos = Vector2.zero;
        touch = false;
    }

    Vector2 Pos(Vector2 postouch)
    {
        // Clamps the offset to radius, e.g. centre (100,100), radius 50 and touch (200,100) give
        // offset (100,0) cut to (50,0), so currpos is (150,100).
        currpos = Vector2.ClampMagnitude(postouch - (Vector2)startpos, radius) + (Vector2)startpos;
        // Only direction is kept: the example above yields (1,0,0), a full-right input whatever
        // the drag length.
        joydelta = new Vector3(currpos.x - startpos.x, 0, currpos.y - startpos.y).normalized;
        LastDelta = joydelta;
        return currpos;
    }
    public void Reset()
    {
        JoyModel.SetActive(false);
        joydelta = Vector3.zero;
        LastDelta = Vector3.zero;
        dist = 0f;
        touch = false;
        // Unlike OnPointerUp, this also clears LastDelta and dist and moves the centre to the
        // origin.
        startpos = Vector3.zero;
    }


    /// <summary>
    /// Обновление осей
    /// </summary>
    public void UpdateVirtualAxes(Vector3 value)
    {
        // Normalizing makes any non-zero input full strength; a zero vector stays zero.
        value = value.normalized;
        m_HorizontalVirtualAxis.Update(value.x);
        m_VerticalVirtualAxis.Update(value.y);
    }
    void OnDisable()
    {
    }
    /// <summary>
    /// Создание осей
    /// </summary>
    public void CreateVirtualAxes()
    {
        // create new axes based on axes names
        m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
        // Registering makes these axes readable by name through CrossPlatformInputManager.
        CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
        m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
        CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
    }
}
