/*
 * Tracks whether a pointer is holding this UI element. The first press stores its pointer id, and
 * only that pointer's release clears touchedH, so a second finger can neither take over nor end
 * the hold.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpriteTouchPanelH : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool touchedH;
    int touchId;

    public void OnPointerDown(PointerEventData data)
    {
        if (!touchedH)
        {
            touchId = data.pointerId;
            touchedH = true;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (touchId == data.pointerId)
        {
            touchedH = false;
        }
    }
}
