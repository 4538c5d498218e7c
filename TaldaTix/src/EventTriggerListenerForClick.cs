using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Click-only listener, for items inside a scroll view: it takes no other pointer events, so drags
/// still reach the ScrollRect.
/// </summary>
public class EventTriggerListenerForClick : MonoBehaviour, IPointerClickHandler
{
    public EventTriggerListener.VoidDelegate onClick;

    public static EventTriggerListenerForClick Get(GameObject go)
    {
        EventTriggerListenerForClick listener = go.GetComponent<EventTriggerListenerForClick>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListenerForClick>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}
