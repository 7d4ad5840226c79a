/*
 * Forwards each drag's pointer delta to the x and y callbacks given to setMoveAction. A callback
 * left null is skipped, so a script can listen on one axis only.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class SlideEventTrigger : MonoBehaviour, IDragHandler
{
    private Action<float> moveX;
    private Action<float> moveY;

    public void setMoveAction(Action<float> x, Action<float> y)
    {
        moveX = x;
        moveY = y;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (moveX != null)
        {
            // The delta is the movement since the previous drag event, not since the drag began.
            moveX(eventData.delta.x);
        }
        if (moveY != null)
        {
            moveY(eventData.delta.y);
        }
    }
}
