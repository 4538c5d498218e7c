/*
 * Runs the test-drive booking form on top of FormUI's province, city and dealer dropdowns.
 * Choosing a dealer stores its id and requests that dealer's car types. FillCarType puts a
 * placeholder at index 0, so option i+1 maps to cars[i]. Confirm validates the inputs, writes name
 * and phone to GlobalControl, and posts the booking. SubmitCallback reports the outcome through
 * AlertUI with type "Form".
 */
using UnityEngine;
using UnityEngine.UI;

public class BookDrive : FormUI
{
    public Dropdown carTypeDropdown;

    public InputField phoneInputField; 
    public InputField nameInputfield;

    private CarInfo[] cars;

    public override void Init()
    {
        base.Init();
        // These listeners are added on top of FormUI's own Init setup.
        dealerDropdown.onValueChanged.AddListener(AgencyCallBack);
        carTypeDropdown.onValueChanged.AddListener(CartypeCallBack);
    }

    public override void OpenPage()
    {
        base.OpenPage();
        gameObject.SetActive(true);
    }

    public override void ClosePage()
    {
        base.ClosePage();
        ENV_SDK.Instance().SelectCanvas.Find("SelectMask/Grid/BookDrive/Select").gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    void AgencyCallBack(int value)
    {
        // Index 0 is the placeholder and is ignored, as is any value past allAgency. For example,
        // value 2 selects allAgency[2].
        if (value <= 0 || value >= dealerDropdown.allAgency.Length)
        {
            return;
        }
        int index = Mathf.Clamp(value, 1, dealerDropdown.allAgency.Length - 1);
        dealerDropdown.currentAgency = dealerDropdown.allAgency[index];
        GlobalControl.agencyID = dealerDropdown.currentAgency.id;
        // FillCarType receives the response for the newly chosen dealer.
        NetInteractionManager.Instance().GetComponent<BackstageBillForm>().GetLogCarType(new JTOCallback(FillCarType),5);
    }

    void CartypeCallBack(int value)
    {
        if (value <= 0 ||   value > cars.Length)
        {
            return;
        }
        // The placeholder shifts the indices by one. For example, option 3 maps to cars[2].
        GlobalControl.choiceCarID = cars[value - 1].id;
    }

    protected override void CloseOnClick(GameObject go)
    {
        // While either input field has focus, the close click is ignored.
        if (CheckFocus())
        {
            return;
        }
        ClosePage();
    }

    protected override void ConfirmOnClick(GameObject go)
    {
        if (!CheckInput())
        {
            return;
        }
        // Name and phone go through GlobalControl; the post call itself receives only the callback
        // and a number.
        GlobalControl.formTele = phoneInputField.text;
        GlobalControl.userName = nameInputfield.text;
        NetInteractionManager.Instance().GetComponent<BackstageBillForm>().PostLogBookDrive(
            new JTOCallback(SubmitCallback), 5
            );
    }

    void SubmitCallback(JsonToObj jsonToObj)
    {
        // A null response and an ok value of empty or "0" both show EnquiryFailure and leave the
        // page open. Only success closes it.
        if (jsonToObj.IsJsonNull)
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["EnquiryFailure"].Content,"Form",null);
            return;
        }
        Form form = jsonToObj.JsonToForm();

        if (string.IsNullOrEmpty(form.ok) || form.ok == "0")
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["EnquiryFailure"].Content, "Form", null);
            return;
        }

        AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["BookSuccess"].Content, "Form", null);
        ClosePage();
    }

    void FillCarType(JsonToObj jsonTo)
    {
        // Clearing first makes a new dealer's list replace the old one.
        carTypeDropdown.ClearOptions();

        cars = jsonTo.JsonToCarInfo();

        if (cars == null || cars.Length == 0)
        {
            // 没有数据时
            ClearDropdown(carTypeDropdown, GlobalControl.DocumentDic["Coming"].Content);
            return;
        }

        // The placeholder at index 0 keeps option i+1 aligned with cars[i].
        carTypeDropdown.options.Add(new Dropdown.OptionData("请选择车型"));

        for (int i = 0; i < cars.Length; i++)
        {
            carTypeDropdown.options.Add(new Dropdown.OptionData(cars[i].name));
        }

        // Resets the selection to the placeholder, so CheckInput rejects the form until a car is
        // picked.
        carTypeDropdown.value = 0;

        carTypeDropdown.RefreshShownValue();
    }

    protected override void Fill4S(JsonToObj jto)
    {
        base.Fill4S(jto);
    }

    bool CheckFocus()
    {
        return nameInputfield.isFocused || phoneInputField.isFocused;
    }

    bool CheckInput()
    {
        if (string.IsNullOrEmpty(nameInputfield.text))
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["InputName"].Content, "Form", null);
            return false;
        }

        // Only the length and the first character are checked. For example, "1abcdefghij" passes.
        if (phoneInputField.text.Length != 11 || phoneInputField.text[0] != '1')
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["InputTele"].Content, "Form", null);
            return false;
        }

        // Each dropdown fails if its caption still shows the prompt text or its index is 0 or
        // less. The checks run in order, so only the first failure is shown.
        if (provinceDropdown.captionText.text.Contains("选择省") || provinceDropdown.value <= 0)
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["InputProvince"].Content, "Form", null);
            return false;
        }

        if (cityDropdown.captionText.text.Contains("选择市") || cityDropdown.value <= 0)
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["InputCity"].Content, "Form", null);
            return false;
        }

        if (dealerDropdown.captionText.text.Contains("选择经销商") || dealerDropdown.value <= 0)
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["InputAgency"].Content, "Form", null);
            return false;
        }

        if (carTypeDropdown.captionText.text.Contains("选择款型") || carTypeDropdown.value <= 0)
        {
            AlertUI.Instance.SetAlert(string.Empty, GlobalControl.DocumentDic["InputCarType"].Content, "Form", null);
            return false;
        }
        return true;
    }
}
