/*
 * Shows a booking summary and asks the user to confirm it. SetDealTable makes this panel the only
 * visible sibling and copies the JSON fields into the dealitem labels. Gaze-entering either button
 * wires it through Circle to ButtonMethod. Confirm sends the message and shows the confirmation
 * window for two seconds; no just hides the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class DealManager : MonoBehaviour
{
    public Text dealitem0;
    public Text dealitem1;
    public Text dealitem2;
    public Text dealitem3;
    public Text dealitem4;
    public Text dealitem5;
    public Text dealitem6;
    public Text dealitem7;
    public Text dealitem8;
    public Text dealitem9;
    public Text dealitem10;
    public Text dealitem11;
    public Text dealitem12;
    public Text dealitem13;
    public Text dealitem14;

    public GameObject btn_queding;
    public GameObject btn_no;

    public GameObject windowAfterConform;

    public GameObject windwoBiaoGe;

    void Start()
    {
        // Only enter handlers are set here; the click handler is attached on entry by
        // OnEnterMethod.
        EventTriggerListener_VR.Get(btn_queding).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btn_no).onEnter = OnEnterMethod;
        // Each start begins with the table visible and the confirmation window hidden.
        windowAfterConform.SetActive(false);
        windwoBiaoGe.SetActive(true);
    }
    private void ButtonMethod(GameObject go)
    {
        if (go == btn_queding)
        {
            // Both coroutines start together on this component. Each one hides windwoBiaoGe, shows
            // its object, waits two seconds and hides it, so the panel and the confirmation window
            // vanish together.
            btn_queding.GetComponent<SendConfirmMessage>().SendMessage();
            StartCoroutine(ShowThenHide(windowAfterConform));
            StartCoroutine(ShowThenHide(gameObject));
        }
        else if (go == btn_no)
        {
            this.gameObject.SetActive(false);
        }

    }
    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }


    public void SetDealTable(string _json)
    {
        Debug.Log("预约试驾单：" + _json);
        // Every sibling under the parent, this one included, is hidden before this panel is shown
        // alone.
        foreach (Transform child in transform.parent)
        {

            child.gameObject.SetActive(false);
        }

        gameObject.SetActive(true);


        // A null field leaves that label's previous text in place. Only dealitem0 and dealitem8
        // are also checked for an unassigned label.
        DealClass dc = ReadFileTool.JsonToClass<DealClass>(_json);

        if (dc.item0 != null && dealitem0 != null)
        {
            dealitem0.text = dc.item0;
        }
        if (dc.item1 != null)
        {
            dealitem1.text = dc.item1;
        }
        if (dc.item2 != null)
        {
            dealitem2.text = dc.item2;
        }
        if (dc.item3 != null)
        {
            dealitem3.text = dc.item3;
        }
        if (dc.item4 != null)
        {
            dealitem4.text = dc.item4;
        }
        if (dc.item5 != null)
        {
            dealitem5.text = dc.item5;
        }
        if (dc.item6 != null)
        {
            dealitem6.text = dc.item6;
        }
        if (dc.item8 != null && dealitem8 != null)
        {
            dealitem8.text = dc.item8;
        }
        if (dc.item9 != null)
        {
            dealitem9.text = dc.item9;
        }
        if (dc.item10 != null)
        {
            dealitem10.text = dc.item10;
        }
        if (dc.item11 != null)
        {
            dealitem11.text = dc.item11;
        }
        if (dc._id != null)
        {
            Debug.Log("订单，接收   _id = " + dc._id);
        }
    }

    private IEnumerator ShowThenHide(GameObject hideobj)
    {
        windwoBiaoGe.SetActive(false);
        hideobj.SetActive(true);
        yield return new WaitForSeconds(2);
        hideobj.SetActive(false);
    }

}
