/*
 * Uses the same hold tracking as the horizontal panel, plus rodGoingDown. A press sets
 * rodGoingDown to true, and each drag event from the tracked pointer sets it to false only when
 * that event moved upward by more than one pixel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpriteTouchPanelV : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public bool touchedV;
    int touchId;

    public bool rodGoingDown;

    void Start()
    {

    }

    public void OnPointerDown(PointerEventData data)
    {
        if (!touchedV)
        {
            touchId = data.pointerId;
            touchedV = true;
            rodGoingDown = true;
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (touchId == data.pointerId)
        {
            // delta.y is the movement since the last event, positive upward. A value of 0.5 counts
            // as down, so slow upward drags read as down. Releasing the pointer leaves the flag as
            // it was.
            if (data.delta.y > 1f)
            {
                rodGoingDown = false;
            }
            else
            {
                rodGoingDown = true;
            }
        }
    }
    public void OnPointerUp(PointerEventData data)
    {
        if (touchId == data.pointerId)
        {
            touchedV = false;
        }
    }
}
