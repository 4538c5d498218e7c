/*
 * Shows an order quote as a table of Text fields. SetBillTable hides the sibling panels and shows
 * this one. It parses the JSON into BillClass objects through ReadBillTableInfo. For entries whose
 * subject is "main", it copies BillClass's public fields into the Texts that Awake listed, by
 * position. Both buttons get their click and exit handlers when hovered through Circle. Confirm
 * shows the after-submit panel for two seconds and then hides the whole quote, while cancel hides
 * the quote at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using System.Reflection;

/// <summary>
/// 报价单
/// </summary>
public class Quotation : MonoBehaviour
{
    // 编号
    public Text item0;
    // 时间
    public Text item1;
    // 展厅
    public Text item2;
    // 车型
    public Text item3;
    // 性别
    public Text item4;
    // 订单状态
    public Text item5;
    // 预规划指导终价1 
    public Text item6;
    // 因工厂产品导致的烤漆升级费2
    public Text item7;
    // 计费后总价3=1+2(展示）
    public Text item8;
    // 选装礼包费用4
    public Text item9;
    // 加价购5
    public Text item10;
    // 计费后总价6(展示）
    public Text item11;
    // 因工厂产品品类调整交付的车身颜色及内饰颜色费用7=计费后总价3和计费后总价6相减
    public Text item12;
    // 烤漆费8
    public Text item13;
    // 又一2000万保养卡9
    public Text item14;
    // 又一3年3万公里保养10
    public Text item15;
    // 汽车登记服务费11
    public Text item16;
    // 行政服务性费用12 
    public Text item17;
    // 其它费用13
    public Text item18;
    // 新上牌车购置税14= [计费后总卡6-（汽车登记服务费十行政服务性费）*5.92%
    public Text item19;
    // 老用户积分抵扣15返回抵扣多少钱
    public Text item20;
    // 定金适当限额 17=（计费后总价6+因工厂产品品类调整交付的车身颜色及内饰颜色的费用7+ 选装礼包费用4+加价购费用5+又一2000.。。。15 行政服务费用12+其它费用13+ 国产车辆购置税141-定金17）*15%
    public Text item21;
    // 其中：款项的40%
    public Text item22;
    // 款项中的60%
    public Text item23;
    // 定金：17=16*1%
    public Text item24;
    // 优惠明细：（为适当限额范围内的，不是4.S店单辆车的生产能力等因素）
    public Text item25;

    public GameObject btn_yes;                                      // 确定按钮
    public GameObject btn_no;                                       // 取消按钮
    public GameObject windowAfterConform;                           // 提交订单后显示的信息面板
    public GameObject windwoBiaoGe;                                 // 表格面板

    private string receivedJson;
    /// <summary>
    /// The list index matches the item number, so list entry j is itemj. This order must match the
    /// field positions that SetBillTable reads by reflection.
    /// </summary>
    private List<Text> billTxtList = new List<Text>();

    void Awake()
    {
        billTxtList.Add(item0);
        billTxtList.Add(item1);
        billTxtList.Add(item2);
        billTxtList.Add(item3);
        billTxtList.Add(item4);
        billTxtList.Add(item5);
        billTxtList.Add(item6);
        billTxtList.Add(item7);
        billTxtList.Add(item8);
        billTxtList.Add(item9);
        billTxtList.Add(item10);
        billTxtList.Add(item11);
        billTxtList.Add(item12);
        billTxtList.Add(item13);
        billTxtList.Add(item14);
        billTxtList.Add(item15);
        billTxtList.Add(item16);
        billTxtList.Add(item17);
        billTxtList.Add(item18);
        billTxtList.Add(item19);
        billTxtList.Add(item20);
        billTxtList.Add(item21);
        billTxtList.Add(item22);
        billTxtList.Add(item23);
        billTxtList.Add(item24);
        billTxtList.Add(item25);
    }

    void Start()
    {
        // The quote opens on the table, with the after-submit panel hidden.
        windowAfterConform.SetActive(false);
        windwoBiaoGe.SetActive(true);
        EventTriggerListener_VR.Get(btn_yes).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btn_no).onEnter = OnEnterMethod;
    }

    private void ButtonMethod(GameObject go)
    {
        if (go == btn_yes)
        {
            // Both coroutines hide the table, show their target and hide it again after two
            // seconds. The second one targets this quote object itself.
            StartCoroutine(ShowThenHide(windowAfterConform));
            StartCoroutine(ShowThenHide(gameObject));
        }
        else if (go == btn_no)
        {
            gameObject.SetActive(false);
        }
    }

    IEnumerator ShowThenHide(GameObject hideobj)
    {
        windwoBiaoGe.SetActive(false);
        hideobj.SetActive(true);
        yield return new WaitForSeconds(2f);
        hideobj.SetActive(false);
    }

    /// <summary>
    /// 设置报价单表格信息
    /// </summary>
    /// <param name="_json"></param>
    public void SetBillTable(string _json)
    {
        Debug.Log("报价单：" + _json);
        receivedJson = _json;
        // Every sibling is hidden, this object included, and only this one is shown again.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            transform.parent.GetChild(i).gameObject.SetActive(false);
        }
        gameObject.SetActive(true);
        windwoBiaoGe.SetActive(true);
        List<BillClass> list = ReadBillTableInfo(_json);
        for (int i = 0; i < list.Count; i++)
        {
            // Only entries whose subject is "main" fill the table. If several do, the last one's
            // values stay.
            if (list[i].subject == "main")
            {
                // Text 0 gets a label prefix here, which is why the reflection loop starts at 1.
                item0.text = "订单编号：" + list[i].item0;
                Type t = typeof(BillClass);
                FieldInfo[] fields = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                for (int j = 1; j < billTxtList.Count; j++)
                {
                    // Unassigned or inactive texts keep their old text. A null field value leaves
                    // the text empty.
                    if (billTxtList[j] != null && billTxtList[j].IsActive())
                    {
                        // Text j reads public field j + 1 of BillClass, so item6's Text shows
                        // fields[7]. This works only while BillClass's public field order lines up
                        // with that offset.
                        billTxtList[j].text = Convert.ToString(fields[j + 1].GetValue(list[i]));
                    }
                }
            }
        }
    }

    /// <summary>
    /// 解析json信息到报价单对象类中
    /// </summary>
    /// <param name="jsonString">json字符串</param>
    private List<BillClass> ReadBillTableInfo(string jsonString)
    {
        BillClass[] bsList = ReadFileTool.JsonToClasses<BillClass>(jsonString);

        List<BillClass> list = new List<BillClass>();

        for (int i = 0; i < bsList.Length; i++)
        {
            // A gender code of "1" becomes 男 and any other non-null value becomes 女. A null code
            // is left as it is.
            if (bsList[i].item4 != null)
            {
                if (bsList[i].item4 == "1")
                {
                    bsList[i].item4 = "男";
                }
                else
                {
                    bsList[i].item4 = "女";
                }
            }
            list.Add(bsList[i]);
        }
        return list;
    }

    /// <summary>
    /// Entering a button stores it and ButtonMethod on Circle.instance, then wires its click and
    /// exit handlers.
    /// </summary>
    private void OnEnterMethod(GameObject go)
    {
        // Circle.instance keeps this button and ButtonMethod. The exit handler goes straight to
        // Circle's own exit method.
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
}
