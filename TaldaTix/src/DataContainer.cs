/*
 * Holds one dealer's data and shows it as a hoverable bar in the VR dealer list. SetData fills the
 * name and address texts and chooses the online or offline icon. Start wires hover on the Mask
 * child to show the state labels, and hover on the Online and Offline icons to register
 * ButtonMethod with Circle.instance. A click finds the entry in agencyCanvas.AgencyBarDataList
 * from the bar's place in the hierarchy and stores its id as agencyCanvas.dealerId. Communicate
 * then closes the dealer panel and either waits for a live dealer or opens voice recording.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 专门为服务器端提供的数据解析类
/// </summary>
public class AgencyBarData
{
    public string name;                    // 4S店名称
    public string id;                      // 4S店ID
    public string distance;                // 4S店距离
    public string connectState;            // 4S店连接状态
    public float discount;                 // 4S店折扣优惠
    public int haveCar;                    // 4S店是否有车
    public bool isBookDrive = false;       // 4S店是否能够预约试驾
    public string address;                // 4S店地址

    public AgencyBarData() { }

    /// <summary>
    /// A null or empty state becomes "0". SetData counts only "1" as online, so a missing state
    /// shows as offline.
    /// </summary>
    public AgencyBarData(string dealerName, string dealerId, string dealerDistance, string state, float dealerDiscount, int stock, string dealerAddress)
    {
        name = dealerName;
        id = dealerId;
        distance = dealerDistance;
        if (string.IsNullOrEmpty(state))
        {
            connectState = "0";
        }
        else
        {
            connectState = state;
        }
        discount = dealerDiscount;
        haveCar = stock;
        address = dealerAddress;
    }
}

// 模块描述: 经销商条脚本
public class AgencyButton : MonoBehaviour
{
    public Transform shopName;
    public Transform distance;
    public Transform address;

    public Transform onlineState;
    public GameObject mask;

    /// <summary>
    /// Set by ChangeOnlineState and read by Communicate to choose between live contact and a voice
    /// message.
    /// </summary>
    bool isConnect = false;

    AgencyCanvas agencyCanvas;

    void Start()
    {
        // Start runs its child lookups again with the same paths that SetData uses. Children must
        // be named Mask and OnlineState, and OnlineState must hold Online, Offline and Text.
        agencyCanvas = ENV_VR.Instance().AgencyCanvas.GetComponent<AgencyCanvas>();
        mask = transform.Find("Mask").gameObject;
        EventTriggerListener.Get(mask).onEnter = OnEnterBarMethod;
        EventTriggerListener.Get(mask).onExit = OnExitBarMethod;
        onlineState = transform.Find("OnlineState");

        EventTriggerListener_VR.Get(onlineState.Find("Online").gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(onlineState.Find("Offline").gameObject).onEnter = OnEnterMethod;
    }

    public void SetData(AgencyBarData data)
    {
        // SetData looks up its children itself, so the references are set even when it runs before
        // Start.
        onlineState = transform.Find("OnlineState");
        shopName = transform.Find("ShopName");
        address = transform.Find("Address");
        mask = transform.Find("Mask").gameObject;

        // Names longer than 17 characters are cut to their first 16 plus an ellipsis, so a
        // 20-character name shows 16 characters and "···". A name of exactly 17 characters is kept
        // whole. The cut also changes the passed-in data object.
        if (data.name.Length > 17)
        {
            data.name = data.name.Substring(0, 16) + "···";
        }
        shopName.GetComponent<Text>().text = data.name;
        address.GetComponent<Text>().text = data.address;

        // Data made with the parameterless constructor has no connectState, so it must be set
        // before this call.
        ChangeOnlineState(data.connectState.Equals("1"));
    }

    public void ChangeOnlineState(bool isOnline)
    {
        isConnect = isOnline;
        onlineState.Find("Online").gameObject.SetActive(isConnect);
        onlineState.Find("Offline").gameObject.SetActive(!isConnect);
        // The caption offers live chat when the dealer is online and a message otherwise.
        onlineState.transform.Find("Text").GetComponent<Text>().text = isOnline ? "在线沟通···" : "给我留言···";
    }

    private void ButtonMethod(GameObject go)
    {
        // Expects Online/Offline under OnlineState, under a bar, under a row. For example, with
        // MaxRowContent 5, page 1, row 1 and bar 2, the entry is 17.
        int agencyId = go.transform.parent.parent.GetSiblingIndex();
        int pageId = go.transform.parent.parent.parent.GetSiblingIndex();
        // dealerId is set before the switch so that Communicate and the canvas methods it calls
        // work on the chosen dealer.
        agencyCanvas.dealerId = agencyCanvas.AgencyBarDataList[(agencyCanvas.pageNum * 2 + pageId) * agencyCanvas.MaxRowContent + agencyId].id;

        // Both icons call Communicate, and isConnect decides what happens there. Any other object
        // name sets dealerId and does nothing more.
        switch (go.name)
        {
            case "Online":
                // 在线沟通
                Communicate();
                break;
            case "Offline":
                // 留言
                Communicate();
                break;
            default:
                break;
        }
    }

    private void OnEnterBarMethod(GameObject go)
    {
        BarActive(true);
    }

    private void OnExitBarMethod(GameObject go)
    {
        BarActive(false);
    }

    /// <summary>
    /// Shows or hides the caption and both icon backgrounds together, for the bar hover and the
    /// icon hover alike.
    /// </summary>
    private void BarActive(bool isActive)
    {
        onlineState.Find("Text").gameObject.SetActive(isActive);
        onlineState.Find("Online/BG").gameObject.SetActive(isActive);
        onlineState.Find("Offline/BG").gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Hovering an icon keeps the bar highlighted. It also gives Circle.instance this icon and
    /// ButtonMethod, and sets the icon's click and exit handlers on each entry.
    /// </summary>
    private void OnEnterMethod(GameObject go)
    {
        BarActive(true);
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = OnExitMethod;
    }

    private void OnExitMethod(GameObject go)
    {
        // Clears the bar highlight before Circle.instance handles the exit.
        OnExitBarMethod(null);
        Circle.instance.OnExitMethod(go);
    }

    public void Communicate()
    {
        OnExitBarMethod(null);
        // The dealer panel is closed before either contact path opens its own UI.
        agencyCanvas.ControlAgencyPanel(false);

        if (isConnect)
        {
            RuntimePlatform platform = Application.platform;
            // On iPhone players and in the macOS editor, live contact only shows a "coming soon"
            // alert.
            if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.OSXEditor)
            {
                AlertUI.Instance.SetAlert(string.Empty, "敬请期待", string.Empty);
            }
            else
            {
                // 联系在线经销商
                agencyCanvas.ControlReminderAndWaiting(true, "Waitting");
            }
        }
        else
        {
            // 主要用于预约回访
            // 发语音留言
            agencyCanvas.ControlRecordVoice(true, true);
        }
    }
}
