/*
 * Dropdown subclass registered in Unity's Add Component menu under UI/Dropdown; both overrides
 * just defer to the base behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[AddComponentMenu("UI/Dropdown", 35)]
[RequireComponent(typeof(RectTransform))]
public class DropDown : Dropdown
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
    }
    protected override void DestroyItem(DropdownItem item)
    {
        base.DestroyItem(item);
    }
}
