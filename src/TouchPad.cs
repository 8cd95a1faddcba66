/*
 * Turns pointer drags on this UI element into the two static cross-platform virtual axes. OnDrag
 * records the latest delta and frame, pointer up zeroes the delta, and Update pushes the scaled
 * values to the axes each frame. CreateVirtualAxes must run before the first Update, since both
 * axes start null.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

public class TouchPad : Photon.MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private bool drag;
    public float MaxY = 14;

public static CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
    public static CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input


    [HideInInspector] public bool NowTouch = false;

    public String horizontalAxisName = "Mouse X";



    public String verticalAxisName = "Mouse Y";

    public float x;
    public float y;

    private int lastDragFrameNumber;


    public void CreateVirtualAxes()
    {
        // create new axes based on axes names  
        m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
        // register it with the CrossPlatformInput manager  
        CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
        m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
        CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
    }

    public void OnDrag(PointerEventData eventData)
    {
        drag = true;
        Vector3 delt = eventData.delta;
        x = delt.x;
        y = delt.y;

        lastDragFrameNumber = Time.renderedFrameCount;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        drag = false;
        x = 0;
        y = 0;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Treats the press as a drag so its delta and frame are recorded at once.
        drag = true;
        OnDrag(eventData);
    }

    private void Update()
    {
        // A finger held still sends no drag events; once the last drag is over two frames old the
        // delta is zeroed, so a drag at frame 100 is cleared from frame 103.
        if (drag && lastDragFrameNumber < Time.renderedFrameCount - 2)
        {
            x = 0;
            y = 0;
        }

        UpdateVirtualAxes(new Vector3(x, y, 0));
    }

    private void UpdateVirtualAxes(Vector3 value)
    {
        // Scales by 0.1, so a 20 pixel delta becomes 2 on the axis.
        value = value * 0.01f * 10;

        m_HorizontalVirtualAxis.Update(value.x);
        m_VerticalVirtualAxis.Update(value.y);
    }

    void OnDisable()
    {
    }
}
