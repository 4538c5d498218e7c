/*
 * Shows the on-screen arrow while this object's renderer is out of every camera's view and hides
 * it again once it is visible. Init looks up the car prefab and the arrow under the main canvas
 * and starts with the arrow hidden. The active flag and a null arrow both turn the visibility
 * callbacks into no-ops.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrowEnable : MonoBehaviour {
    public GameObject arrow;
    Transform hitCubeParent;
    public bool active= true;
    public void Init()
    {
        hitCubeParent = GameObject.Find(GlobalControl.CAR_ID + "Prefab").transform;
        arrow = ENV_AR.Instance().mainCanvas.transform.Find("arrow").gameObject;
        arrow.SetActive(false);
    }
    void OnBecameVisible()
    {
        if (!active || arrow == null) return;
        
        arrow.SetActive(false);
    }

    void OnBecameInvisible()
    {
        if (!active || arrow == null) return;

        if (transform.parent.gameObject.activeSelf.Equals(true)&& hitCubeParent != null)
        {
            arrow.SetActive(true);
        }
    }

    public void OnDestroy()
    {
        if (arrow != null)
        {
            arrow.SetActive(false);
        }
    }
    public void Off()
    {
        // Expects at least two Image components under the arrow, and fewer throws
        // IndexOutOfRangeException. Unlike Open, Off leaves active unchanged.
        Image[] images = arrow.GetComponentsInChildren<Image>(true);
        images[0].enabled = false;
        images[1].enabled = false;
    }
    public void Open()
    {
        active = true;
        Image[] images = arrow.GetComponentsInChildren<Image>(true);
        images[0].enabled = true;
        images[1].enabled = true;
    }
}
