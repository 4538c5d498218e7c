/*
 * Drives a VR dealer panel whose four parts are found under this transform: a paged list of dealer
 * bars, a reminder-and-waiting panel, a voice recorder and a chatting panel. Init must run first,
 * since it looks up every child and wires gaze-enter handlers, and those handlers in turn route
 * clicks to ButtonMethod, which dispatches on the object pressed. InitData fills the list, and
 * from then on pageNum and currentMaxPage decide which ten bars ChangeBar shows. A dealer call
 * goes from WaitForChatting through StartChatting to StopChatting, and if no answer comes within
 * 60 seconds it falls back to the recorder. dealerId is passed both to the call and to the voice
 * upload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class AgencyCanvas : MonoBehaviour
{
    Transform AgencyPanel;
    Transform barParent;
    Transform pageParent;
    Transform lastPage;
    Transform nextPage;
    Transform pageNumUI;
    Transform btnClose4S;

    public List<AgencyBarData> AgencyBarDataList;

    /// <summary>
    /// Zero-based page being shown; ButtonMethod keeps it between 0 and currentMaxPage.
    /// </summary>
    public int pageNum;
    /// <summary>
    /// Zero-based index of the last page, set by InitPage.
    /// </summary>
    int currentMaxPage;
    /// <summary>
    /// Cap on the page count that InitPage allows.
    /// </summary>
    int maxPage = 3;
    /// <summary>
    /// Bars per row. A page is two rows, so it holds maxRowContent * 2 bars, and InitAgency pads or
    /// trims each row to this length.
    /// </summary>
    int maxRowContent = 5;
    public int MaxRowContent
    {
        get
        {
            return maxRowContent;
        }
    }
    /// <summary>
    /// Dealer id passed to the call in WaitForChatting and to the voice upload in SendRecord.
    /// </summary>
    public string dealerId;

    Transform ReminderAndWaitingPanel;
    /// <summary>
    /// Child of the reminder panel currently shown, or null; on close, ControlReminderAndWaiting
    /// reads it to learn whether a call was waiting.
    /// </summary>
    Transform ReminderObj;
    Transform btnCloseReminderAndWaiting;
    Transform RecordVoicePanel;
    Transform btnStartRecord;
    Transform btnReStartRecord;
    Transform btnSendRecord;
    Transform btnCloseRecordVoice;

    VoiceManager voiceManager;

    /// <summary>
    /// True from StartRecord or ReStartRecord until StopRecord; SendRecord checks it to stop the
    /// recording first.
    /// </summary>
    bool isRecording;



    Transform ChattingPanel;
    Transform btnCloseChatting;
    BackstageClientConnect_VR clientConnect;

    public void Init()
    {
        InitAgency();
        InitReminderAndWaiting();
        InitRecordVoice();
        InitChatting();
    }

    /// <summary>
    /// Click handler for every button wired by this class. Page buttons do nothing at either end
    /// and pass the page being left, so SwitchAgencyData can clear that page's highlight.
    /// </summary>
    void ButtonMethod(GameObject go)
    {
        if (go == lastPage.gameObject)
        {
            if (pageNum == 0)
            {
                return;
            }
            pageNum--;
            // pageNum + 1 is the page just left, whose marker goes back to white.
            SwitchAgencyData(pageNum + 1);
        }
        else if (go == nextPage.gameObject)
        {
            if (pageNum == currentMaxPage)
            {
                return;

            }
            pageNum++;
            SwitchAgencyData(pageNum - 1);
        }
        else if (go == btnClose4S.gameObject)
        {
            ControlAgencyPanel(false);
            ENV_VR.Instance().AnBoxActive(false);
        }
        else if (go == btnCloseReminderAndWaiting.gameObject)
        {
            ControlReminderAndWaiting(false, "Close");
            ENV_VR.Instance().AnBoxActive(false);
        }
        else if (go == btnStartRecord.gameObject)
        {
            StartRecord();
        }
        else if (go == btnReStartRecord.gameObject)
        {
            ReStartRecord();
        }
        else if (go == btnSendRecord.gameObject)
        {
            SendRecord();
        }
        else if (go == btnCloseRecordVoice.gameObject)
        {
            StopRecord();
            ControlRecordVoice(false, false);
            (ENV_VR.Instance().BtnsDic[ButtonName.BtnAgency_VR] as BtnAgency_VR).UIActive(true);
        }
        else if (go == btnCloseChatting.gameObject)
        {
            StopChatting();
        }
        // Each close button is looked up by the name Close, so this also runs after the branch of
        // any of them: it re-shows the agency button and logs the close.
        if (go.name.Equals("Close"))
        {
            (ENV_VR.Instance().BtnsDic[ButtonName.BtnAgency_VR] as BtnAgency_VR).UIActive(true);
            MyCarManager_VR.Instance().CurrentCar.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().Agency("0");//行为记录//关闭界面
        }
    }
    /// <summary>
    /// On gaze enter, makes this button the target of Circle.instance with ButtonMethod as
    /// callback, and sets the listener's click and exit handlers, so a button only responds to
    /// clicks once it has been entered.
    /// </summary>
    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    /// <summary>
    /// Looks up the paged list and makes each row under middle hold exactly maxRowContent bars.
    /// </summary>
    void InitAgency()
    {
        AgencyPanel = transform.Find("Agency");
        barParent = AgencyPanel.Find("middle");
        pageParent = AgencyPanel.Find("bottom/Pages");
        lastPage = AgencyPanel.Find("bottom/Last");
        nextPage = AgencyPanel.Find("bottom/Next");
        pageNumUI = AgencyPanel.Find("bottom/PageNum");
        btnClose4S = AgencyPanel.Find("Close");

        AgencyBarDataList = new List<AgencyBarData>();

        EventTriggerListener_VR.Get(lastPage.gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(nextPage.gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btnClose4S.gameObject).onEnter = OnEnterMethod;
        for (int i = 0; i < barParent.childCount; i++)
        {
            int count = barParent.GetChild(i).childCount;
            // Pads a short row with inactive copies of its first bar, each named item_ plus its
            // slot; for example, a row of 2 gets item_2 to item_4. Each row therefore needs at
            // least one child.
            for (int j = count; j < maxRowContent; j++)
            {
                GameObject go = GameObject.Instantiate(barParent.GetChild(i).GetChild(0).gameObject);
                go.transform.parent = barParent.GetChild(i);
                go.transform.localScale = Vector3.one;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localPosition = Vector3.zero;
                go.SetActive(false);
                go.name = "item_" + j;
            }
            count = barParent.GetChild(i).childCount;
            // Removes surplus bars from the end. Destroy is deferred to the end of the frame, so
            // childCount stays the same during this loop and j - 1 stays a valid index.
            for (int j = count; j > maxRowContent; j--)
            {
                GameObject go = barParent.GetChild(i).GetChild(j - 1).gameObject;
                GameObject.Destroy(go);
            }
        }
    }

    /// <summary>
    /// Replaces the list, goes back to the first page, rebuilds the page markers and shows page 0.
    /// Passing 0 as lastNum only whitens the first marker before it is turned red.
    /// </summary>
    public void InitData(List<AgencyBarData> list)
    {
        AgencyBarDataList = list;
        pageNum = 0;
        InitPage();
        SwitchAgencyData(0);
    }

    public void InitPage()
    {
        // Zero-based index of the last page, at ten bars a page (two rows of five). 23 bars gives
        // 22 / 10 = 2, so pages 0 to 2, and 20 bars give 1. The cap keeps at most maxPage pages, so
        // with 35 bars those past the 30th are never shown.
        currentMaxPage = (AgencyBarDataList.Count - 1) / (maxRowContent * 2);
        currentMaxPage = currentMaxPage < maxPage ? currentMaxPage : maxPage - 1;
        // Whitens the existing markers from Page_1 on, and for any page beyond those present it
        // clones the previous marker. pageParent must therefore start with at least one marker,
        // named Page_1.
        for (int i = 0; i <= currentMaxPage; i++)
        {
            if (i < pageParent.childCount)
            {
                pageParent.Find("Page_" + (i + 1)).GetComponent<Image>().color = Color.white;
            }
            else
            {
                Transform trans = GameObject.Instantiate(pageParent.GetChild(i - 1));
                trans.parent = pageParent;
                trans.name = "Page_" + (i + 1);
                trans.GetComponent<Image>().color = Color.white;
                trans.SetAsLastSibling();
                trans.localScale = Vector3.one;
                trans.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 切换经销店数据
    /// </summary>
    /// <param name="lastNum">点击之前的页码</param>
    public void SwitchAgencyData(int lastNum)
    {
        // 区分当前选取页和未选取页;
        pageParent.GetChild(lastNum).GetComponent<Image>().color = Color.white;
        pageParent.GetChild(pageNum).GetComponent<Image>().color = Color.red;
        // Full pages before the last show ten bars and the last page shows the remainder. With 23
        // bars, 23 / 10 = 2, so pages 0 and 1 show 10 each and page 2 shows 23 % 10 = 3, which are
        // indices 20 to 22.
        int num = AgencyBarDataList.Count / (maxRowContent * 2);
        if (pageNum < num)
        {
            num = maxRowContent * 2;
        }
        else
        {
            num = AgencyBarDataList.Count % (maxRowContent * 2);
        }
        for (int i = 0; i < maxRowContent * 2; i++)
        {
            ChangeBar(i, i < num);
        }

        // Shown one-based, for example 3/3 on the last of three pages.
        pageNumUI.GetComponent<Text>().text = (pageNum + 1) + "/" + (currentMaxPage + 1);
    }

    /// <summary>
    /// Maps a slot 0 to 9 on the page to a row, a place in that row and a list index; for example,
    /// slot 7 on page 1 is row 1, place 2, bar 17. A slot that is turned off keeps its old data.
    /// </summary>
    public void ChangeBar(int order, bool isActive)
    {
        int row = order / maxRowContent;
        int line = order % maxRowContent;
        int index = order + maxRowContent * 2 * pageNum;
        barParent.GetChild(row).GetChild(line).gameObject.SetActive(isActive);
        if (isActive)
        {
            barParent.GetChild(row).GetChild(line).GetComponent<AgencyButton>().SetData(AgencyBarDataList[index]);
        }

    }

    /// <summary>
    /// 控制界面的激活状态
    /// </summary>
    /// <param name="isActive"></param>
    public void ControlAgencyPanel(bool isActive)
    {
        AgencyPanel.gameObject.SetActive(isActive);
    }


    void InitReminderAndWaiting()
    {
        ReminderAndWaitingPanel = transform.Find("ReminderAndWaitting");
        btnCloseReminderAndWaiting = ReminderAndWaitingPanel.Find("Close");

        EventTriggerListener_VR.Get(btnCloseReminderAndWaiting.gameObject).onEnter = OnEnterMethod;

    }

    /// <summary>
    /// Either shows the child named by type, after hiding all children past child 0, or closes the
    /// panel. If type matches no child, the panel stays open with nothing shown.
    /// </summary>
    public void ControlReminderAndWaiting(bool isActive, string type)
    {
        for (int i = 1; i < ReminderAndWaitingPanel.childCount; i++)
        {
            ReminderAndWaitingPanel.GetChild(i).gameObject.SetActive(false);
        }
        ReminderAndWaitingPanel.gameObject.SetActive(isActive);
        if (isActive)
        {
            ReminderObj = ReminderAndWaitingPanel.Find(type);
            if (ReminderObj == null)
            {
                return;
            }
            ReminderObj.gameObject.SetActive(true);
            if (ReminderObj.name.Equals("Waitting"))
            {
                // Started by name so that StopCoroutine with the same string can stop it.
                StartCoroutine("WaitForChatting");
            }

        }
        else
        {
            if (ReminderObj == null)
            {
                return;
            }
            if (ReminderObj.name.Equals("Waitting"))
            {
                // StartChatting passes an empty type because the call has been answered, so only
                // the other ways of closing hang up.
                if (type.Equals(string.Empty))
                {
                }
                else
                {
                    clientConnect.onBtnHangupClick();
                }
                StopCoroutine("WaitForChatting");
            }
            ReminderObj.gameObject.SetActive(true);
            ReminderObj = null;
        }
    }

    /// <summary>
    /// Dials the dealer, then updates the countdown on the Waitting text every frame.
    /// </summary>
    IEnumerator WaitForChatting()
    {
        clientConnect.onBtnConnectClick(dealerId);
        // Set to 61 so the truncated countdown first reads 60 S. If StartChatting does not come
        // within that time, the call is hung up, the waiting closes and the recorder opens with its reminder text.
        float time = 61;
        for (int i = 1; i < ReminderAndWaitingPanel.childCount; i++)
        {
            ReminderAndWaitingPanel.GetChild(i).gameObject.SetActive(false);
        }
        ReminderAndWaitingPanel.Find("Waitting").gameObject.SetActive(true);
        while (time > 0)
        {
            time -= Time.deltaTime;
            ReminderAndWaitingPanel.Find("Waitting").GetComponent<Text>().text = "正在与经销店连线，请稍等···   " + (int)time + "S";
            yield return 0;
        }
        ControlReminderAndWaiting(false, "Close");
        // The recorder opens with its reminder text showing.
        ControlRecordVoice(true, true);
    }


    /// <summary>
    /// Finds the recorder buttons, hides the recording indicator and gets VoiceManager from
    /// ENV_VR's Control.
    /// </summary>
    void InitRecordVoice()
    {
        RecordVoicePanel = transform.Find("RecordVoice");
        btnStartRecord = RecordVoicePanel.Find("Start");
        btnReStartRecord = RecordVoicePanel.Find("ReStart");
        btnSendRecord = RecordVoicePanel.Find("Send");
        btnCloseRecordVoice = RecordVoicePanel.Find("Close");
        btnStartRecord.Find("start").gameObject.SetActive(false);

        voiceManager = ENV_VR.Instance().Control.Find("VoiceManager").GetComponent<VoiceManager>();

        EventTriggerListener_VR.Get(btnStartRecord.gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btnReStartRecord.gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btnSendRecord.gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btnCloseRecordVoice.gameObject).onEnter = OnEnterMethod;
    }

    /// <summary>
    /// Opening resets the recorder to its idle look, with only Start and its label showing.
    /// isRemind shows the panel's reminder text and is true after an unanswered call. Closing calls
    /// AnBoxActive(false).
    /// </summary>
    public void ControlRecordVoice(bool isActive, bool isRemind)
    {
        RecordVoicePanel.gameObject.SetActive(isActive);

        if (isActive)
        {
            btnStartRecord.Find("start").gameObject.SetActive(false);
            btnStartRecord.Find("Text").gameObject.SetActive(true);
            btnReStartRecord.gameObject.SetActive(false);
            btnSendRecord.gameObject.SetActive(false);

            RecordVoicePanel.Find("Text").gameObject.SetActive(isRemind);
        }
        else
        {
            ENV_VR.Instance().AnBoxActive(false);
        }

    }

    /// <summary>
    /// Counts up the recording time shown in Time and stops the recording at 60 seconds.
    /// </summary>
    IEnumerator CountTime60Second()
    {
        float time = 0;
        while (time < 60)
        {
            time += Time.deltaTime;
            RecordVoicePanel.Find("Time").GetComponent<Text>().text = (int)time + "S";
            yield return 0;
        }
        StopRecord();
    }

    /// <summary>
    /// Starts capture and the timer, swaps the Start label for its indicator and shows ReStart and
    /// Send.
    /// </summary>
    void StartRecord()
    {
        isRecording = true;
        voiceManager.StartRecord();
        StartCoroutine("CountTime60Second");

        btnStartRecord.Find("start").gameObject.SetActive(true);
        btnStartRecord.Find("Text").gameObject.SetActive(false);
        btnReStartRecord.gameObject.SetActive(true);
        btnSendRecord.gameObject.SetActive(true);

        RecordVoicePanel.Find("Text").gameObject.SetActive(false);
    }

    /// <summary>
    /// The running timer is stopped before a new one starts, so the count goes back to 0 instead of
    /// two coroutines writing to Time.
    /// </summary>
    void ReStartRecord()
    {
        isRecording = true;
        StopCoroutine("CountTime60Second");
        StartCoroutine("CountTime60Second");
        voiceManager.ReStartRecord();
    }

    void StopRecord()
    {
        isRecording = false;
        StopCoroutine("CountTime60Second");
        voiceManager.StopRecord();
        RecordVoicePanel.Find("Time").GetComponent<Text>().text = "0S";
    }

    /// <summary>
    /// Stops any ongoing recording before the upload, which runs as a coroutine on this component,
    /// then returns the panel to idle with only Start showing.
    /// </summary>
    void SendRecord()
    {

        if (isRecording)
        {
            StopRecord();
        }
        StartCoroutine(voiceManager.UploadVoice(dealerId));

        btnStartRecord.Find("Text").GetComponent<Text>().gameObject.SetActive(true);
        btnStartRecord.Find("start").gameObject.SetActive(false);
        RecordVoicePanel.Find("Time").GetComponent<Text>().text = "0S";

        btnSendRecord.gameObject.SetActive(false);
        btnReStartRecord.gameObject.SetActive(false);
    }

    void InitChatting()
    {
        ChattingPanel = transform.Find("Chatting");
        btnCloseChatting = ChattingPanel.Find("Close");

        // WaitForChatting, the waiting close and StopChatting all use clientConnect, so Init must
        // run before any of them.
        clientConnect = NetInteractionManager.Instance().GetComponent<BackstageAgency_VR>().voiceConnect;
        EventTriggerListener_VR.Get(btnCloseChatting.gameObject).onEnter = OnEnterMethod;
    }

    /// <summary>
    /// Gives the client control, closes the waiting without hanging up, stops the background music
    /// and opens the chat panel.
    /// </summary>
    public void StartChatting()
    {
        NetInteractionManager.Instance().GetComponent<BackstageAgency_VR>().controlClient.IsControlling = true;
        ControlReminderAndWaiting(false, string.Empty);
        BGMusicManager.Instance().StopSound();
        ControlChatting(true);
    }

    /// <summary>
    /// Reverses StartChatting, shows the Over reminder and hangs up. Closing that reminder later
    /// does not hang up again, because the shown child is not Waitting.
    /// </summary>
    public void StopChatting()
    {
        NetInteractionManager.Instance().GetComponent<BackstageAgency_VR>().controlClient.IsControlling = false;
        ControlReminderAndWaiting(true, "Over");
        BGMusicManager.Instance().PlaySound();
        ControlChatting(false);
        clientConnect.onBtnHangupClick();
    }

    void ControlChatting(bool isActive)
    {
        ChattingPanel.gameObject.SetActive(isActive);
        ENV_VR.Instance().AnBoxActive(false);
    }
}
