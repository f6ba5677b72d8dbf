/*
 * Tracks whether a pointer is held on this object: notUI is true from pointer down until pointer
 * up, and the orbit camera acts only while it is true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IgnoreUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public bool notUI;
  
    public void OnPointerDown(PointerEventData data)
    {
        notUI = true;
       
    }

    public void OnPointerUp(PointerEventData data)
    {
        notUI = false;

    }
}
