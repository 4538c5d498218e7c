/*
 * Builds query dictionaries from GlobalControl values for the province, city, dealer and car-type
 * lookups and for the booking and enquiry posts. Each is sent through Send as a Get or Post
 * coroutine tagged with this type's name. Every reply returns to BackstageEventCallBack carrying
 * its Callback and repeatNum, so a failed request is re-sent by matching its Url to the method
 * that built it. Init must subscribe before any request, and Over unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Requests of the booking, enquiry and dealer forms. Every reply arrives in
/// BackstageEventCallBack, which hands it to the request's own Callback.
/// </summary>
public class BackstageBillForm : BackstageInteractionBase
{
    public BackstageBillForm()
    {
        Type = InteractionType.BackstageBillForm;
    }

    public override void Init(NetInteractionManager manager)
    {
        this.manager = manager;
        EventManager.Instance().AddListener<BackstageEvent>(Type.ToString(), BackstageEventCallBack);
    }

    public override void Over()
    {
        EventManager.Instance().RemoveListener<BackstageEvent>(Type.ToString(), BackstageEventCallBack);
    }

    public override void Update()
    {
    }

    public void BackstageEventCallBack(EventBase e)
    {
        BackstageEvent myEvent = e as BackstageEvent;

        // A failure with no attempts left reaches the callback as empty text, which it reads as
        // IsJsonNull.
        if (myEvent.IsSuccess || myEvent.repeatNum <= 0)
        {
            myEvent.Callback(new JsonToObj(myEvent.IsSuccess ? myEvent.Info : string.Empty));
            return;
        }

        // Each retry reads its values from GlobalControl again, as the first request did.
        int repeatNum = myEvent.repeatNum - 1;
        // Matching is on the full URL, root plus path, as Send builds it. A first call with
        // repeatNum 2 is sent at most three times: failures at 2 and 1 are re-sent with 1 and 0,
        // and the reply at 0 reaches the callback whatever it is. A failed reply whose Url matches
        // no branch gets neither a retry nor a callback.
        if (myEvent.Url == GlobalControl.ROOTurl + GlobalControl.getProvincesURL)
        {
            GetLogProvinces(myEvent.Callback, repeatNum);
        }
        else if (myEvent.Url == GlobalControl.ROOTurl + GlobalControl.getCitiesURL)
        {
            GetLogCities(myEvent.Callback, repeatNum);
        }
        else if (myEvent.Url == GlobalControl.ROOTurl + GlobalControl.ssssInfoURL)
        {
            GetLog4S(myEvent.Callback, repeatNum);
        }
        else if (myEvent.Url == GlobalControl.ROOTurl + GlobalControl.carTypeURL)
        {
            GetLogCarType(myEvent.Callback, repeatNum);
        }
        else if (myEvent.Url == GlobalControl.ROOTurl + GlobalControl.bookTestDriveURL)
        {
            PostLogBookDrive(myEvent.Callback, repeatNum);
        }
        else if (myEvent.Url == GlobalControl.ROOTurl + GlobalControl.enquiryURL)
        {
            PostLogEnquiry(myEvent.Callback, repeatNum);
        }
    }

    /// <summary>
    /// Each call returns a new dictionary, so callers can add their own keys without touching other
    /// requests.
    /// </summary>
    private Dictionary<string, string> UserInfo()
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("uid", GlobalControl.userID);
        dic.Add("token", GlobalControl.token);
        dic.Add("factory", GlobalControl.factory);
        return dic;
    }

    private void Send(string url, Dictionary<string, string> dic, JTOCallback callback, int repeatNum, bool post)
    {
        BackstageEvent e = new BackstageEvent(null, false);
        e.Callback = callback;
        e.repeatNum = repeatNum;
        // The callback and attempt count ride on the event so the reply handler can call back or
        // retry; url arrives as a path and is prefixed here with ROOTurl.
        Tool.Instance().StartCustomCoroutine(post ? Post(GlobalControl.ROOTurl + url, dic, Type.ToString(), e) : Get(GlobalControl.ROOTurl + url, dic, Type.ToString(), e));
    }

    //获取省份
    public void GetLogProvinces(JTOCallback callback, int repeatNum)
    {
        Send(GlobalControl.getProvincesURL, UserInfo(), callback, repeatNum, false);
    }

    //获取GlobalControl.provinceId省份的城市
    public void GetLogCities(JTOCallback callback, int repeatNum)
    {
        Dictionary<string, string> dic = UserInfo();
        dic.Add("province_id", GlobalControl.provinceId);
        Send(GlobalControl.getCitiesURL, dic, callback, repeatNum, false);
    }

    //获取GlobalControl.city_id城市的经销商
    public void GetLog4S(JTOCallback callback, int repeatNum)
    {
        Dictionary<string, string> dic = UserInfo();
        dic.Add("carid", GlobalControl.CAR_ID);
        dic.Add("city_id", GlobalControl.city_id);
        Send(GlobalControl.ssssInfoURL, dic, callback, repeatNum, false);
    }

    //获取GlobalControl.agencyID经销商的车型
    public void GetLogCarType(JTOCallback callback, int repeatNum)
    {
        Dictionary<string, string> dic = UserInfo();
        dic.Add("dealer_id", GlobalControl.agencyID);
        Send(GlobalControl.carTypeURL, dic, callback, repeatNum, false);
    }

    // The filled form: name, phone, dealer and car type.
    private Dictionary<string, string> FormInfo()
    {
        Dictionary<string, string> dic = UserInfo();
        dic.Add("name", GlobalControl.userName);
        dic.Add("phone", GlobalControl.formTele);
        dic.Add("dealer_id", GlobalControl.agencyID);
        // Uses choiceCarID, the car picked in the form, whereas GetLog4S sends CAR_ID under the
        // same key.
        dic.Add("carid", GlobalControl.choiceCarID);
        return dic;
    }

    //预约试驾
    public void PostLogBookDrive(JTOCallback callback, int repeatNum)
    {
        // Booking and enquiry send identical form fields and differ only in endpoint; both use
        // POST.
        Send(GlobalControl.bookTestDriveURL, FormInfo(), callback, repeatNum, true);
    }

    //询价
    public void PostLogEnquiry(JTOCallback callback, int repeatNum)
    {
        Send(GlobalControl.enquiryURL, FormInfo(), callback, repeatNum, true);
    }

    //记录拨打经销商电话，不重试
    public void GetLogTele(JTOCallback callback, ClickLogTele type)
    {
        Dictionary<string, string> dic = UserInfo();
        dic.Add("dealer_id", GlobalControl.agencyID);
        dic.Add("type", type.ToString());
        // With repeatNum 0 the first reply, failed or not, goes straight to the callback, so this
        // Url is never matched for a retry.
        Send(GlobalControl.teleURL, dic, callback, 0, false);
    }
}
