/*
 * Switches between two pictures by showing or hiding img_1 over img_0, with a toggle marker under
 * each button showing the current one. Hovering a button selects its picture and pauses automatic
 * switching until the pointer leaves. While enabled, autoSwitch shows img_1 after 3 seconds and
 * img_0 after 3 more, then starts itself again as long as btn_0 is active.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 图片轮换
/// </summary>
public class SwitchCGown : MonoBehaviour
{
    public GameObject btn_0;
    public GameObject btn_second;

    public Image img_0;
    public Image img_1;

    bool canAutoSwitch = true;

    private void OnEnable()
    {
        // Each enable starts a new chain. Deactivating the object stops its running coroutines.
        StartCoroutine(autoSwitch());
    }

    void Start()
    {
        img_1.gameObject.SetActive(false);
        btn_0.transform.Find("toggle").gameObject.SetActive(true);
        btn_second.transform.Find("toggle").gameObject.SetActive(false);

        EventTriggerListener_VR.Get(btn_0).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btn_second).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btn_0).onExit = OnExitMethod;
        EventTriggerListener_VR.Get(btn_second).onExit = OnExitMethod;
    }

    private void OnEnterMethod(GameObject go)
    {
        if (go == btn_0)
        {
            img_1.gameObject.SetActive(false);
            btn_0.transform.Find("toggle").gameObject.SetActive(true);
            btn_second.transform.Find("toggle").gameObject.SetActive(false);
        }
        else if (go == btn_second)
        {
            img_1.gameObject.SetActive(true);
            btn_0.transform.Find("toggle").gameObject.SetActive(false);
            btn_second.transform.Find("toggle").gameObject.SetActive(true);
        }
        // Pauses autoSwitch, whose steps are skipped until OnExitMethod clears the pause.
        canAutoSwitch = false;
    }

    private void OnExitMethod(GameObject go)
    {
        canAutoSwitch = true;
    }

    IEnumerator autoSwitch()
    {
        yield return new WaitForSeconds(3);

        // If btn_0 is inactive, the chain ends until the next OnEnable.
        if (btn_0.activeSelf)
        {
            if (canAutoSwitch)
            {
                img_1.gameObject.SetActive(true);
                btn_0.transform.Find("toggle").gameObject.SetActive(false);
                btn_second.transform.Find("toggle").gameObject.SetActive(true);
            }

            yield return new WaitForSeconds(3);

            if (canAutoSwitch)
            {
                img_1.gameObject.SetActive(false);
                btn_0.transform.Find("toggle").gameObject.SetActive(true);
                btn_second.transform.Find("toggle").gameObject.SetActive(false);
            }
            // The cycle repeats by starting a new coroutine rather than looping inside this one.
            StartCoroutine(autoSwitch());
        }        
    }
}
