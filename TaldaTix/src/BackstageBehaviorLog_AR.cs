/*
 * Each of ModifyColor, ModifyHub and HotPoint becomes one GET built by SubmitLogToBackstage and
 * run as a coroutine through Tool, tagged with this type's name, the same key the listener uses.
 * Init must subscribe before any request is sent, and Over unsubscribes. A reply is only checked
 * for failure and logged, with no retry.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AR twin of BackstageBehaviorLog_VR: sends visitor actions to the operation endpoint as one
/// key/value pair, together with the factory, car, user and token.
/// </summary>
public class BackstageBehaviorLog_AR : BackstageInteractionBase
{
    public BackstageBehaviorLog_AR()
    {
        Type = InteractionType.BackstageBehaviorLog_AR;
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

    private void SubmitLogToBackstage(string _key, string _value)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("factory", GlobalControl.factory);
        dic.Add("carid", GlobalControl.CAR_ID);
        dic.Add("uid", GlobalControl.userID);
        dic.Add("token", GlobalControl.token);
        // If _key repeats factory, carid, uid or token, Dictionary.Add throws ArgumentException,
        // so hot-point keys must differ from these four.
        dic.Add(_key, _value);

        BackstageEvent e = new BackstageEvent(null, false);
        Tool.Instance().StartCustomCoroutine(Get(GlobalControl.ROOTurl + GlobalControl.operationURL, dic, Type.ToString(), e));
    }

    public void BackstageEventCallBack(EventBase e)
    {
        BackstageEvent myEvent = e as BackstageEvent;
        // A failed log is only reported to the console; nothing re-sends it.
        if (!myEvent.IsSuccess)
        {
            Debug.LogError("用户行为操作 Error");
        }
    }

    public void ModifyColor(string value)
    {
        SubmitLogToBackstage(BehaviorLogType.Color, value);
    }

    public void ModifyHub(string value)
    {
        SubmitLogToBackstage(BehaviorLogType.Hub, value);
    }

    public void HotPoint(string key, double value)
    {
        SubmitLogToBackstage(key, value.ToString());
    }
}
