/*
 * Popup canvas for hot point content. OpenTextUI slides the text panel in and fills its title and
 * body, and OpenPictureUI fills a picture and three texts. The close button or the background
 * calls the manager's OffCG, slides the panel back out and destroys the canvas. StartWatchHotPoint
 * runs a per-frame timer coroutine. EndWatchHotPoint logs the time and sets watchTime to -1, which
 * ends that coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class HotPimgCanvas : MonoBehaviour {

    public GameObject Bg;
    [Header("图文热点")]
    public Image imgWindow;//图文的父物体
    public GameObject txtModule;//文本模块

    public GameObject btnCloseImage;//关闭按钮

    [Space(10)]
    [Header("文字热点")]

    public GameObject textHotpoint;//文字热点版块
    public GameObject closeText;

    GameObject hotpoint;
    float offset;

    public Image loding;

    public Action OnClick;

    private float watchTime; //大于等于0表示正在计时，-1表示停止计时
    private HotPointInfo currentHotPoint;
	void Start () {
        EventTriggerListener.Get(closeText).onClick = ButtonMethod;
        EventTriggerListener.Get(Bg).onClick = ButtonMethod;
	}
    void ButtonMethod(GameObject go)
    {
        // Closing proceeds only while the first child's x is at least -1. Otherwise the position
        // is just logged.
        if (transform.GetChild(0).localPosition.x >= -1)
        {
            Single<ARHotPointManager>.Instance.OffCG();
            if (this.gameObject)
            {
                iTween.MoveTo(textHotpoint, iTween.Hash("x", offset, "time", 0.8f, "islocal", false, "easetype", iTween.EaseType.linear));
                // The canvas is destroyed after 0.7 s, while the 0.8 s slide-out is still running.
                GameObject.Destroy(this.gameObject, 0.7f);
            }
            
        }
        else
        {
            Debug.Log(transform.GetChild(0).localPosition.x);
        }
        
    }
    public void OpenPictureUI(Texture2D tex, string carTitle, string hotPointTitle, string content)
    {
        loding.enabled=false;
        imgWindow.gameObject.SetActive(true);
        //父物体
        //贴图部分   
        Image Picture = imgWindow.transform.Find("Picture").GetComponent<Image>();
        // The sprite pivot is (0, 0), which is its bottom-left corner.
        Picture.sprite=Sprite.Create(tex, new Rect(0,0,tex.width,tex.height), new Vector2(0,0));

        // The texts are matched by child order: car title, hot point title, then content. Fewer
        // than three Text children throws IndexOutOfRangeException.
        Text[] textComponents = txtModule.GetComponentsInChildren<Text>();

        textComponents[0].text = carTitle;
        textComponents[1].text = hotPointTitle;

        // Non-breaking spaces stop UI Text from wrapping lines at spaces.
        textComponents[2].text = content.Replace(" ", "\u00A0");//替换空格
    }

    public void OpenTextUI(string hotPointTitle,string content)
    {
        // Scales against a width of 2208: a 1104-pixel-wide screen gives 0.5.
        float scale = Screen.width / 2208.0f;
        textHotpoint.transform.localScale = Vector3.one * scale;
        //原点热点移动效果
        RectTransform rt_Hotpoint=textHotpoint.GetComponent<RectTransform>();
        // With an anchored x of 100 and a width of 400, the offset is -500. MoveFrom starts the
        // panel there and eases it to its current x; ButtonMethod later moves it back to the same
        // offset.
        offset = -rt_Hotpoint.anchoredPosition.x - rt_Hotpoint.rect.width;
        iTween.MoveFrom(textHotpoint, iTween.Hash("x", offset, "time", 1.5f, "islocal", false, "easetype", iTween.EaseType.easeOutQuint));

        Text[] textComponents = textHotpoint.GetComponentsInChildren<Text>();

        textComponents[0].text = hotPointTitle;
        textComponents[1].text = content.Replace(" ","\u00A0");//替换空格

    }

    //开始停止停留计时 *点击统计*
    public void StartWatchHotPoint(HotPointInfo info)
    {
        watchTime = 0;
        currentHotPoint = info;
        StartCoroutine(CountTime());
    }

    public void EndWatchHotPoint()
    {
        // After the seconds are logged, watchTime is set to -1, so CountTime exits on its next
        // loop check.
        NetInteractionManager.Instance().GetComponent<BackstageBehaviorLog_AR>().HotPoint(currentHotPoint.name, watchTime);
        watchTime = -1;
        // Appearance points bring back the back button, and any other part brings back the
        // seat-exit button.
        if (currentHotPoint.part == "Appearance") {
            BackToApp.Instance.BackBtnHideShow(true);
        } else {
            GameObject.FindObjectOfType<SwitchSeatsInAndOut>().btn_out.SetActive(true);
        }
    }

    IEnumerator CountTime()
    {
        while (watchTime>=0)
        {
            watchTime += Time.deltaTime;
            yield return null;
        }
    }
}
