/*
 * Gives code a way to attach pointer handlers to a UI object at run time. Get finds or adds the
 * listener, callers assign its delegates, and the event system calls the matching handler when
 * this object is clicked, entered or left.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer listener of the phone UI: click, enter and exit each call their delegate with this
/// object.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;

    /// <summary>
    /// Adds at most one listener per object, so a second Get returns the same one. Assigning
    /// onClick with = then replaces the earlier handler rather than stacking a second one.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A delegate left null makes that pointer event do nothing.
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null)
        {
            onExit(gameObject);
        }
    }
}
