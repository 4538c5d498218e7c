using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Gaze listener of the headset UI: click, enter and exit each call their delegate with this
/// object.
/// </summary>
public class EventTriggerListener_VR : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;

    /// <summary>
    /// Name of the object under the gaze, null when there is none. AudioHandlePlay plays the clip
    /// of that name.
    /// </summary>
    public static new string name;

    public static EventTriggerListener_VR Get(GameObject go)
    {
        EventTriggerListener_VR listener = go.GetComponent<EventTriggerListener_VR>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener_VR>();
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

    public void OnPointerEnter(PointerEventData eventData)
    {
        name = gameObject.name;
        if (onEnter != null)
        {
            onEnter(gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        name = null;
        if (onExit != null)
        {
            onExit(gameObject);
        }
    }
}
