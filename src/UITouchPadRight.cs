/*
 * Tracks a pressed flag the same way as the left pad: pointer enter and down set mIsPressed, and
 * exit and up clear it, so dragging onto or off the pad changes it.
 */
using UnityEngine.EventSystems;

using UnityEngine;

public class UITouchPadRight : MonoBehaviour ,IPointerEnterHandler,IPointerExitHandler,IPointerDownHandler,IPointerUpHandler {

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
