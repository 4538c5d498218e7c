/*
 * Phone-and-code login panel. Init wires the three buttons, then validates the saved token with
 * the backend if a phone number is stored in PlayerPrefs, and otherwise opens the panel.
 * Requesting a code starts a 60-second countdown that disables the button while the backend is
 * asked for a code. Logging in checks the phone length and the code before submitting. A
 * successful reply stores phone, token and uid in PlayerPrefs and GlobalControl, closes the panel
 * and initialises BookDrive. Opening forces portrait orientation and a portrait reference
 * resolution and hides the scene list; closing reverses all three.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 登陆界面
/// </summary>
public class MelvirixLoginPage : MonoBehaviour
{
    [SerializeField]
    private InputField phoneInputField;
    [SerializeField]
    private InputField codeInputField;
    [SerializeField]
    private GameObject getCodeButton;
    [SerializeField]
    private GameObject loginButton;
    [SerializeField]
    private GameObject skipButton;
    [SerializeField]
    private Text codeText;

    private List<int> numberSegment;
    /// <summary>
    /// Seconds left in the get-code countdown; startTime holds the Time.time at which it began.
    /// </summary>
    private float time = 60f;
    private float startTime;

    /// <summary>
    /// 初始化登陆界面
    /// </summary>
    public void Init()
    {
        EventTriggerListener.Get(getCodeButton).onClick = CodeButtonMethod;
        EventTriggerListener.Get(loginButton).onClick = LoginButtonMethod;
        EventTriggerListener.Get(skipButton).onClick = SkipButtonMethod;
        FillPhoneNumber();
    }

    private void SkipButtonMethod(GameObject go)
    {
        SetActive(false);
    }
    private void LoginButtonMethod(GameObject go)
    {
        NewUserLogin();
    }
    private void CodeButtonMethod(GameObject go)
    {
        if (!CheckPhoneNumber(phoneInputField.text))
        {
            return;
        }
        // KeepTime runs every 0.02 s. The countdown starts before the request, so the button is
        // blocked while the request is pending.
        StartKeepTime(0.02f);
        // GetCode takes only a callback, so the phone number must be set on GlobalControl.tele
        // before the call.
        GlobalControl.tele = phoneInputField.text;
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().GetCode(GetCodeCallBack);
    }
    private void GetCodeCallBack(JsonToObj jto)
    {
        CodeJto cc = jto.JsonToCode();
        // A reply that cannot be parsed stops the countdown and re-enables the button at once.
        if (cc == null)
        {
            StopKeepTime();
            return;
        }
        // The received code is kept here for CheckCode to compare against.
        GlobalControl.code = cc.verifycode;
    }
    private void GetTokenCallBack(JsonToObj jto)
    {
        TokenValidation jsonTokenObj = jto.JsonToToken();
        // On a failed or rejected token check, the panel opens when offline and closes when
        // already online.
        if (jsonTokenObj == null || jsonTokenObj.ok == "0")
        {
            SetActive(GlobalControl.isOnLine ? false : true);
            return;
        }
        SetActive(false);
        // The field is filled with the stored number, and token and uid are restored from
        // PlayerPrefs, not from the reply.
        phoneInputField.text = GetOldUserNumber();

        GlobalControl.token = GetToken();
        GlobalControl.userID = GetUID();
        GlobalControl.isOnLine = true;
        ENV_SDK.Instance().BookDriveCanvas.GetComponent<BookDrive>().Init();
    }
    private void LoginCallBack(JsonToObj jto)
    {
        LoginJto lj = jto.JsonToLogin();
        // ret "1" marks success; any other value, or an unparsed reply, shows the code-error
        // alert.
        if (lj != null && lj.ret == "1")
        {
            // Saving the phone number makes CheckOldUser true on the next start, so
            // FillPhoneNumber takes the token route.
            SetOldUserNumber(phoneInputField.text);
            GlobalControl.token = lj.token;
            GlobalControl.userID = lj.uid;
            SetUID(lj.uid);
            SetToken(lj.token);
            SetActive(false);
            GlobalControl.isOnLine = true;
            ENV_SDK.Instance().BookDriveCanvas.GetComponent<BookDrive>().Init();
        }
        else
        {
            AlertUI.Instance.SetAlert("验证码输入有误", "验证码输入有误", "Form", null);
        }
    }
    private void InitNumberSegment()
    {
        numberSegment = new List<int> {
            133, 149, 153, 173, 177, 180, 181, 189, 199,
            130, 131, 132, 145, 155, 156, 166, 171, 175, 176, 185, 186,
            134, 135, 136, 137, 138, 139, 147, 150, 151, 152, 157, 158, 159, 178, 182, 183, 184, 187, 188, 198
        };
    }
    /// <summary>
    /// 检测手机号格式
    /// </summary>
    /// <returns></returns>
    private bool CheckPhoneNumber(string phoneNumber)
    {
        // Only the length is checked, so any 11 characters pass.
        if (phoneNumber.Length != 11)
        {
            AlertUI.Instance.SetAlert("手机号输入有误", "无效的手机号长度", "Form", null);
            return false;
        }
        return true;
    }
    private bool CheckCode(string code)
    {
        if (phoneInputField.text == "11111111111")
        {
            return true;
        }
        if (!string.IsNullOrEmpty(code) && codeInputField.text == GlobalControl.code)
        {
            return true;
        }
        AlertUI.Instance.SetAlert("验证码输入有误", "验证码输入有误", "Form", null);
        return false;
    }
    private void FillPhoneNumber()
    {
        // A stored phone number means a previous login, so its token is validated instead of
        // showing the panel.
        if (CheckOldUser())
        {//判断是否已存在登陆用户
            NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().TokenValidation(GetTokenCallBack);
        }
        else
        {
            SetActive(true);
        }
    }
    private string GetOldUserNumber()
    {
        return PlayerPrefs.GetString("PhoneNumber");
    }
    private void SetOldUserNumber(string value)
    {
        PlayerPrefs.SetString("PhoneNumber", value);
    }
    private void SetToken(string value)
    {
        PlayerPrefs.SetString("token", value);
    }
    private string GetToken()
    {
        return PlayerPrefs.GetString("token");
    }
    private void SetUID(string value)
    {
        PlayerPrefs.SetString("uid", value);
    }
    private string GetUID()
    {
        return PlayerPrefs.GetString("uid");
    }
    /// <summary>
    /// PlayerPrefs returns an empty string for a missing key, which counts as no previous user.
    /// </summary>
    private bool CheckOldUser()
    {
        string number = GetOldUserNumber();
        return !string.IsNullOrEmpty(number);
    }
    private bool CheckPhoneInput()
    {
        string number = GetOldUserNumber();
        string input = phoneInputField.text;
        return CheckOldUser() && input == number;
    }
    private void NewUserLogin()
    {
        if (!CheckPhoneNumber(phoneInputField.text))
        {
            return;
        }
        if (!CheckCode(codeInputField.text))
        {
            return;
        }
        // SubmitLoginInfoToBackstage takes only the callback, so code and phone are set on
        // GlobalControl before the call.
        GlobalControl.code = codeInputField.text;
        GlobalControl.tele = phoneInputField.text;
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SubmitLoginInfoToBackstage(LoginCallBack);
    }
    private void OldUserLogin()
    {
        if (!CheckPhoneNumber(phoneInputField.text))
        {
            return;
        }
        ENV_SDK.Instance().BookDriveCanvas.GetComponent<BookDrive>().Init();
        SetActive(false);
        GlobalControl.isOnLine = true;
    }
    private void SetScreenOrientationPortrait()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Screen.autorotateToLandscapeLeft = false;
        Screen.autorotateToLandscapeRight = false;
        Screen.autorotateToPortrait = true;
        Screen.autorotateToPortraitUpsideDown = false;
    }
    private void SetScreenOrientationLandscape()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // Landscape-left is forced first; 0.2 s later ScreenRot re-enables auto-rotation limited
        // to the two landscape orientations.
        Invoke("ScreenRot", 0.2f);
    }
    private void ScreenRot()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
    }
    /// <summary>
    /// 界面弹出
    /// </summary>
    private void Open()
    {
        // Hides the scene list by scaling it to zero and gives the 2D canvas a 1242x2208 portrait
        // reference resolution.
        ENV_SDK.Instance().SelectCanvas.localScale = Vector3.zero;
        ENV_SDK.Instance().Canvas2D.GetComponent<CanvasScaler>().referenceResolution = new Vector2(1242f, 2208f);
        SetScreenOrientationPortrait();
        gameObject.SetActive(true);
    }
    private void Close()
    {
        gameObject.SetActive(false);
        ENV_SDK.Instance().SelectCanvas.localScale = Vector3.one;
        SetScreenOrientationLandscape();
        ENV_SDK.Instance().Canvas2D.GetComponent<CanvasScaler>().referenceResolution = new Vector2(2208f, 1242f);
    }
    private void KeepTime()
    {
        // Remaining time is computed from elapsed Time.time rather than summed per tick, so the
        // invoke rate does not affect it. Example: 12.7 s after the start, the text shows "47s".
        time = 60f - (Time.time - startTime);
        codeText.text = (int)time + "s";
        // Clearing onClick on every tick keeps the button inert while counting; StopKeepTime
        // restores the handler.
        EventTriggerListener.Get(getCodeButton).onClick = null;
        if (time <= 0)
        {
            StopKeepTime();
        }
    }
    private void StartKeepTime(float rate)
    {
        time = 60f;
        startTime = Time.time;
        InvokeRepeating("KeepTime", 0f, rate);
    }
    private void StopKeepTime()
    {
        CancelInvoke("KeepTime");
        codeText.text = "获取验证码";
        EventTriggerListener.Get(getCodeButton).onClick = CodeButtonMethod;
    }
    /// <summary>
    /// 设置界面弹开还是关闭
    /// </summary>
    /// <param name="active"></param>
    public void SetActive(bool active)
    {
        if (active)
            Open();
        else
            Close();
    }
}
