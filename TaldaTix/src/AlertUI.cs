/*
 * Drives a single modal yes/no dialog, reached through the static Instance. Awake picks the input
 * style: gaze hooks in the PICO scene or VR/Movie mode, click and hover hooks otherwise. The
 * dialog then hides itself until a SetAlert call fills the texts, shows it and turns on the
 * current EventSystem. btnmethod turns input off, then acts on alertType, which is one of
 * IsAllowRefresh, GoBack, Only4G or Form. Any stored callback runs at most once, because it is
 * nulled right after it is invoked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 对话框UI
/// </summary>
public class AlertUI : MonoBehaviour
{

    /// <summary>
    /// 对话框的实例
    /// </summary>
    public static AlertUI Instance;

    public Text head;
    public Text content;
    public Button btnNo;
    public Button btnYes;
    [HideInInspector]
    public string alertType;
    public AlertCallBack alertCallback;
    [HideInInspector]
    public string netType = string.Empty;

    public int IsAgree = -1;

    void Awake()
    {
        // Instance is assigned before the checks, so it is set even on the early-return path.
        Instance = this;
        //同行版和流媒体版会自动删除Canvas_SDK，所以只需要添加EventTrigger到按钮
        if (transform.parent.name == "MainCanvas" && GameObject.Find("Canvas_SDK") != null)
        {
            // An alert under MainCanvas while Canvas_SDK exists removes MainCanvas's loading
            // circle and alert window. No button listeners are wired in that case.
            Transform mainCanvas = GameObject.Find("MainCanvas").transform;
            Destroy(mainCanvas.Find("LoadingCircle").gameObject);
            Destroy(mainCanvas.Find("WindowAlert").gameObject);
            return;
        }
        else if (SceneManager.GetActiveScene().name.Equals(MySceneName.MainScene_PICO.ToString()) ||
            (!string.IsNullOrEmpty(GlobalControl.AppMode) && (GlobalControl.AppMode.Equals("VR")  || GlobalControl.AppMode.Equals("Movie"))))
        {
            // Only the enter hook is attached here. Click and exit handlers are attached on each
            // hover by OnEnterMethod_VR.
            EventTriggerListener_VR.Get(btnNo.gameObject).onEnter = OnEnterMethod_VR;
            EventTriggerListener_VR.Get(btnYes.gameObject).onEnter = OnEnterMethod_VR;
        }
        else
        {
            // Click goes to btnmethod, while enter and exit only toggle the highlight.
            EventTriggerListener.Get(btnNo.gameObject).onClick = btnmethod;
            EventTriggerListener.Get(btnYes.gameObject).onClick = btnmethod;
            EventTriggerListener.Get(btnNo.gameObject).onEnter = OnEnter;
            EventTriggerListener.Get(btnYes.gameObject).onEnter = OnEnter;
            EventTriggerListener.Get(btnNo.gameObject).onExit = OnExit;
            EventTriggerListener.Get(btnYes.gameObject).onExit = OnExit;
        }

        // The dialog starts hidden, and both SetAlert overloads activate it.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets alertType and netType. alertCallback keeps the value from any earlier call.
    /// </summary>
    public void SetAlert(string headstr, string contentstr, string _netType)
    {
        this.gameObject.SetActive(true);
        head.text = headstr;
        content.text = contentstr;
        // Only this overload writes netType. After a later four-argument call, btnmethod's
        // NotReachable check still sees the value from the last call here.
        alertType = netType = _netType;
        // Turns on the current environment's EventSystem so the dialog buttons can receive input.
        ENVManager.Instance().CurrentManager.EventSystem.SetActive(true);
    }

    public void SetAlert(string headstr, string contentstr, string alertType, AlertCallBack callback)
    {
        this.gameObject.SetActive(true);
        head.text = headstr;
        content.text = contentstr;
        this.alertType = alertType;
        alertCallback = callback;
        ENVManager.Instance().CurrentManager.EventSystem.SetActive(true);
    }

    void btnmethod(GameObject go)
    {
        // Input goes off first. It comes back on only for No with GoBack or an unlisted type, and
        // for Yes with GoBack or Form. The other paths leave it off.
        ENVManager.Instance().CurrentManager.EventSystem.SetActive(false);
        if (go == btnNo.gameObject)
        {
            // On "No", GoBack closes like a plain alert, with input back on. Only4G quits the app.
            if (alertType.Equals("IsAllowRefresh"))
            {
                // The refusal is recorded as 0 in both IsAgree and the current load source.
                // newDown is set to false so ARScene will not show the guide.
                IsAgree = 0;
                LoadSourceManager.Instance().CurrentLoadSource.IsAllowRefresh = 0;
                GlobalControl.newDown = false;
                if (alertCallback != null)
                {
                    alertCallback();
                    alertCallback = null;
                }
                this.gameObject.SetActive(false);
            }
            else if (alertType.Equals("GoBack"))
            {
                ENVManager.Instance().CurrentManager.EventSystem.SetActive(true);
                this.gameObject.SetActive(false);
            }
            else if (alertType.Equals("Only4G"))
            {
                Application.Quit();
            }
            else
            {
                ENVManager.Instance().CurrentManager.EventSystem.SetActive(true);
                this.gameObject.SetActive(false);
            }
        }
        else if (go == btnYes.gameObject)
        {
            if (alertType.Equals("IsAllowRefresh"))
            {
                IsAgree = 1;
                LoadSourceManager.Instance().CurrentLoadSource.IsAllowRefresh = 1;
                GlobalControl.newDown = true;
                // Reports the AppMode with a ":0" suffix.
                NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().SceneDownloadOrEnterOut(GlobalControl.AppMode+":0");

                SelectCanvas select;

                // The select canvas is chosen by the current scene. The selected item then swaps
                // its DownLoad and Yes buttons for the progress slider.
                if (MySceneManager.Instance().currentScene.SceneName == MySceneName.MainScene_PICO)
                {
                    select = ENV_PICOSDK.Instance().SelectCanvas.GetComponent<SelectCanvas_PICO>();
                }
                else 
                {
                    select = ENV_SDK.Instance().SelectCanvas.GetComponent<SelectCanvas>();
                }

                select.CurrentSelect.Find("DownLoad").gameObject.SetActive(false);
                select.CurrentSelect.Find("SliderProcess").gameObject.SetActive(true);
                select.CurrentSelect.Find("Yes").gameObject.SetActive(false);
                if (alertCallback != null)
                {
                    alertCallback();
                    alertCallback = null;
                }
            }
            else if (alertType.Equals("GoBack"))
            {
                // Input back on, so the user can go back.
                ENVManager.Instance().CurrentManager.EventSystem.SetActive(true);
            }
            else if (netType.Equals("NotReachable"))
            {
            }
            else if (alertType.Equals("Only4G"))
            {// 流量按钮
                // NetSelect is set before the callback runs, so the callback already sees the new
                // value.
                GlobalControl.NetSelect = 3;
                if (alertCallback != null)
                {
                    alertCallback();
                    alertCallback = null;
                }
            }
            else if (alertType.Equals("Form"))
            {
                ENVManager.Instance().CurrentManager.EventSystem.SetActive(true);
                if (alertCallback != null)
                {
                    alertCallback();
                    alertCallback = null;
                }
            }
            // Every Yes path ends with the dialog hidden.
            this.gameObject.SetActive(false);
        }
    }

    void OnEnter(GameObject go)
    {
        // Requires child objects named "Text" and "Mark" on each button.
        go.transform.Find("Text").GetComponent<Text>().color = Color.white;
        go.transform.Find("Mark").gameObject.SetActive(true);
    }

    void OnExit(GameObject go)
    {
        go.transform.Find("Text").GetComponent<Text>().color = Color.black;
        go.transform.Find("Mark").gameObject.SetActive(false);
    }

    private void OnEnterMethod_VR(GameObject go)
    {
        OnEnter(go);
        // Circle.instance receives the hovered button and btnmethod as its callback. onExit is
        // reset with = before += adds OnExit, so repeated hovers do not stack handlers.
        Circle.instance.temp = go;
        Circle.instance.callBack = btnmethod;
        EventTriggerListener_VR.Get(go).onClick = btnmethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
        EventTriggerListener_VR.Get(go).onExit += OnExit;
    }
}
