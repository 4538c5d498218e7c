/*
 * Base for backstage request handlers: subclasses supply Init, Over and Update, and call Post or
 * Get as coroutines. Each sends the dictionary as form fields or as a query string through WWW,
 * then fills the passed BackstageEvent with the url, the success flag and the response text, and
 * triggers it on EventManager under eventType.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class BackstageInteractionBase
{
    protected NetInteractionManager manager;
    public InteractionType Type;

    public abstract void Init(NetInteractionManager manager);
    public abstract void Over();

    public abstract void Update();

    protected virtual IEnumerator Post(string url, Dictionary<string, string> dic, string eventType, BackstageEvent myEvent)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> item in dic)
        {
            form.AddField(item.Key, item.Value);
        }
        WWW www = new WWW(url, form);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("GET请求失败 :" + www.error);
        }
        myEvent.Url = url;
        myEvent.IsSuccess = www.error == null;
        // With empty response text, Info keeps its earlier value, which is null for events built
        // by this class's callers.
        if (!string.IsNullOrEmpty(www.text))
        {
            myEvent.Info = www.text;
        }

        // This runs on failure too, so listeners must check IsSuccess.
        EventManager.Instance().TriggerListener<BackstageEvent>(eventType, myEvent);
        www.Dispose();

    }

    protected virtual IEnumerator Get(string url, Dictionary<string, string> dic, string eventType, BackstageEvent myEvent)
    {

        string geturl = string.Empty;
        foreach (KeyValuePair<string, string> item in dic)
        {
            // Values are URL-escaped but keys are not. The trailing "&" is trimmed below, and an
            // empty dictionary leaves just the url plus "?".
            geturl += item.Key + "=" + WWW.EscapeURL(item.Value) + "&";
        }
        // For example, {"phone":"123","factory_id":"7"} builds "phone=123&factory_id=7&", and the
        // trim gives "phone=123&factory_id=7".
        geturl = geturl.Contains("&") ? geturl.Substring(0, geturl.Length - 1) : geturl;

        WWW www = new WWW(url + "?" + geturl);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("GET请求失败 :" + www.error);
        }
        // The bare url without the query is stored, so listeners can compare it with the endpoint
        // strings.
        myEvent.Url = url;
        myEvent.IsSuccess = www.error == null;
        if (!string.IsNullOrEmpty(www.text))
        {
            myEvent.Info = www.text;
        }

        EventManager.Instance().TriggerListener<BackstageEvent>(eventType, myEvent);
        www.Dispose();
    }

}
