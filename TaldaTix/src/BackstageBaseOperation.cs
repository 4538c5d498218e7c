/*
 * Builds and sends the app's backstage requests: device init, scene download or use reports,
 * heartbeats, verification code, token check, login, a QR share and a city/province lookup. Each
 * one is a Get or Post coroutine started through Tool and tagged with this interaction's Type
 * string. Init registers BackstageEventCallBack on EventManager under that same key, and Over
 * removes it, so the callback is only registered between those two calls. The callback routes on
 * the event's Url: it runs any per-request Callback on success, logs errors for the scene-use and
 * heartbeat endpoints, and retries the city/province request on failure.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BackstageBaseOperation : BackstageInteractionBase
{
    /// <summary>
    /// Scene key read by every heartbeat send. Each ControlHeartBeats call overwrites it, including
    /// the stopping call.
    /// </summary>
    private string heartbeatType;
    private float heartbeatInterval = 10;
    /// <summary>
    /// Countdown in seconds. A negative value means no heartbeat coroutine is running, and
    /// ControlHeartBeats uses that to decide whether to start one, so the -1 start value makes the
    /// first call start the timer.
    /// </summary>
    private float heartTimeCount = -1;
    /// <summary>
    /// Handle of the running HeartBeatsInterval coroutine, kept so ControlHeartBeats(-1) can stop
    /// it through Tool.
    /// </summary>
    private IEnumerator heartBeats;

    public BackstageBaseOperation()
    {
        // Type.ToString() becomes both the EventManager listener key and the tag passed with every
        // request below.
        Type = InteractionType.BaseOperation;
    }

    public override void Init(NetInteractionManager manager)
    {
        this.manager = manager;
        // EventManager appends to any delegate already under this key, so calling Init twice makes
        // the callback run twice per event.
        EventManager.Instance().AddListener<BackstageEvent>(Type.ToString(), BackstageEventCallBack);
    }

    public override void Over()
    {
        // Removes one registered copy. Over should pair with each Init, or the callback stays
        // attached.
        EventManager.Instance().RemoveListener<BackstageEvent>(Type.ToString(), BackstageEventCallBack);
    }

    public void BackstageEventCallBack(EventBase e)
    {
        // Assumes the event is a BackstageEvent; any other EventBase type makes the cast give
        // null.
        BackstageEvent myEvent = e as BackstageEvent;

        if (myEvent.IsSuccess)
        {

            if (myEvent.Callback != null)
            {
                // On success the request's own Callback runs first, the city/province one included.
                myEvent.Callback(new JsonToObj(myEvent.Info));
            }

            // Urls are compared as full strings, ROOTurl plus endpoint path, so a request sent to
            // any other base matches none of these branches.
            if (myEvent.Url.Equals(GlobalControl.ROOTurl + GlobalControl.infoDownloadUseURL))
            {
                SceneUseResult sceneUseResult = ReadFileTool.JsonToClass<SceneUseResult>(myEvent.Info);
                // An ok value of "0" from the server marks a rejected report; it is only logged
                // and nothing is resent.
                if (sceneUseResult.ok.Equals("0"))
                {    
                    Debug.LogError("工具下载使用Error");
                }
            }
            else if (myEvent.Url.Equals(GlobalControl.ROOTurl + GlobalControl.heartbeatsURL))
            {
                HeartBeatsResult heartBeatsResult = ReadFileTool.JsonToClass<HeartBeatsResult> (myEvent.Info);
                if (heartBeatsResult.ok.Equals("0"))
                {
                    Debug.LogError("心跳Error");
                }
            }
        }
        else
        {
            if (myEvent.Url.Equals(GlobalControl.ROOTurl + GlobalControl.infoDownloadUseURL))
            {
                Debug.LogError("工具下载使用Error");
            }
            else if (myEvent.Url.Equals(GlobalControl.ROOTurl + GlobalControl.heartbeatsURL))
            {
                Debug.LogError("心跳Error");
            }
            //返回失败判断url
            else if (myEvent.Url.Equals(GlobalControl.ROOTurl + GlobalControl.tokenURL) || myEvent.Url.Equals(GlobalControl.ROOTurl + GlobalControl.loginURL) || myEvent.Url.Equals(GlobalControl.ROOTurl + GlobalControl.codeURL))
            {
                // A failed token check, login or code request still calls back, passing empty text to JsonToObj.
                myEvent.Callback(new JsonToObj(string.Empty));
            }
            else if (myEvent.Url == GlobalControl.ROOTurl + GlobalControl.cityProvinceURL)
            {
                // This decrements repeatNum, then retries at once with no delay. Since
                // GetLogCityProvince stops below zero, a start value of 2 gives three requests in
                // total.
                GetLogCityProvince(myEvent.Callback, myEvent.repeatNum -= 1);
            }
        }
    }


    //从后台学工具获取Token
    public void GetTokenInfoFromBackstage()
    {
        // Order matters: these fill GlobalControl.uniqueID, bundleId and operation, which the
        // dictionary below reads.
        InitUniqueId();
        InitBundleID();
        InitOperating();

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("v_sdk", GlobalControl.sdkVersion);
        dic.Add("oper", GlobalControl.operation);
        dic.Add("m", GlobalControl.uniqueID);
        dic.Add("appid", GlobalControl.appId);
        dic.Add("bundleid", GlobalControl.bundleId);
        dic.Add("car", GlobalControl.CAR_ID);

        // No Callback is attached, so the success path only runs the Url checks for this response.
        BackstageEvent e = new BackstageEvent(null, false);
        Tool.Instance().StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.initURL, dic, Type.ToString(), e));
    }

    //初始化设备编号
    private void InitUniqueId()
    {
        string platformName = AssetBundles.Utility.GetPlatformName();
        // Android, WebGL and every other platform except iOS all use GetMacAddress; on iOS
        // uniqueID is left unchanged.
        if(platformName.Equals("Android") || platformName.Equals("WebGL"))
        {
            GlobalControl.uniqueID = GetMacAddress();
        }
        else if(!platformName.Equals("iOS"))
        {
            GlobalControl.uniqueID = GetMacAddress();
        }
    }

    //初始化包名版本号
    private void InitBundleID()
    {
        string platformName = AssetBundles.Utility.GetPlatformName();
        if (platformName.Equals("Android"))
        {
            GlobalControl.bundleId = GetAndroidBundleID();
        }
        else if (platformName.Equals("iOS"))
        {
            GlobalControl.bundleId = BundleVersionBindings.BundleID;
        }

        // Fallback id when no platform value was found, for example in the editor or on WebGL
        // where neither branch above runs, or when Android returned empty.
        if(GlobalControl.bundleId==null || GlobalControl.bundleId.Equals(String.Empty))
        {
            GlobalControl.bundleId = "com.ios.demo";
        }
    }

    //初始化操作系统版本
    private void InitOperating()
    {
        GlobalControl.operation = SystemInfo.operatingSystem;
    }

    /// <summary>
    /// 获取MAC地址方法
    /// </summary>
    /// <returns></returns>
    public static string GetMacAddress()
    {
      
        // Off Android there is no Java side, so the device's own id is used.
        if (Application.platform != RuntimePlatform.Android)
        {
            return SystemInfo.deviceUniqueIdentifier;
        }
        // Reaches the Java side through JNI and calls the class's static GetMAC method.
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.GetMac.MainActivity");

        return "mac地址为：" + ajc.CallStatic<string>("GetMAC");

    }

    /// <summary>
    /// 获取安卓包名版本
    /// </summary>
    /// <returns></returns>
    public static string GetAndroidBundleID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Walks UnityPlayer.currentActivity to the application context and returns its package
            // name.
            AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject joActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject joApplication = joActivity.Call<AndroidJavaObject>("getApplicationContext");
            return joApplication.Call<string>("getPackageName");
        }
        return string.Empty;
    }


    //点击下载工具或者进入工具提交后台服务器信息
    private void SubmitDownloadOrEnterInfoToBackstage(string _key,string _value)
    {
        Debug.LogError(_key +" " +_value);
        // _value is the scene name and a state separated by ':'. For example, "ARShow:1" gives
        // ctype "1" from AR and utype "2" from state 1. A MainScene name or state "-1" sends
        // nothing.
        string[] strs = _value.Split(':');
        string ctype = string.Empty;
        string utype = string.Empty;
        if (strs[0].Contains("MainScene"))
        {
            return;
        }
        // Checks run in order on the scene part, so a name containing both AR and VR counts as AR.
        // "take" and "share" are matched against the whole value only when no scene word matched.
        if (strs[0].Contains("AR"))
        {
            ctype = "1";
        }
        else if (strs[0].Contains("VR"))
        {
            ctype = "2";
        }
        else if (strs[0].Contains("Movie"))
        {
            ctype = "3";
        }
        else if (_value.Equals("take"))
        {
            ctype = "4";
            utype = "2";
        }
        else if (_value.Equals("share"))
        {
            ctype = "5";
            utype = "2";
        }
        // A state part overrides any utype set above; states other than -1, 0 or 1 leave it
        // unchanged. With no match at all, empty ctype and utype are still sent.
        if (strs.Length > 1)
        {

            if (strs[1].Equals("-1"))
            {
                return;
            }
            else if (strs[1].Equals("1"))
            {
                utype = "2";
            }
            else if (strs[1].Equals("0"))
            {
                utype = "1";
            }
        }

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("token", GlobalControl.token);
        dic.Add("ctype", ctype);
        dic.Add("utype", utype);
        dic.Add("series_id", GlobalControl.SeriesId);
        dic.Add("uid", GlobalControl.userID);

        BackstageEvent e = new BackstageEvent(null, false);
        Tool.Instance().StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.infoDownloadUseURL, dic, Type.ToString(), e));
    }
    
    public void SceneDownloadOrEnterOut(string value)
    {
        // The key is only printed in the log line of the method below.
        SubmitDownloadOrEnterInfoToBackstage(BehaviorLogType.SceneInfo, value);
    }

    //提交心跳信息到后台
    private void SubmitHeartBeatsToBackstage(string _key,string _value)
    {
        string utype = string.Empty;

        // Here the scene type comes from _key, which holds heartbeatType, while the timer always
        // passes an empty _value.
        if (_key.Contains("MainScene"))
        {
            return;
        }
        if (_key.Contains("AR"))
        {
            utype = "1";
            // Inside the car the code is doubled as text, so AR gives "11" and VR "22". Movie has
            // no in-car variant, and an unmatched scene sends an empty utype.
            if (GlobalControl.InCar)
            {
                //室内
                utype += utype;
            }
        }
        else if (_key.Contains("VR"))
        {
            utype = "2";
            if(GlobalControl.InCar)
            {
                //室内
                utype += utype;
            }
        }
        else if (_key.Contains("Movie"))
        {
            utype = "3";
        }

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("token", GlobalControl.token);
        dic.Add("utype", utype);
        dic.Add("series_id", GlobalControl.SeriesId);
        dic.Add("uid", GlobalControl.userID);

        BackstageEvent e = new BackstageEvent(null, false);
        Tool.Instance().StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.heartbeatsURL, dic, Type.ToString(), e));
    }

    //开启心跳定时
    private IEnumerator HeartBeatsInterval(string type)
    {  
        // A send happens only when the count equals the literal 10 exactly: at start and after
        // each reset. If heartbeatInterval stops being 10, no heartbeat is ever sent. The type
        // argument is not read; the heartbeatType field is used at each send.
        heartTimeCount = heartbeatInterval;
        // If ControlHeartBeats sets -1 while this waits at the yield, this check fails on the next
        // frame and the coroutine ends even without StopCoroutine.
        while (heartTimeCount >= 0)
        {
            if (heartTimeCount==10)
            {
                SubmitHeartBeatsToBackstage(heartbeatType, string.Empty);
            }
            // Example: with a 10 s interval at 60 fps the count falls about 0.0167 per frame. On
            // the frame it drops below zero it resets to 10, and the loop sends again at once
            // without yielding.
            heartTimeCount -= Time.deltaTime;
            if (heartTimeCount >= 0)
            {
                yield return null;
            }
            else
            {
                heartTimeCount = heartbeatInterval;
            }
          
        }
    }

    /// <summary>
    /// Only -1 stops the timer and its running coroutine. Any other time
    /// value starts the timer, or restarts the countdown so a beat goes out on the next frame. The
    /// value itself is never used as the interval.
    /// </summary>
    public void ControlHeartBeats(string type,float time=10)
    {
        heartbeatType = type;

        if (time == -1)
        {
            heartTimeCount = time;
            // Stopped through Tool, the same object that started it.
            if (heartBeats != null) Tool.Instance().StopCoroutine(heartBeats);
            return;
        }
        else if (heartTimeCount < 0)
        {
            // Starting only while the count is negative keeps at most one timer running from these
            // calls.
            heartBeats = HeartBeatsInterval(heartbeatType);
            Tool.Instance().StartCustomCoroutine(heartBeats);
        }
        else
        {
            //重置计时
            heartTimeCount = heartbeatInterval;
        }


    }

    //获取验证码
    public void GetCode(JTOCallback callback)
    {
        // Phone and factory come from GlobalControl and must be set before calling. On failure the
        // callback still runs with empty text.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("phone", GlobalControl.tele);
        dic.Add("factory_id", GlobalControl.factory);

        BackstageEvent e = new BackstageEvent(null, false);
        e.Callback = callback;
        Tool.Instance().StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.codeURL, dic, Type.ToString(), e));

    }


    public void TokenValidation(JTOCallback callback)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();

        // Unlike GetCode and login, phone and token come from saved PlayerPrefs; missing keys read
        // as empty strings.
        dic.Add("phone", PlayerPrefs.GetString("PhoneNumber"));
        dic.Add("token", PlayerPrefs.GetString("token"));
        dic.Add("factory_id", GlobalControl.factory);

        BackstageEvent e = new BackstageEvent(null, false);
        e.Callback = callback;
        Tool.Instance().StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.tokenURL, dic, Type.ToString(), e));
    }

    //登陆
    public void SubmitLoginInfoToBackstage(JTOCallback callback)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic.Add("phone", GlobalControl.tele);
        dic.Add("code", GlobalControl.code);
        dic.Add("factory_id", GlobalControl.factory);

        BackstageEvent e = new BackstageEvent(null, false);
        e.Callback = callback;
        // Login is the only ROOTurl request here sent by Post.
        Tool.Instance().StartCustomCoroutine(Post(GlobalControl.ROOTurl + GlobalControl.loginURL, dic, Type.ToString(), e));

    }


    //微信二维码接口测试
    public void ARSharePhoto(JTOCallback callback)
    {
        // Milliseconds since the Unix epoch in UTC. The same value is sent as timestamp and hashed
        // into the signature, so both must come from this one ts.
        TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);

     

        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("type", "1");
        dic.Add("scene_str", GlobalControl.uniqueID);
        dic.Add("timestamp",  Convert.ToInt64(ts.TotalMilliseconds).ToString());
        dic.Add("echostr", "test");
        dic.Add("signature", Tool.Instance().Md5Sum(Convert.ToInt64(ts.TotalMilliseconds).ToString() + "testYOUR_SIGNATURE_SECRET"));

        BackstageEvent e = new BackstageEvent(null, false);
        e.Callback = callback;
        // Posts to a fixed absolute address rather than ROOTurl, so no Url branch of
        // BackstageEventCallBack matches it; only its Callback runs on success.
        Tool.Instance().StartCustomCoroutine(Post("http://wxtest.carmaker.example/interface/common/qrcode/create", dic, Type.ToString(), e));
    }

    //获取地址信息（城市、国家）
    public void GetLogCityProvince(JTOCallback callback,int repeatNum)
    {
        // repeatNum counts the retries left. A negative value sends nothing and ends the retry
        // chain.
        if (repeatNum < 0)
        {
            return;
        }

        Dictionary<string, string> dic = new Dictionary<string, string>();

        dic.Add("uid", GlobalControl.userID);
        dic.Add("token", GlobalControl.token);
        dic.Add("factory", GlobalControl.factory);
        dic.Add("loc",GlobalControl.lonlat);  
        dic.Add("v_sdk", GlobalControl.sdkVersion);
        dic.Add("oper", GlobalControl.operation);
        dic.Add("appid", GlobalControl.appId);
        dic.Add("bundleid", GlobalControl.bundleId);

        BackstageEvent e = new BackstageEvent(null, false);
        e.Callback = callback;
        // Stored on the event so the failure branch can call back here with one less.
        e.repeatNum = repeatNum;
        Tool.Instance().StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.cityProvinceURL, dic, Type.ToString(), e));
    }



    /// <summary>
    /// Empty per-frame hook; the heartbeat runs in its own coroutine.
    /// </summary>
    public override void Update()
    {

    }
}
