/*
 * Dealer-contact page built on FormUI: the user picks province, city and dealer, then confirms to
 * phone that dealer. OpenPage opens only with agency permission, turns the arrows off and stops
 * car control. ClosePage reverses this and dims the Agency menu button. Picking a dealer stores it
 * through AgencyCallBack. ConfirmOnClick validates the picks, asks for confirmation and logs the
 * call, and the confirmed CallBack dials the stored dealer's number.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DealerUI : FormUI
{
    ArrowEnable arrowEnable;
    public override void Init()
    {
        base.Init();
        dealerDropdown.onValueChanged.AddListener(AgencyCallBack);
    }

    public override void OpenPage()
    {
        base.OpenPage();
        // Without agency permission the Coming hint is shown and the page stays shut. Closing the
        // hint clears the Agency button highlight.
        if (!CheckPermission()) {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["Coming"].Content,CancelBtnBookDriveChoice));
            return;
        }
        // Looked up on the first open and reused afterwards. ClosePage depends on it, so ClosePage
        // must follow a successful OpenPage.
        arrowEnable = arrowEnable ?? GameObject.FindObjectOfType<ArrowEnable>();
        arrowEnable.Off();
        CarTrans.canControlCar = false;
        this.gameObject.SetActive(true);
    }

    public override void ClosePage()
    {
        this.gameObject.SetActive(false);
        Transform t = ENV_AR.Instance().BtnsDic[ButtonName.BtnAgency].btnGO.transform;
        t.Find("Select").gameObject.SetActive(false);
        // Alpha 0.5 is the dimmed, unselected look of the Agency button.
        t.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
        t.Find("Icon").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        ENV_AR.Instance().backapp.SetActive(true);
        arrowEnable.Open();
        CarTrans.canControlCar = true;
    }
    protected override void ConfirmOnClick(GameObject go)
    {
        if (!CheckInput())
        {
            return;
        }
        AlertUI.Instance.SetAlert(string.Empty,"是否呼叫" ,"Form",CallBack);
        // The log request goes out as soon as the prompt is shown, before the user answers it.
        // SubmitCallback ignores the reply.
        NetInteractionManager.Instance().GetComponent<BackstageBillForm>().GetLogTele(SubmitCallback, ClickLogTele.SELLERPHONECALL);

    }

    /// <summary>
    /// Option 0 is the placeholder, so only values 1..Length-1 select a dealer. Value 2 picks
    /// allAgency[2] and stores its id in GlobalControl.agencyID; any other value keeps the previous
    /// choice.
    /// </summary>
    private void AgencyCallBack(int value)
    {
        if (value <= 0 || value >= dealerDropdown.allAgency.Length) return;
        int index = Mathf.Clamp(value, 1, dealerDropdown.allAgency.Length - 1);
        dealerDropdown.currentAgency = dealerDropdown.allAgency[index];
        GlobalControl.agencyID = dealerDropdown.currentAgency.id;
    }
    private void CallBack()
    {

        if (dealerDropdown.currentAgency == null)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputAgency"].Content, () => {
                Debug.Log("请选择经销商！");
                return;
            }));
            return;
        }
        // A dealer with no number gets a hint instead of a dial.
        string tel = dealerDropdown.currentAgency.call;
        if (string.IsNullOrEmpty(tel))
        {
            HintManager.Instance.Show(new HintMode("暂无联系方式"));
            return;
        }
        // Hands a tel: URL to the platform dialer, then closes the page.
        Application.OpenURL("tel://" + tel);
        ClosePage();
    }
    protected override void CloseOnClick(GameObject go)
    {
        ClosePage();
    }
    private void SubmitCallback(JsonToObj jsonToObj)
    {

    }

    /// <summary>
    /// Checks province, city and dealer in that order. It shows a hint for the first one still on
    /// its placeholder, whether found by caption text or by value 0.
    /// </summary>
    private bool CheckInput()
    {
        if (provinceDropdown.captionText.text.Contains("选择省") || (provinceDropdown.value <= 0))
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputProvince"].Content));
            return false;
        }
        if (cityDropdown.captionText.text.Contains("选择市") || (cityDropdown.value <= 0))
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputCity"].Content));
            return false;
        }
        if (dealerDropdown.captionText.text.Contains("选择经销商") || (dealerDropdown.value <= 0))
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputAgency"].Content, () => {
                Debug.Log("请选择经销商！");
                return;
            }));
            return false;
        }
        return true;
    }

    /// <summary>
    /// Restores the Agency button's dimmed look without the other ClosePage steps, since the page
    /// was never opened.
    /// </summary>
    private void CancelBtnBookDriveChoice()
    {
        Transform t = ENV_AR.Instance().BtnsDic[ButtonName.BtnAgency].btnGO.transform;
        t.Find("Select").gameObject.SetActive(false);
        t.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
        t.Find("Icon").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
    }
    private bool CheckPermission()
    {
        // Only the exact string "1" grants access.
        return !string.IsNullOrEmpty(GlobalControl.permission.agency) && GlobalControl.permission.agency == "1";
    }

}
