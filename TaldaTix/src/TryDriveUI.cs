using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Test-drive form of the AR scene: the dealer form plus name, phone and the chosen dealer's car
/// types.
/// </summary>
public abstract class TryDriveUI : FormUI
{
    public Dropdown carTypeDropdown;
    public InputField phoneInputField;
    public InputField nameInputfield;

    private CarInfo[] cars;

    public override void Init()
    {
        base.Init();
        dealerDropdown.onValueChanged.AddListener(AgencyCallBack);
        carTypeDropdown.onValueChanged.AddListener(CarTypeCallBack);
    }

    public override void ClosePage()
    {
        base.ClosePage();
        carTypeDropdown.Hide();
    }

    /// <summary>
    /// Also runs when the dealer list is cleared, which clears the car types.
    /// </summary>
    void AgencyCallBack(int value)
    {
        ClearDropdown(carTypeDropdown, "请选择款型");
        if (value <= 0 || value >= dealerDropdown.allAgency.Length)
        {
            return;
        }
        dealerDropdown.currentAgency = dealerDropdown.allAgency[value];
        // The car-type request reads the dealer from GlobalControl.
        GlobalControl.agencyID = dealerDropdown.currentAgency.id;
        NetInteractionManager.Instance().GetComponent<BackstageBillForm>().GetLogCarType(FillCarType, 5);
    }

    void FillCarType(JsonToObj jto)
    {
        cars = jto.JsonToCarInfo();
        if (cars == null || cars.Length == 0)
        {
            ClearDropdown(carTypeDropdown, GlobalControl.DocumentDic["Coming"].Content);
            return;
        }
        ClearDropdown(carTypeDropdown, "请选择款型");
        for (int i = 0; i < cars.Length; i++)
        {
            carTypeDropdown.options.Add(new Dropdown.OptionData(cars[i].name));
        }
        carTypeDropdown.RefreshShownValue();
    }

    void CarTypeCallBack(int value)
    {
        if (value <= 0 || value > cars.Length)
        {
            return;
        }
        GlobalControl.choiceCarID = cars[value - 1].id;
    }
}
