/*
 * Marks a clickable UI object. Pressing it makes it the manager's current click, and the two
 * outline methods keep the Outline component and the manager's list in step.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Outline))]
public class OnClick : MonoBehaviour, IPointerDownHandler {
    public void OnPointerDown(PointerEventData eventData) {
        OnClickManager.Instance.CurrentClick = this;
    }

    public void OffOutLine() {
        OnClickManager.Instance.onClickList.Remove(this);
        GetComponent<Outline>().enabled = false;
    }

    public void OpenOutLine() {
        GetComponent<Outline>().enabled = true;
        OnClickManager.Instance.onClickList.Add(this);
    }
}
