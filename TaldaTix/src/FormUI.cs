using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the dealer forms: province, then city, then dealer, each list fetched from the server
/// for the choice before it. Option 0 of every dropdown is its placeholder.
/// </summary>
public abstract class FormUI : MonoBehaviour
{
    public Dropdown provinceDropdown;
    public Dropdown cityDropdown;
    public DropdownAgency dealerDropdown;
    public GameObject confirmButton;
    public GameObject closeButton;

    // Provinces and cities come as {id, name} pairs, the shape of CarInfo.
    private CarInfo[] provinces;
    private CarInfo[] cities;

    public virtual void Init()
    {
        EventTriggerListener.Get(confirmButton).onClick = ConfirmOnClick;
        EventTriggerListener.Get(closeButton).onClick = CloseOnClick;
        provinceDropdown.onValueChanged.AddListener(ProvinceCallBack);
        cityDropdown.onValueChanged.AddListener(CityCallBack);
        NetInteractionManager.Instance().GetComponent<BackstageBillForm>().GetLogProvinces(FillProvince, 5);
    }

    /// <summary>
    /// Fetches the provinces again when the request from Init brought none.
    /// </summary>
    public virtual void OpenPage()
    {
        if (provinces != null && provinces.Length == 0)
        {
            NetInteractionManager.Instance().GetComponent<BackstageBillForm>().GetLogProvinces(FillProvince, 5);
        }
    }

    /// <summary>
    /// Closes any open dropdown list, which would otherwise stay on screen without the page.
    /// </summary>
    public virtual void ClosePage()
    {
        provinceDropdown.Hide();
        cityDropdown.Hide();
        dealerDropdown.Hide();
    }

    protected abstract void ConfirmOnClick(GameObject go);

    protected abstract void CloseOnClick(GameObject go);

    /// <summary>
    /// Leaves text as the only option, shown and chosen. The choice is announced, so the lists
    /// that follow this one are cleared too.
    /// </summary>
    protected void ClearDropdown(Dropdown dropdown, string text)
    {
        dropdown.ClearOptions();
        dropdown.options.Add(new Dropdown.OptionData(text));
        dropdown.RefreshShownValue();
        dropdown.onValueChanged.Invoke(0);
    }

    void FillProvince(JsonToObj jto)
    {
        ClearDropdown(provinceDropdown, "请选择省");
        provinces = jto.JsonToCarInfo() ?? new CarInfo[0];
        for (int i = 0; i < provinces.Length; i++)
        {
            provinceDropdown.options.Add(new Dropdown.OptionData(provinces[i].name));
        }
        provinceDropdown.RefreshShownValue();
    }

    void ProvinceCallBack(int value)
    {
        ClearDropdown(cityDropdown, "请选择市");
        if (value <= 0 || value > provinces.Length)
        {
            return;
        }
        // The city request reads the chosen province from GlobalControl.
        GlobalControl.provinceId = provinces[value - 1].id;
        GlobalControl.province = provinces[value - 1].name;
        NetInteractionManager.Instance().GetComponent<BackstageBillForm>().GetLogCities(FillCity, 5);
    }

    void FillCity(JsonToObj jto)
    {
        ClearDropdown(cityDropdown, "请选择市");
        cities = jto.JsonToCarInfo();
        if (cities == null)
        {
            return;
        }
        for (int i = 0; i < cities.Length; i++)
        {
            cityDropdown.options.Add(new Dropdown.OptionData(cities[i].name));
        }
        cityDropdown.RefreshShownValue();
    }

    void CityCallBack(int value)
    {
        ClearDropdown(dealerDropdown, "请选择经销商");
        if (value <= 0 || value > cities.Length)
        {
            return;
        }
        GlobalControl.city_id = cities[value - 1].id;
        GlobalControl.city = cities[value - 1].name;
        NetInteractionManager.Instance().GetComponent<BackstageBillForm>().GetLog4S(Fill4S, 5);
    }

    /// <summary>
    /// allAgency is indexed by the dealer option, so entry 0 is a blank stand-in for the
    /// placeholder.
    /// </summary>
    protected virtual void Fill4S(JsonToObj jto)
    {
        ClearDropdown(dealerDropdown, "请选择经销商");
        SSSSInfo[] dealers = jto.JsonToSSSSInfo() ?? new SSSSInfo[0];
        dealerDropdown.allAgency = new SSSSInfo[dealers.Length + 1];
        dealerDropdown.allAgency[0] = new SSSSInfo();
        for (int i = 0; i < dealers.Length; i++)
        {
            dealerDropdown.allAgency[i + 1] = dealers[i];
            dealerDropdown.options.Add(new Dropdown.OptionData(dealers[i].name));
        }
        dealerDropdown.RefreshShownValue();
    }
}
