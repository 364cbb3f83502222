/*
 * Keeps a pressed flag from event-system pointer callbacks: entering or pressing sets it, and
 * leaving or releasing clears it, so a pointer sliding onto the pad counts as pressed.
 */
using UnityEngine.EventSystems;

using UnityEngine;

public class UITouchPadLeft : MonoBehaviour ,IPointerEnterHandler,IPointerExitHandler,IPointerDownHandler,IPointerUpHandler {

    bool mIsPressed = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        mIsPressed = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mIsPressed = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        mIsPressed = true;
       
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        mIsPressed = false;
    }
}
