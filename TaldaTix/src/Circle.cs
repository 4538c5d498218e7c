using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gaze-dwell ring: while the gaze stays on temp the ring fills, and after waitTime seconds
/// callBack(temp) runs as if temp had been clicked.
/// </summary>
public class Circle : MonoBehaviour
{
    public static Circle instance;

    public GameObject temp;
    public EventTriggerListener_VR.VoidDelegate callBack;
    public float waitTime = 2f;

    private GameObject target;
    private float time;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // A new temp restarts the count.
        if (temp != target)
        {
            target = temp;
            time = 0;
        }
        if (temp == null)
        {
            return;
        }
        time += Time.deltaTime;
        GetComponent<Image>().fillAmount = time / waitTime;
        if (time >= waitTime)
        {
            // Cleared first, so the callback fires once per gaze stay.
            GameObject go = temp;
            EventTriggerListener_VR.VoidDelegate method = callBack;
            OnExitMethod(go);
            if (method != null)
            {
                method(go);
            }
        }
    }

    public void OnExitMethod(GameObject go)
    {
        temp = null;
        callBack = null;
        target = null;
        time = 0;
        GetComponent<Image>().fillAmount = 0;
    }
}
