/*
 * Get returns the GameObject's listener, adding one if it has none, so an object carries at most
 * one listener from this path. SetEventHandle stores a single click handler together with its
 * extra arguments. On a pointer click that handler receives the object, the event data and those
 * stored arguments.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour, IPointerClickHandler
{
    public delegate void UIEventHandle(GameObject go, object _args, params object[] _params);

    private UIEventHandle onClick;
    private object[] onClickParams;

    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void SetEventHandle(EnumTouchEventType type, UIEventHandle handle, params object[] _params)
    {
        switch (type)
        {
            case EnumTouchEventType.OnClick:
                // Assigning replaces any earlier handler instead of adding to it, so the last
                // caller is the only one notified.
                onClick = handle;
                onClickParams = _params;
                break;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject, eventData, onClickParams);
        }
    }
}
