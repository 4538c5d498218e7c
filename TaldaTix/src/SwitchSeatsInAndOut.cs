/*
 * Switches the in-car view between seats and back to the outside. Init finds the exit, door-entry
 * and seat buttons under this object and under ENV_AR's window hotspot, and sends every click to
 * BtnMethod. BtnMethod clears the seat highlights, then, depending on the button, leaves the car,
 * enters it at a seat when ModelPoint.canintcar allows, or switches seat while inside. Each seat
 * choice swaps this object's texture and shows that seat's hotspot group. Init must run before any
 * click, since the fields start null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SwitchSeatsInAndOut : MonoBehaviour
{
    /// <summary>
    /// 出车按钮
    /// </summary>
    private GameObject btn_outmain;
    private GameObject btn_outsecond;
    private GameObject btn_outback;
    private GameObject btn_outback1;

    /// <summary>
    /// 内饰界面的按钮
    /// </summary>
    private GameObject btn_intmain;
    private GameObject btn_intsecond;
    private GameObject btn_intback;
    private GameObject btn_intback1;
    /// <summary>
    /// 侧翼按钮
    /// </summary>
    private GameObject btn_main;
    private GameObject btn_second;
    private GameObject btn_back;
    private GameObject btn_back1;
    [HideInInspector]
    public GameObject btn_out;
    /// <summary>
    /// 热点
    /// </summary>
    Transform hotPointTransform;
    /// <summary>
    /// Tracks the one visible hotspot group so that ShowHotPoint can hide it before showing the
    /// next; it starts as Main.
    /// </summary>
    Transform currentShowHotPoint;

    public static bool canintcar;

    public void Init()
    {
        // Exit and seat buttons live under this object's InCarCanvas and Canvas, while the
        // door-entry buttons belong to ENV_AR's window hotspot.
        btn_outmain = transform.Find("InCarCanvas/btn_outmain").gameObject;
        btn_outsecond = transform.Find("InCarCanvas/btn_outsecond").gameObject;
        btn_outback = transform.Find("InCarCanvas/btn_outback").gameObject;
        btn_outback1 = transform.Find("InCarCanvas/btn_outback1").gameObject;
        btn_main=transform.Find("Canvas/main").gameObject;
        btn_second=transform.Find("Canvas/second").gameObject;
        btn_back=transform.Find("Canvas/back").gameObject;
        btn_out=transform.Find("Canvas/outcar").gameObject;

        btn_intmain = ENV_AR.Instance().windowHotPoint.transform.Find("btn_intmain").gameObject;
        btn_intsecond = ENV_AR.Instance().windowHotPoint.transform.Find("btn_intsecond").gameObject;
        btn_intback = ENV_AR.Instance().windowHotPoint.transform.Find("btn_intback").gameObject;
        btn_intback1 = ENV_AR.Instance().windowHotPoint.transform.Find("btn_intback1").gameObject;
        // Hotspot groups are children of InCarCanvas/HotPoint named Main, Second and BackRow.
        hotPointTransform= transform.Find("InCarCanvas/HotPoint");
        currentShowHotPoint = hotPointTransform.Find("Main");
        // All twelve buttons share one handler, which tells them apart by reference.
        EventTriggerListener.Get(btn_intmain).onClick = BtnMethod;
        EventTriggerListener.Get(btn_intsecond).onClick = BtnMethod;
        EventTriggerListener.Get(btn_intback).onClick = BtnMethod;
        EventTriggerListener.Get(btn_intback1).onClick = BtnMethod;

        EventTriggerListener.Get(btn_main).onClick = BtnMethod;
        EventTriggerListener.Get(btn_second).onClick= BtnMethod;
        EventTriggerListener.Get(btn_back).onClick =  BtnMethod;

        EventTriggerListener.Get(btn_outmain).onClick = BtnMethod;
        EventTriggerListener.Get(btn_outsecond).onClick = BtnMethod;
        EventTriggerListener.Get(btn_outback).onClick =BtnMethod;
        EventTriggerListener.Get(btn_outback1).onClick = BtnMethod;
        EventTriggerListener.Get(btn_out).onClick =BtnMethod;
    }

 
    public void BtnMethod(GameObject go)
    {

        // Child 1 is taken as the seat button list. Every child except the last has its Select
        // highlight turned off, so the chosen seat can be highlighted again below.
        Transform carListTrans = transform.GetChild(1);
        for (int i = 0; i < carListTrans.childCount-1; i++)
        {
            carListTrans.GetChild(i).Find("Select").gameObject.SetActive(false);
        }

        // Any exit button leaves the car: InCarManager handles leaving, this object is hidden, the
        // hotspots are hidden and the field of view goes back to 51.
        if (go == btn_outmain || go == btn_outsecond || go == btn_outback|| go == btn_outback1 || go == btn_out)
        {
            gameObject.GetComponent<InCarManager>().OutCar();

            gameObject.SetActive(false);

            OffHotPoint();
            Camera.main.fieldOfView = 51;
        }
        // Entering from a door needs ModelPoint.canintcar, which is false while any door clip
        // plays; the exit button is shown and this object is activated before InCar is called.
        if (go == btn_intmain && ModelPoint.canintcar)
        {
            btn_out.SetActive(true);
            btn_main.transform.Find("Select").gameObject.SetActive(true);
            btn_outmain.SetActive(true);
            btn_outsecond.SetActive(false);
            btn_outback.SetActive(false);
            btn_outback1.SetActive(false);
            // This object is hidden after leaving the car, so it is reactivated here before
            // InCarManager runs.
            gameObject.SetActive(true);
            gameObject.GetComponent<InCarManager>().InCar();
            // The seat texture comes from the AllResources component on ENV_AR's car prefab.
            gameObject.GetComponent<Renderer>().material.mainTexture = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().main_Texture;
            ShowHotPoint("Main");
        }
        if (go == btn_intsecond && ModelPoint.canintcar)
        {
            btn_out.SetActive(true);
            btn_second.transform.Find("Select").gameObject.SetActive(true);
            btn_outsecond.SetActive(true);
            btn_outmain.SetActive(false);
            btn_outback.SetActive(false);
            btn_outback1.SetActive(false);
            gameObject.SetActive(true);
            gameObject.GetComponent<InCarManager>().InCar();
            gameObject.GetComponent<Renderer>().material.mainTexture = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().second_Texture;
            ShowHotPoint("Second");
        }
        // Both rear doors enter at the back row and show both rear exit buttons, btn_outback and
        // btn_outback1.
        if (go == btn_intback && ModelPoint.canintcar)
        {
            btn_out.SetActive(true);
            btn_back.transform.Find("Select").gameObject.SetActive(true);
            btn_outback.SetActive(true);
            btn_outmain.SetActive(false);
            btn_outsecond.SetActive(false);
            btn_outback1.SetActive(true);
            gameObject.SetActive(true);
            gameObject.GetComponent<InCarManager>().InCar();
            gameObject.GetComponent<Renderer>().material.mainTexture = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().back_Texture;
            ShowHotPoint("BackRow");
        }
        if (go == btn_intback1 && ModelPoint.canintcar)
        {
            btn_out.SetActive(true);
            btn_back.transform.Find("Select").gameObject.SetActive(true);
            btn_outback.SetActive(true);
            btn_outmain.SetActive(false);
            btn_outsecond.SetActive(false);
            btn_outback1.SetActive(true);
            gameObject.SetActive(true);
            gameObject.GetComponent<InCarManager>().InCar();
            gameObject.GetComponent<Renderer>().material.mainTexture = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().back_Texture;
            ShowHotPoint("BackRow");
        }

        // Seat buttons switch seat while already inside, without calling InCar or checking
        // canintcar.
        if (go == btn_main)
        {
            go.transform.Find("Select").gameObject.SetActive(true);
            btn_outmain.SetActive(true);
            btn_outsecond.SetActive(false);
            btn_outback.SetActive(false);
            btn_outback1.SetActive(false);
            gameObject.GetComponent<Renderer>().material.mainTexture = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().main_Texture;
            ShowHotPoint("Main");
        }
        if (go == btn_second)
        {
            go.transform.Find("Select").gameObject.SetActive(true);
            btn_outsecond.SetActive(true);
            btn_outmain.SetActive(false);
            btn_outback.SetActive(false);
            btn_outback1.SetActive(false);
            gameObject.GetComponent<Renderer>().material.mainTexture = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().second_Texture;
            ShowHotPoint("Second");
        }
        if (go == btn_back)
        {
            go.transform.Find("Select").gameObject.SetActive(true);
            btn_outback.SetActive(true);
            btn_outmain.SetActive(false);
            btn_outsecond.SetActive(false);
            btn_outback1.SetActive(true);
            gameObject.GetComponent<Renderer>().material.mainTexture = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().back_Texture;
            ShowHotPoint("BackRow");
        }
        // Matches the door-entry buttons by their names, which begin with btn_int. This step runs
        // even when canintcar blocked entry. It sets the field of view to 60 and, when the current
        // first menu button is BtnModify, calls MainMenu.ClickMethod with that button.
        if (go.name.Contains("btn_in"))
        {
            Camera.main.fieldOfView = 60;

            if (ENV_AR.Instance().CurrentFirstButton != null && ENV_AR.Instance().CurrentFirstButton.name.Equals(ButtonName.BtnModify))
            {
                ENV_AR.Instance().mainMenu.GetComponent<MainMenu>().ClickMethod(ENV_AR.Instance().CurrentFirstButton);
            }
        }
    }

    /// <summary>
    /// Hides the current group first, so only one group is visible at a time.
    /// </summary>
    private void ShowHotPoint(string name)
    {
        currentShowHotPoint.gameObject.SetActive(false);
        currentShowHotPoint = hotPointTransform.Find(name);
        currentShowHotPoint.gameObject.SetActive(true);
    }

    /// <summary>
    /// Only hides the group; currentShowHotPoint stays set, so the next ShowHotPoint still has a
    /// group to hide.
    /// </summary>
    private void OffHotPoint()
    {
        currentShowHotPoint.gameObject.SetActive(false);
    }
}
