/*
 * Shows an exterior comparison panel in VR. For a given CG type it loads the own-car image, an
 * optional second own image and one of three rival-car images from Resources, and fills the
 * captions from an XML table read at Start. Gazing at a rival thumbnail selects it at once and
 * redraws the panel for the last shown type; the close button hides the panel. ShowCGtextureInfo
 * is the entry point and also makes the panel visible.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class OutcarCG :MonoBehaviour
{
    public Image textureImage_own;
    public Image textureImage_other;
    public GameObject btnClose;
    public GameObject btnClose_other;
    public GameObject btnVS;
    string path_localsprite;
    public Image OtherCar_0;
    public Image OtherCar_1;
    public Image OtherCar_2;

    public Text OwnText;
    public Text OtherText;
    public Text OtherCarname;
    public GameObject Window_other;
    /// <summary>
    /// Index 0 to 2 of the rival car whose image and text are shown; it persists between calls.
    /// </summary>
    int OTHERnumber;
    /// <summary>
    /// Remembered so that selecting a thumbnail can redraw the same type.
    /// </summary>
    string lastOutCGtype;
    TextAsset xmltext;
    List<OutCGclass> OClist=new List<OutCGclass>();
    void Start()
    {
        EventTriggerListener_VR.Get(btnClose).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(OtherCar_0.gameObject).onEnter = CarBtnOnEnter;
        EventTriggerListener_VR.Get(OtherCar_1.gameObject).onEnter = CarBtnOnEnter;
        EventTriggerListener_VR.Get(OtherCar_2.gameObject).onEnter = CarBtnOnEnter;
        path_localsprite = "VR/Textures/ConfigurationList/";
        LoadXML();
        // Hidden once the XML is read; ShowCGtextureInfo makes it visible again.
        gameObject.SetActive(false);
    }

    private void CarBtnOnEnter(GameObject go)
    {
        // Thumbnails react on gaze enter alone, without the Circle step the close button uses.
        ButtonMethod(go);
    }
    private void ButtonMethod(GameObject go)
    {
        if (go == btnClose)
        {
            this.gameObject.SetActive(false);
        }
        else if (go == OtherCar_0.gameObject)
        {
            OTHERnumber = 0;
            ShowCGtextureInfo(lastOutCGtype,false);
            // Exactly one thumbnail's active marker is on: the one matching OTHERnumber.
            OtherCar_0.transform.Find("active").gameObject.SetActive(true);
            OtherCar_1.transform.Find("active").gameObject.SetActive(false);
            OtherCar_2.transform.Find("active").gameObject.SetActive(false);
        }
        else if (go == OtherCar_1.gameObject)
        {
            OTHERnumber = 1;
            ShowCGtextureInfo(lastOutCGtype,false);
            OtherCar_0.transform.Find("active").gameObject.SetActive(false);
            OtherCar_1.transform.Find("active").gameObject.SetActive(true);
            OtherCar_2.transform.Find("active").gameObject.SetActive(false);
        }
        else if (go == OtherCar_2.gameObject)
        {
            OTHERnumber = 2;
            ShowCGtextureInfo(lastOutCGtype, false);
            OtherCar_0.transform.Find("active").gameObject.SetActive(false);
            OtherCar_1.transform.Find("active").gameObject.SetActive(false);
            OtherCar_2.transform.Find("active").gameObject.SetActive(true);
        }


    }
    public void ShowCGtextureInfo(string _outCGtype,bool _isUIanimation)
    {
        // An unknown type leaves the panel and lastOutCGtype unchanged.
        if (Resources.Load(path_localsprite + _outCGtype) != null)
        {
            lastOutCGtype = _outCGtype;
            Texture2D tex = Resources.Load<Texture2D>(path_localsprite + _outCGtype);
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            textureImage_own.sprite = sp;

            // A type_second texture enables the SwitchCGown buttons and the second image; without
            // one, those controls are hidden.
            if(Resources.Load(path_localsprite + _outCGtype+"_second") != null)
            {
                textureImage_own.GetComponent<SwitchCGown>().btn_0.SetActive(true);
                textureImage_own.GetComponent<SwitchCGown>().btn_second.SetActive(true);
                textureImage_own.GetComponent<SwitchCGown>().img_1.gameObject.SetActive(true);
                Texture2D tex_own_second = Resources.Load<Texture2D>(path_localsprite + _outCGtype+"_second");
                Sprite sp_own_second = Sprite.Create(tex_own_second, new Rect(0, 0, tex_own_second.width, tex_own_second.height), new Vector2(0, 0));
                textureImage_own.GetComponent<SwitchCGown>().img_1.sprite = sp_own_second;
            }
            else
            {
                textureImage_own.GetComponent<SwitchCGown>().btn_0.SetActive(false);
                textureImage_own.GetComponent<SwitchCGown>().btn_second.SetActive(false);
                textureImage_own.GetComponent<SwitchCGown>().img_1.gameObject.SetActive(false);
            }

            // The rival texture name is the type plus an underscore plus the index; for example,
            // type "abc" with OTHERnumber 2 loads "abc_2". It must exist, since it is used without
            // a check.
            Texture2D tex_other = Resources.Load<Texture2D>(path_localsprite + _outCGtype + "_" + OTHERnumber);
            Debug.Log("other_Tex="+path_localsprite + _outCGtype + "_" + OTHERnumber);
            Sprite sp_other = Sprite.Create(tex_other, new Rect(0, 0, tex_other.width, tex_other.height), new Vector2(0, 0));
            textureImage_other.sprite = sp_other;
            UIanimation ua = new UIanimation(textureImage_other.gameObject, 10);

            for (int i = 0; i < OClist.Count;i++)
            {
                if(OClist[i].CGtype==_outCGtype)
                {
                    Debug.Log(OClist[i].owntext);
                    // owntext must contain a full-width colon '：'. For "X：Y", "X" goes to the
                    // sibling name label and "Y" goes to OwnText.
                    OwnText.text= OClist[i].owntext.Split('：')[1];
                    TransformHelper.FindChild(OwnText.transform.parent, "name").GetComponent<Text>().text = OClist[i].owntext.Split('：')[0];
                    // The caption and car name are chosen by the same index as the rival image.
                    if(OTHERnumber==0)
                    {
                        OtherText.text = OClist[i].car0text;
                        OtherCarname.text = OClist[i].car0name;
                    }
                    else if(OTHERnumber==1)
                    {
                        OtherText.text = OClist[i].car1text;
                        OtherCarname.text = OClist[i].car1name;
                    }
                    else if (OTHERnumber == 2)
                    {
                        OtherText.text = OClist[i].car2text;
                        OtherCarname.text = OClist[i].car2name;
                    }
                }
            }
            this.gameObject.SetActive(true);
            if (_isUIanimation)
            {
                // The extra entrance animation runs only when requested; thumbnail redraws pass
                // false.
                UIanimation ua2 = new UIanimation(this.gameObject, "y");
            }
        }
    }
    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
    void LoadXML()
    {
        xmltext = Resources.Load(path_localsprite + "outcarCG") as TextAsset;
        string xmltextStr = xmltext.text;
        XmlDocument doc = new XmlDocument();
        // With no resolver, external resources referenced by the XML are not fetched.
        doc.XmlResolver = null;
        doc.LoadXml(xmltextStr);
        // Expected layout: a root Item holding one child per CG type, named after it. Each child
        // holds own, car0, car1 and car2 elements, and the car elements carry a name attribute.
        XmlNodeList nodeList = doc.SelectSingleNode("Item").ChildNodes;
        // Children are cast to XmlElement, so a comment or text node at this level throws.
        foreach (XmlElement xe in nodeList)
        {
            OutCGclass OC = new OutCGclass();
            OC.CGtype = xe.Name;
            foreach (XmlElement textNode in xe.ChildNodes)
            {
                if(textNode.Name== "own")
                {
                    OC.owntext = textNode.InnerText;
                }
                else if (textNode.Name == "car0")
                {
                    OC.car0text = textNode.InnerText;
                    OC.car0name = textNode.GetAttribute("name");
                }
                else if (textNode.Name == "car1")
                {
                    OC.car1text = textNode.InnerText;
                    OC.car1name = textNode.GetAttribute("name");
                }
                else if (textNode.Name == "car2")
                {
                    OC.car2text = textNode.InnerText;
                    OC.car2name = textNode.GetAttribute("name");
                }
                
            }
            // Types are kept in file order. The lookup in ShowCGtextureInfo applies every match,
            // so a later duplicate wins.
            OClist.Add(OC);
        }
    }
}
/// <summary>
/// One row of the caption table, keyed by CGtype, with captions and names for the own car and the
/// three rivals.
/// </summary>
public class OutCGclass
{
    public string CGtype;
    public string owntext;
    public string car0name;
    public string car1name;
    public string car2name;
    public string car0text;
    public string car1text;
    public string car2text;
}
