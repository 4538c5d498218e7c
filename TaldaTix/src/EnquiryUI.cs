/*
 * Enquiry form built on TryDriveUI. It checks name, phone, province, city, dealer and car type,
 * then posts the enquiry through BackstageBillForm. SubmitCallback shows a failure or success hint
 * from the reply and, on success, closes the form the way the close button does. Closing restores
 * the Enquiry menu button and the back button, unless a text field still has focus or
 * MainMenu.canClick is false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class EnquiryUI : TryDriveUI
{
    protected override void CloseOnClick(GameObject go)
    {
        ClosePage();
        // With the name or phone field focused, the menu button and back button are left as they
        // were after ClosePage.
        if (CheckFocus()) return;

        if (MainMenu.canClick)
        {
            Transform t = ENV_AR.Instance().BtnsDic[ButtonName.BtnEnquiry].btnGO.transform;
            t.Find("Select").gameObject.SetActive(false);
            t.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.5f);
            // Alpha 0.5 gives the Enquiry button its dimmed, unselected look.
            t.Find("Icon").GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
            this.gameObject.SetActive(false);
            ENV_AR.Instance().backapp.SetActive(true);
        }


    }
    protected override void ConfirmOnClick(GameObject go)
    {
        if (CheckInput())
        {

            // Stored globally for the request; SubmitCallback shows the server's reply.
            GlobalControl.formTele = phoneInputField.text;
            GlobalControl.userName = nameInputfield.text;
            NetInteractionManager.Instance().GetComponent<BackstageBillForm>().PostLogEnquiry(SubmitCallback, 5);
        }
    }

    public void SubmitCallback(JsonToObj jsonToObj)
    {
        if (jsonToObj.IsJsonNull)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["EnquiryFailure"].Content));
            return;
        }
        Form form = jsonToObj.JsonToForm();
        // Failure covers a null reply, a missing ok and an ok of "0"; any other ok value counts as
        // success.
        if (string.IsNullOrEmpty(form.ok) || form.ok == "0")
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["EnquiryFailure"].Content));
            return;
        }

        HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["EnquirySucess"].Content));
        // Passing null is fine here because CloseOnClick does not read its argument.
        CloseOnClick(null);
    }

    /// <summary>
    /// name,tele 是否被点击 如果是不收起
    /// </summary>
    /// <returns></returns>
    private bool CheckFocus()
    {
        return nameInputfield.isFocused || phoneInputField.isFocused ;
    }

    private bool CheckInput()
    {
        if (string.IsNullOrEmpty(nameInputfield.text))
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputName"].Content));
            return false;

        }
        // Only the length and the first character are checked: "12345678901" passes, while
        // "02345678901" or a ten-character entry does not.
        if ((phoneInputField.text.Length != 11) || !(phoneInputField.text[0] == '1'))
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputTele"].Content));
            return false;
        }
        // The dropdowns are checked in screen order. Each counts as unset while its caption still
        // shows its placeholder or its value is 0.
        if (provinceDropdown.captionText.text.Contains("选择省")||provinceDropdown.value<=0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputProvince"].Content));
            return false;
        }
        if (cityDropdown.captionText.text.Contains("选择市")||cityDropdown.value<=0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputCity"].Content));
            return false;
        }
        if (dealerDropdown.captionText.text.Contains("选择经销商")||dealerDropdown.value<=0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputAgency"].Content,() => {
                Debug.Log("请选择经销商！");
                return;
            }));
            return false;
        }
        // Car type is checked last; because each check returns at once, only the first failing
        // field's hint is shown.
        if (carTypeDropdown.captionText.text.Contains("选择款型") || carTypeDropdown.value <= 0)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["InputCarType"].Content));
            return false;
        }
        return true;
    }
}
