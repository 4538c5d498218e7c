/*
 * Builds a two-car parameter comparison panel from two sources: an XML document of subject labels
 * and a JSON payload of per-car values. LoadXML, fed by the Get coroutine, turns the XML into
 * ConfigClass entries in cclist, and ConfigInfo writes the selected subject's entries into the
 * Window_Cats labels. SetCompareTable parses the JSON through ReadDataCompareInfo into CompareItem
 * rows and caches the raw text. For the selected subject it hands each car's values to
 * LoadConfigure, which fills one row group per car under Grid_Infos. btn_subjectID is the shared
 * selection: OnEnterMethod changes it from a button name and then reruns ConfigInfo and
 * SetCompareTable on the cached JSON.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using LitJson;

/// <summary>
/// One label entry read from the XML. id is the name of the parent subject element, and name is the
/// element's own name, whose part after '_' picks the Window_Cats child. info is the element's
/// text.
/// </summary>
public class ConfigClass
{
    public string id;
    public string name;
    public string info;
}
/// <summary>
/// 车辆参数对比
/// </summary>
public class DataCompare : MonoBehaviour
{
    /// <summary>
    /// Filled by LoadXML and scanned by ConfigInfo for entries whose id matches the selected
    /// subject.
    /// </summary>
    List<ConfigClass> cclist = new List<ConfigClass>();//参数，主题
    public GameObject Window_Cats;
    public GameObject Grid_Infos;

    public GameObject btn_close;

    public Text othercarname;
    public Text Thiscarname;

    /// <summary>
    /// The selected subject. Anything shows only when it equals both an XML subject element name
    /// (cc.id) and a JSON row's subject. It starts as "a", so that subject shows before any button
    /// is entered.
    /// </summary>
    string btn_subjectID = "a";

    /// <summary>
    /// Last JSON passed to SetCompareTable, kept so a subject change can redraw the table without a
    /// new payload; null until the first call.
    /// </summary>
    string receivedJson;

    /// <summary>
    /// Ease type of the iTween scale-up played when a subject button is entered.
    /// </summary>
    public iTween.EaseType ie;
    void Start()
    {
        // GetXML gathers the request fields. The close button's gaze-enter goes to
        // CloseEnterMethod, which only then wires the actual click.
        GetXML();
        EventTriggerListener_VR.Get(btn_close).onEnter = CloseEnterMethod;
    }

    /// <summary>
    /// 新主题内容！
    /// </summary>
    void ConfigInfo()
    {
        //先Clear
        for (int i = 0; i < Window_Cats.transform.childCount; i++)
        {
            // Every label is blanked first, so a label with no entry in the new subject does not
            // keep the previous subject's text.
            Window_Cats.transform.GetChild(i).GetComponent<Text>().text = string.Empty;
        }
        for (int i = 0; i < cclist.Count; i++)
        {
            if(cclist[i].id == btn_subjectID){
                for (int j = 0; j < Window_Cats.transform.childCount; j++)
                {
                    // The element name must contain '_' followed by a child index: "t_2" fills
                    // child 2, and an index with no matching child fills nothing.
                    if(cclist[i].name.Split('_')[1] == j.ToString()){
                        Window_Cats.transform.GetChild(j).GetComponent<Text>().text = cclist[i].info;
                    }
                }
                continue;
            }
        }
    }
    /// <summary>
    /// Gaze-enter handler for a subject button: it tints the button blue and scales it to 1.05 on
    /// x. The subject ID is the part of the button name after the first '_', so a button named
    /// "btn_b" selects "b". It then refreshes the labels and redraws the table from receivedJson;
    /// before any JSON has arrived, only the labels change.
    /// </summary>
    private void OnEnterMethod(GameObject go)
    {
        go.GetComponent<Image>().color = new Color32(41, 171, 226, 255);
        iTween.ScaleTo(go, iTween.Hash("x", 1.05f, "islocal", true, "time", 0.4f, "easetype", ie)); //放大	
        btn_subjectID = go.name.Split('_')[1];
        ConfigInfo();
        if (receivedJson != null)
        {
            SetCompareTable(receivedJson);
        }
        else
        {
            Debug.Log("json is empty ！！！！");
        }

    }

    /// <summary>
    /// Hides the whole comparison panel; reached either by a click or through Circle's callback.
    /// </summary>
    private void CloseButtonMethod(GameObject go)
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Registers CloseButtonMethod both as Circle's callback and as the click handler, and leaving
    /// the button hands over to Circle.instance.OnExitMethod.
    /// </summary>
    private void CloseEnterMethod(GameObject go)
    {
        Debug.Log("button" + go.name);
        Circle.instance.temp = go;
        Circle.instance.callBack = CloseButtonMethod;
		EventTriggerListener_VR.Get(go).onClick = CloseButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }


    /// <summary>
    /// Makes this panel the only visible sibling and fills it from the JSON. Rows whose subject is
    /// longer than two characters are taken as car names: car0's goes to Thiscarname and car1's to
    /// othercarname. Rows whose subject equals btn_subjectID supply that car's values.
    /// </summary>
    public void SetCompareTable(string _json)
    {
        Debug.Log("参数对比：" + _json);
        // Cached before parsing so OnEnterMethod can redraw the table for another subject later.
        receivedJson = _json;
        // Every child of the parent, this one included, is hidden; this one is then re-enabled on
        // its own.
        foreach (Transform child in transform.parent)
        {

            child.gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        List<CompareItem> allcarlist = ReadDataCompareInfo(_json);
        for (int i = 0; i < allcarlist.Count; i++)
        {

            if (allcarlist[i].carID != null && allcarlist[i].carID != string.Empty)
            {
                Debug.Log("carids：" + allcarlist[i].carID);

                if (allcarlist[i].subject.Length > 2)
                {
                    if (allcarlist[i].carID == "car0")
                    {
                        Thiscarname.text = allcarlist[i].subject;
                    }
                    else if (allcarlist[i].carID == "car1")
                    {
                        othercarname.text = allcarlist[i].subject;
                    }

                }
                if (allcarlist[i].subject == btn_subjectID)
                {
                    // Non-null items are packed in order, so a missing item shifts the later ones
                    // up. With item0 null and item1 "5", "5" lands in row 0 of LoadConfigure.
                    List<string> itemlist = new List<string>();
                    if (allcarlist[i].item0 != null)
                    {
                        itemlist.Add(allcarlist[i].item0);
                    }
                    if (allcarlist[i].item1 != null)
                    {
                        itemlist.Add(allcarlist[i].item1);
                    }
                    if (allcarlist[i].item2 != null)
                    {
                        itemlist.Add(allcarlist[i].item2);
                    }
                    if (allcarlist[i].item3 != null)
                    {
                        itemlist.Add(allcarlist[i].item3);
                    }
                    if (allcarlist[i].item4 != null)
                    {
                        itemlist.Add(allcarlist[i].item4);
                    }
                    if (allcarlist[i].item5 != null)
                    {
                        itemlist.Add(allcarlist[i].item5);
                    }
                    if (allcarlist[i].item6 != null)
                    {
                        itemlist.Add(allcarlist[i].item6);
                    }
                    if (allcarlist[i].item7 != null)
                    {
                        itemlist.Add(allcarlist[i].item7);
                    }
                    if (allcarlist[i].item8 != null)
                    {
                        itemlist.Add(allcarlist[i].item8);
                    }
                    if (allcarlist[i].item9 != null)
                    {
                        itemlist.Add(allcarlist[i].item9);
                    }
                    if (allcarlist[i].item10 != null)
                    {
                        itemlist.Add(allcarlist[i].item10);
                    }
                    if (allcarlist[i].item11 != null)
                    {
                        itemlist.Add(allcarlist[i].item11);
                    }
                    if (allcarlist[i].item12 != null)
                    {
                        itemlist.Add(allcarlist[i].item12);
                    }
                    if (allcarlist[i].item13 != null)
                    {
                        itemlist.Add(allcarlist[i].item13);
                    }
                    if (allcarlist[i].item14 != null)
                    {
                        itemlist.Add(allcarlist[i].item14);
                    }
                    if (allcarlist[i].item15 != null)
                    {
                        itemlist.Add(allcarlist[i].item15);
                    }
                    if (allcarlist[i].item16 != null)
                    {
                        itemlist.Add(allcarlist[i].item16);
                    }
                    if (allcarlist[i].item17 != null)
                    {
                        itemlist.Add(allcarlist[i].item17);
                    }
                    if (allcarlist[i].item18 != null)
                    {
                        itemlist.Add(allcarlist[i].item18);
                    }
                    if (allcarlist[i].item19 != null)
                    {
                        itemlist.Add(allcarlist[i].item19);
                    }
                    LoadConfigure(itemlist, allcarlist[i].carID);
                    itemlist.Clear();
                }
            }


        }
    }

    /// <summary>
    /// Flattens the JSON into CompareItem rows. The root is expected to be an object keyed car0,
    /// car1, … up to its own count minus one. Each key holds an array of row objects, and each row
    /// becomes one CompareItem tagged with that key.
    /// </summary>
    List<CompareItem> ReadDataCompareInfo(string jsonString)
    {
        JsonData jsdata = JsonMapper.ToObject(jsonString);
        List<CompareItem> list = new List<CompareItem>();

        for (int i = 0; i < jsdata.Count; i++)
        {
            if (jsdata["car" + i] != null)
            {
                JsonData jsondata = jsdata["car" + i];

                for (int j = 0; j < jsondata.Count; j++)
                {
                    CompareItem item = new CompareItem();
                    item.carID = "car" + i;

                    if (jsondata[j]["subject"] != null)
                    {
                        // LitJson's explicit string conversion expects JSON string values here and
                        // for the items, so numbers have to arrive quoted.
                        item.subject = (string)jsondata[j]["subject"];
                    }
                    // k stops one short of the row's field count, leaving room for subject. A row
                    // with subject and item0..item4 has 6 fields, so k covers 0..4. A row without
                    // subject never reads its highest item. Keys past item19 fall through the
                    // switch and are dropped.
                    for (int k = 0; k < jsondata[j].Count - 1; k++)
                    {
                        if (jsondata[j]["item" + k] != null)
                        {
                            switch (k)
                            {
                                case 0:
                                    item.item0 = (string)jsondata[j]["item" + k];
                                    break;
                                case 1:
                                    item.item1 = (string)jsondata[j]["item" + k];
                                    break;
                                case 2:
                                    item.item2 = (string)jsondata[j]["item" + k];
                                    break;
                                case 3:
                                    item.item3 = (string)jsondata[j]["item" + k];
                                    break;
                                case 4:
                                    item.item4 = (string)jsondata[j]["item" + k];
                                    break;
                                case 5:
                                    item.item5 = (string)jsondata[j]["item" + k];
                                    break;
                                case 6:
                                    item.item6 = (string)jsondata[j]["item" + k];
                                    break;
                                case 7:
                                    item.item7 = (string)jsondata[j]["item" + k];
                                    break;
                                case 8:
                                    item.item8 = (string)jsondata[j]["item" + k];
                                    break;
                                case 9:
                                    item.item9 = (string)jsondata[j]["item" + k];
                                    break;
                                case 10:
                                    item.item10 = (string)jsondata[j]["item" + k];
                                    break;
                                case 11:
                                    item.item11 = (string)jsondata[j]["item" + k];
                                    break;
                                case 12:
                                    item.item12 = (string)jsondata[j]["item" + k];
                                    break;
                                case 13:
                                    item.item13 = (string)jsondata[j]["item" + k];
                                    break;
                                case 14:
                                    item.item14 = (string)jsondata[j]["item" + k];
                                    break;
                                case 15:
                                    item.item15 = (string)jsondata[j]["item" + k];
                                    break;
                                case 16:
                                    item.item16 = (string)jsondata[j]["item" + k];
                                    break;
                                case 17:
                                    item.item17 = (string)jsondata[j]["item" + k];
                                    break;
                                case 18:
                                    item.item18 = (string)jsondata[j]["item" + k];
                                    break;
                                case 19:
                                    item.item19 = (string)jsondata[j]["item" + k];
                                    break;
                            }
                        }
                    }
                    list.Add(item);
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Fills the row group named after the car under Grid_Infos, instantiating
    /// "prefab/Compare_CarData" from Resources only the first time, so each car keeps one group
    /// across redraws. Child i of the group shows valuelist[i], and children past the end of the
    /// list are hidden.
    /// </summary>
    private void LoadConfigure(List<string> valuelist, string _carID)
    {
        GameObject itemgo = null;
        if (Grid_Infos.transform.Find(_carID) == null)
        {
            itemgo = (GameObject)Instantiate(Resources.Load("prefab/Compare_CarData"));
            itemgo.name = _carID;
            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the grid.
            itemgo.transform.SetParent(Grid_Infos.transform, false);
        }
        else
        {
            itemgo = Grid_Infos.transform.Find(_carID).gameObject;
        }

        for (int i = 0; i < itemgo.transform.childCount; i++)
        {
            if (i < valuelist.Count)
            {
                itemgo.transform.GetChild(i).gameObject.SetActive(true);
                Debug.Log("对比数据 " + i + "=" + valuelist[i]);
                // Each row needs at least three children, children named WIN and Text_slider, and
                // a Slider component on the row itself.
                itemgo.transform.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
                itemgo.transform.GetChild(i).transform.GetChild(1).gameObject.SetActive(true);
                itemgo.transform.GetChild(i).transform.GetChild(2).gameObject.SetActive(true);
                // An empty value, or one containing '-', leaves the row visible but keeps whatever
                // text and slider value it had before.
                if (!string.IsNullOrEmpty(valuelist[i]) && !valuelist[i].Contains("-"))
                {

                    // A value containing "_1" marks the winner. "180_1" shows "180" with WIN on
                    // and, being numeric, sets the slider to 180.
                    if (valuelist[i].Contains("_1"))
                    {
                        itemgo.transform.GetChild(i).Find("WIN").gameObject.SetActive(true);
                        itemgo.transform.GetChild(i).Find("Text_slider").GetComponent<Text>().text = valuelist[i].Split('_')[0];
                        // EscapeURL percent-encodes non-ASCII characters, so the pattern (optional
                        // minus, digits, optional dot, digits) accepts "12.5" but rejects "12.5L"
                        // or Chinese text. A rejected value keeps the previous slider position.
                        if (System.Text.RegularExpressions.Regex.IsMatch(WWW.EscapeURL(valuelist[i].Split('_')[0]), "^[-]?\\d+[.]?\\d*$"))
                        {
                            // InvariantCulture keeps '.' as the decimal separator whatever the
                            // device locale.
                            itemgo.transform.GetChild(i).GetComponent<Slider>().value = float.Parse(valuelist[i].Split('_')[0], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            Debug.Log("有汉字");
                        }
                    }
                    else
                    {
                        // Without the marker WIN is hidden and the whole string is shown; a value
                        // like "6.2L" appears as text without moving the slider.
                        itemgo.transform.GetChild(i).Find("WIN").gameObject.SetActive(false);
                        itemgo.transform.GetChild(i).Find("Text_slider").GetComponent<Text>().text = valuelist[i];
                        Debug.Log("valuelist[i]=" + valuelist[i] + "长度" + valuelist[i].Length);
                        if (System.Text.RegularExpressions.Regex.IsMatch(WWW.EscapeURL(valuelist[i]), "^[-]?\\d+[.]?\\d*$"))
                        {
                            Debug.Log("对比数据 float.Parse(valuelist[i])" + i + "=" + valuelist[i]);
                            itemgo.transform.GetChild(i).GetComponent<Slider>().value = float.Parse(valuelist[i], System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            Debug.Log("有汉字");
                        }

                    }
                }
                else
                {
                    Debug.Log("valuelist[i]=null");
                }
            }
            else
            {
                itemgo.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Collects the request fields: car ID and factory from GlobalControl, and uid, token and phone
    /// from PlayerPrefs. The token is added only when one is stored; a missing uid or phone comes
    /// out as an empty string.
    /// </summary>
    private void GetXML()
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();
        postData.Add("carid", GlobalControl.CAR_ID);
        postData.Add("uid", PlayerPrefs.GetString("userinfo_uid"));
        if (PlayerPrefs.HasKey("userinfo_token"))
        {
            postData.Add("token", PlayerPrefs.GetString("userinfo_token"));

        }
        else
        {
            Debug.Log("没有 token -----------");
        }

        postData.Add("phone", PlayerPrefs.GetString("userinfo_phone"));
        postData.Add("factory_id", GlobalControl.factory.ToString());
    }


    /// <summary>
    /// Must be run with StartCoroutine. On success the response body goes to LoadXML; on error it
    /// only logs, leaving cclist as it was.
    /// </summary>
    IEnumerator Get(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("error is :" + www.error);
        }
        else if (www.text != null)
        {
            Debug.Log(www.text);
            LoadXML(www.text);
        }
    }

    /// <summary>
    /// Expects a root named Item whose children are subjects and whose grandchildren are labels.
    /// For example, &lt;Item&gt;&lt;a&gt;&lt;t_0&gt;Engine&lt;/t_0&gt;&lt;/a&gt;&lt;/Item&gt; gives
    /// id "a", name "t_0" and info "Engine", shown in Window_Cats child 0 while "a" is selected.
    /// </summary>
    private void LoadXML(string xmltext)
    {

        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        // With no resolver, external DTDs or entities referenced in the text are not fetched.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xmltext);
        // SelectSingleNode returns null when there is no Item root. Every child of Item and of
        // each subject must be an element, since both loops cast to XmlElement.
        System.Xml.XmlNodeList nodeList = xmlDoc.SelectSingleNode("Item").ChildNodes;
        foreach (System.Xml.XmlElement node in nodeList)
        {

            foreach (System.Xml.XmlElement xe in node.ChildNodes)
            {
                ConfigClass cc = new ConfigClass();
                cc.id = node.Name;
                cc.name = xe.Name;
                cc.info = xe.InnerText;
                cclist.Add(cc);
            }
        }

        // Labels are refreshed at once for the current btn_subjectID.
        ConfigInfo();
    }
}
