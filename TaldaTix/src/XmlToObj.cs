/*
 * Static parsers that turn XML strings into configuration and data objects. MediaInfo and
 * XmlToDocumentInfo write straight into static GlobalControl fields, while the other methods
 * return arrays, dictionaries or wrapper objects built from the children of the root element. Each
 * method that loads XML sets XmlResolver to null first, so external resources such as DTDs are not
 * resolved. Malformed text makes LoadXml throw, and a missing expected element makes
 * SelectSingleNode return null, so the following InnerText or ChildNodes access throws.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

public class XmlToObj {

    /// <summary>
    /// Reads the root/public, root/vr, root/ar and root/url sections in that order. Unknown element
    /// names are ignored, a repeated name keeps its last value, and a field with no matching
    /// element keeps its previous value.
    /// </summary>
    public static void MediaInfo(string xmlStr)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        // LoadXml throws on malformed text before any GlobalControl field is changed.
        xmlDoc.LoadXml(xmlStr);
        XmlNodeList xmlNodeList;
        xmlNodeList = xmlDoc.SelectSingleNode("root/public").ChildNodes;
        // foreach over XmlElement casts each child node, so a comment or text node directly inside
        // a section throws InvalidCastException.
        foreach (XmlElement xe in xmlNodeList)
        {
            if (xe.Name == "SceneBundlePath")
            {
                GlobalControl.SceneBundlePath = xe.InnerText;
            }
            else if (xe.Name == "SceneBundleName")
            {
                GlobalControl.SceneBundleName = xe.InnerText;
            }
            else if (xe.Name == "SceneName")
            {
                GlobalControl.SceneName = xe.InnerText;
            }
            else if (xe.Name == "loadFileSizeAndroid")
            {
                GlobalControl.loadFileSizeAndroid = xe.InnerText;
            }
            else if (xe.Name == "loadFileSizeIOS")
            {
                GlobalControl.loadFileSizeIOS = xe.InnerText;
            }
            else if (xe.Name == "DriveMovieBundlePath")
            {
                GlobalControl.DriveMovieBundlePath = xe.InnerText;
            }
            else if (xe.Name == "DriveMovieBundleName")
            {
                GlobalControl.DriveMovieBundleName = xe.InnerText;
            }
            else if (xe.Name == "DriveMovieName")
            {
                GlobalControl.DriveMovieName = xe.InnerText;
            }
            else if (xe.Name == "HotPointSoundBundlePath")
            {
                GlobalControl.HotPointSoundBundlePath = xe.InnerText;
            }
            else if (xe.Name == "HotPointSoundBundleName")
            {
                GlobalControl.HotPointSoundBundleName = xe.InnerText;
            }
            else if (xe.Name == "HotPointTextureBundlePath")
            {
                GlobalControl.HotPointTextureBundlePath = xe.InnerText;
            }
            else if (xe.Name == "HotPointTextureBundleName")
            {
                GlobalControl.HotPointTextureBundleName = xe.InnerText;
            }
            else if (xe.Name == "HotPointFormBundlePath")
            {
                GlobalControl.HotPointFormBundlePath = xe.InnerText;
            }
            else if (xe.Name == "HotPointFormBundleName")
            {
                GlobalControl.HotPointFormBundleName = xe.InnerText;
            }
            else if (xe.Name == "InteriorTextureBundlePath")
            {
                GlobalControl.InteriorTextureBundlePath = xe.InnerText;
            }
            else if (xe.Name == "InteriorTextureBundleName")
            {
                GlobalControl.InteriorTextureBundleName = xe.InnerText;
            }
        }
        // If this section is missing, ChildNodes throws after the public fields have already been
        // written, leaving GlobalControl partly updated.
        xmlNodeList = xmlDoc.SelectSingleNode("root/vr").ChildNodes;
        foreach (XmlElement xe in xmlNodeList)
        {
            if (xe.Name == "CarColorBundlePath")
            {
                // VR entries go to the _VR-suffixed fields, which keeps them apart from same-named
                // values in other sections.
                GlobalControl.CarColorBundlePath_VR = xe.InnerText;
            }
            else if (xe.Name == "CarColorBundleName")
            {
                GlobalControl.CarColorBundleName_VR = xe.InnerText;
            }
            else if (xe.Name == "ModifyBundlePath")
            {
                GlobalControl.ModifyBundlePath_VR = xe.InnerText;
            }
            else if (xe.Name == "ModifyBundleName")
            {
                GlobalControl.ModifyBundleName_VR = xe.InnerText;
            }
        }
        // AR entries go to the _AR-suffixed fields.
        xmlNodeList = xmlDoc.SelectSingleNode("root/ar").ChildNodes;
        foreach (XmlElement xe in xmlNodeList)
        {
            if (xe.Name == "FormBundlePath")
            {
                GlobalControl.FormBundlePath_AR = xe.InnerText;
            }
            else if (xe.Name == "FormBundleName")
            {
                GlobalControl.FormBundleName_AR = xe.InnerText;
            }
            else if (xe.Name == "FormName")
            {
                GlobalControl.FormName_AR = xe.InnerText;
            }
            else if (xe.Name == "SoundBundlePath")
            {
                GlobalControl.SoundBundlePath_AR = xe.InnerText;
            }
            else if (xe.Name == "SoundBundleName")
            {
                GlobalControl.SoundBundleName_AR = xe.InnerText;
            }
            else if (xe.Name == "CarTestBundlePath")
            {
                GlobalControl.CarTestBundlePath_AR = xe.InnerText;
            }
            else if (xe.Name == "CarTestBundleName")
            {
                GlobalControl.CarTestBundleName_AR = xe.InnerText;
            }
        }
        // The first three checks are separate ifs and the rest form an else-if chain. Element
        // names differ, so each element still sets at most one field.
        xmlNodeList = xmlDoc.SelectSingleNode("root/url").ChildNodes;
        foreach (XmlElement xe in xmlNodeList)
        {
            if (xe.Name == "getCodeURL")
            {
                GlobalControl.codeURL = xe.InnerText;
            }
            if (xe.Name == "loginURL")
            {
                GlobalControl.loginURL = xe.InnerText;
            }
            if (xe.Name == "tokenURL")
            {
                GlobalControl.tokenURL = xe.InnerText;
            }
            if (xe.Name == "bookTestDriveURL")
            {
                GlobalControl.bookTestDriveURL = xe.InnerText;
            }
            else if (xe.Name == "teleURL")
            {
                GlobalControl.teleURL = xe.InnerText;
            }
            else if (xe.Name == "BillBookCarURL")
            {
                GlobalControl.BillBookCarURL = xe.InnerText;
            }
            else if (xe.Name == "initURL")
            {
                GlobalControl.initURL = xe.InnerText;
            }
            else if (xe.Name == "operationURL")
            {
                GlobalControl.operationURL = xe.InnerText;
            }
            else if (xe.Name == "ssssInfoURL")
            {
                GlobalControl.ssssInfoURL = xe.InnerText;
                // The VR variant is the same URL with every "city/" removed; for example,
                // "a/city/b" becomes "a/b".
                GlobalControl.ssssInfoURL_VR = GlobalControl.ssssInfoURL.Replace("city/", "");
            }
            else if (xe.Name == "carTypeURL")
            {
                GlobalControl.carTypeURL = xe.InnerText;
            }
            else if (xe.Name == "cityProvinceURL")
            {
                GlobalControl.cityProvinceURL = xe.InnerText;
            }
            else if (xe.Name == "enquiryURL")
            {
                GlobalControl.enquiryURL = xe.InnerText;
            }
            else if (xe.Name == "getProvincesURL")
            {
                GlobalControl.getProvincesURL = xe.InnerText;
            }
            else if (xe.Name == "getCitiesURL")
            {
                GlobalControl.getCitiesURL = xe.InnerText;
            }
            else if (xe.Name == "infoDownloadUseURL")
            {
                 GlobalControl.infoDownloadUseURL = xe.InnerText;
            }
            else if (xe.Name == "heartbeadtsURL")
            {
                // The XML element must be named heartbeadtsURL for heartbeatsURL to be set.
                GlobalControl.heartbeatsURL = xe.InnerText;
            }
        }
       
    }

    /// <summary>
    /// Builds one HotPointInfo per child of root, by position. The nine child texts are passed in
    /// the constructor's argument order, from name through version. Each child needs all nine
    /// elements, or InnerText throws. An empty root yields an empty array.
    /// </summary>
    public static HotPointInfo[] XmlToHotPointInfoArray(string _xml)
    {
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(_xml);
        XmlNodeList xmlNodeList = xml.SelectSingleNode("root").ChildNodes;
        // ChildNodes also counts comment nodes under root; for such a node SelectSingleNode
        // returns null and the constructor call throws.
        HotPointInfo[] temArray = new HotPointInfo[xmlNodeList.Count];
        for (int i = 0; i < temArray.Length; i++)
        {
            temArray[i] = new HotPointInfo(
                xmlNodeList[i].SelectSingleNode("name").InnerText,
                xmlNodeList[i].SelectSingleNode("sourceURL").InnerText,
                xmlNodeList[i].SelectSingleNode("carTitle").InnerText,
                xmlNodeList[i].SelectSingleNode("hotPointTitle").InnerText,
                xmlNodeList[i].SelectSingleNode("content").InnerText,
                xmlNodeList[i].SelectSingleNode("sourceType").InnerText,
                xmlNodeList[i].SelectSingleNode("part").InnerText,
                xmlNodeList[i].SelectSingleNode("number").InnerText,
                 xmlNodeList[i].SelectSingleNode("version").InnerText
                );
        }
        return temArray;
    }

	/// <summary>
	/// Keys the result by the number element parsed as a byte. The texture and sound clip are
	/// attached only when the loader holds an entry under the same name; otherwise those fields
	/// keep their defaults.
	/// </summary>
	public static Dictionary<int, HotPointContext> XmlToHotPointContextArray(string _xml, LoadSource_VR loadSource)
	{
		XmlDocument xml = new XmlDocument();
		xml.XmlResolver = null;
		xml.LoadXml(_xml);
		XmlNodeList xmlNodeList = xml.SelectSingleNode("root").ChildNodes;
		Dictionary<int, HotPointContext> dic = new Dictionary<int, HotPointContext>();
		for (int i = 0; i < xmlNodeList.Count; i++)
		{
			HotPointContext context = new HotPointContext();
			context.name = xmlNodeList[i].SelectSingleNode("name").InnerText;
			// byte.Parse accepts 0 to 255. "300" throws OverflowException, and "" or "x" throws
			// FormatException.
			context.ID = byte.Parse(xmlNodeList[i].SelectSingleNode("number").InnerText);
			context.title = xmlNodeList[i].SelectSingleNode("hotPointTitle").InnerText;
			context.content = xmlNodeList[i].SelectSingleNode("content").InnerText;
			context.part = byte.Parse(xmlNodeList[i].SelectSingleNode("part").InnerText);
			// ContainsKey before indexing avoids a failed lookup when the loader has no texture or
			// clip for this name.
			if (loadSource.HotPointTex.ContainsKey(context.name))
			{
				context.texture = loadSource.HotPointTex[context.name];
			}
			if (loadSource.HotPointSound.ContainsKey(context.name))
			{
				context.clip = loadSource.HotPointSound[context.name];
			}
			// Indexer assignment means a later entry with the same number replaces the earlier one
			// instead of throwing. For example, two entries numbered 3 leave only the second.
			dic[context.ID] = context;
		}
		return dic;
	}

	
	/// <summary>
	/// Same parsing as the LoadSource_VR overload, but textures and sounds come from the AR loader.
	/// A change to one overload needs the same change in the other.
	/// </summary>
	public static Dictionary<int, HotPointContext> XmlToHotPointContextArray(string _xml, LoadSource_AR loadSource)
	{
		XmlDocument xml = new XmlDocument();
		xml.XmlResolver = null;
		xml.LoadXml(_xml);
		XmlNodeList xmlNodeList = xml.SelectSingleNode("root").ChildNodes;
		Dictionary<int, HotPointContext> dic = new Dictionary<int, HotPointContext>();
		for (int i = 0; i < xmlNodeList.Count; i++)
		{
			HotPointContext context = new HotPointContext();
			context.name = xmlNodeList[i].SelectSingleNode("name").InnerText;
			context.ID = byte.Parse(xmlNodeList[i].SelectSingleNode("number").InnerText);
			context.title = xmlNodeList[i].SelectSingleNode("hotPointTitle").InnerText;
			context.content = xmlNodeList[i].SelectSingleNode("content").InnerText;
			context.part = byte.Parse(xmlNodeList[i].SelectSingleNode("part").InnerText);
			if (loadSource.HotPointTex.ContainsKey(context.name))
			{
				context.texture = loadSource.HotPointTex[context.name];
			}
			if (loadSource.HotPointSound.ContainsKey(context.name))
			{
				context.clip = loadSource.HotPointSound[context.name];
			}
			dic[context.ID] = context;
		}
		return dic;
	}

    /// <summary>
    /// Wraps the array from XmlToHotPointInfoArray, so the same parsing rules and exceptions apply.
    /// </summary>
    public static HotPointListInfo XmlToHotPointListInfo(string _xml)
    {
        HotPointListInfo returnObj = new HotPointListInfo();
        returnObj.hotPoint = XmlToHotPointInfoArray(_xml);
        return returnObj;
    }

    /// <summary>
    /// Each child of root must have price and info elements, whose texts are passed to PriceInfo in
    /// that order. An empty root gives an empty array.
    /// </summary>
    public static PriceInfo[] XmlToPriceInfoArray(string _xml)
    {
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(_xml);
        XmlNodeList xmlNodeList = xml.SelectSingleNode("root").ChildNodes;
        PriceInfo[] temArray = new PriceInfo[xmlNodeList.Count];
        for (int i = 0; i < temArray.Length; i++)
        {
            temArray[i] = new PriceInfo(
                xmlNodeList[i].SelectSingleNode("price").InnerText,
              xmlNodeList[i].SelectSingleNode("info").InnerText
                );
        }
        return temArray;
    }

    public static PriceListInfo XmlToPriceListInfo(string _xml)
    {
        PriceListInfo priceListInfo = new PriceListInfo();
        // Wraps the array from XmlToPriceInfoArray with the same parsing rules.
        priceListInfo.priceList = XmlToPriceInfoArray(_xml);
        return priceListInfo;
    }

    /// <summary>
    /// Each child must have info and text elements, which are passed in that order.
    /// </summary>
    public static EvaluateInfo[] XmlToEvaluateInfoArray(string _xml)
    {
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(_xml);
        XmlNodeList xmlNodeList = xml.SelectSingleNode("root").ChildNodes;
        EvaluateInfo[] temArray = new EvaluateInfo[xmlNodeList.Count];
        for (int i = 0; i < temArray.Length; i++)
        {
            temArray[i] = new EvaluateInfo(
                xmlNodeList[i].SelectSingleNode("info").InnerText,
              xmlNodeList[i].SelectSingleNode("text").InnerText
                );
        }
        return temArray;
    }

    public static EvaluateListInfo XmlToEvaluateListInfo(string _xml)
    {
        EvaluateListInfo evaluateInfo = new EvaluateListInfo();
        evaluateInfo.evaluateList = XmlToEvaluateInfoArray(_xml);
        return evaluateInfo;
    }

    /// <summary>
    /// Each child must have info and url elements, which are passed in that order.
    /// </summary>
    public static AdvertiseInfo[] XmlToAdvertiseInfoArray(string _xml)
    {
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(_xml);
        XmlNodeList xmlNodeList = xml.SelectSingleNode("root").ChildNodes;
        AdvertiseInfo[] temArray = new AdvertiseInfo[xmlNodeList.Count];
        for (int i = 0; i < temArray.Length; i++)
        {
            temArray[i] = new AdvertiseInfo(
                xmlNodeList[i].SelectSingleNode("info").InnerText,
              xmlNodeList[i].SelectSingleNode("url").InnerText
                );
        }
        return temArray;
    }

    public static AdvertiseListInfo XmlToAdvertiseListInfo(string _xml)
    {
        AdvertiseListInfo advertiseListInfo = new AdvertiseListInfo();
        advertiseListInfo.advertiseList = XmlToAdvertiseInfoArray(_xml);
        return advertiseListInfo;
    }


    public static void XmlToDocumentInfo(string _xml)
    {
        // The dictionary is replaced before LoadXml, so entries from an earlier call are lost even
        // if parsing then throws.
        GlobalControl.DocumentDic = new Dictionary<string, DocumentInfo>();
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.LoadXml(_xml);
        XmlNodeList xmlNodeList = xml.SelectSingleNode("root").ChildNodes;
        //温馨提示，使用须知，回创申请指南
        foreach (XmlElement xe1 in xmlNodeList)
        {
            if (xe1.Name == "Alert")
            {
                // Enumerating xe1 walks its child nodes, and each must be an element with Head and
                // Content children. A name repeated within or across the Alert and Form sections
                // keeps the later entry.
                foreach (XmlElement xe in xe1)
                {
                    GlobalControl.DocumentDic[xe.Name] = new DocumentInfo(xe.SelectSingleNode("Head").InnerText, xe.SelectSingleNode("Content").InnerText);
                }
            }
            //预约知情书，驾控授权书，车辆购买意向登记表，车价评估表申请
            if (xe1.Name == "Form")
            {
                foreach (XmlElement xe in xe1)
                {
                    GlobalControl.DocumentDic[xe.Name] = new DocumentInfo(xe.SelectSingleNode("Head").InnerText, xe.SelectSingleNode("Content").InnerText);
                }
            }
            //说明内容
            if (xe1.Name == "ShuoMing")
            {
                // Unlike the Alert and Form loops, children here need no Head or Content, and
                // unrecognised names are ignored.
                foreach (XmlElement xe in xe1.ChildNodes)
                {
                    if (xe.Name == "loadCarShuoMing")
                    {
                        GlobalControl.ShuomingContent_car = xe.InnerText;
                    }
                    else if (xe.Name == "loadCarShuoMingsub")
                    {
                        GlobalControl.ShuomingContent_car_sub = xe.InnerText;
                    }
                    else if (xe.Name == "loadBasedataShuoMing") {
                        GlobalControl.ShuomingContent_base = xe.InnerText;
                    }
                    else if (xe.Name == "loadBasedataShuoMingsub")
                    {
                        GlobalControl.ShuomingContent_base_sub = xe.InnerText;
                    }
                }
            }
        }
    }

    //获取权限
    public static Permission XmlToPermission(string xml)
    {
        // Every child of root overwrites the same two fields, so the result holds the last child's
        // testDrive and agency. With no children, both keep whatever new Permission() set.
        Permission permission = new Permission();
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(xml);
        XmlNodeList xmlNodeList;
        xmlNodeList = xmlDoc.SelectSingleNode("root").ChildNodes;
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            permission.testDrive = xmlNodeList[i].SelectSingleNode("testDrive").InnerText;
            permission.agency = xmlNodeList[i].SelectSingleNode("agency").InnerText;
        }
        return permission;
    }
}
