/*
 * Button behaviour for placing the AR car again. A click puts a placement prompt in the
 * resetcarText label and turns off car control. AfterReset then blanks the label and turns car
 * control back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class ARreset : MonoBehaviour
{
    private static ARreset instance = null;

    public GameObject tui;

    private Transform hitCubeParent;

    public ARreset() { }

    /// <summary>
    /// Caches the first ARreset found in the scene; while none exists it returns null and searches
    /// again on the next call.
    /// </summary>
    public static ARreset Instance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<ARreset>();
        }

        return instance;
    }


    public void Init()
    {
        hitCubeParent = GameObject.Find(GlobalControl.CAR_ID + "Prefab").transform;

        EventTriggerListener.Get(gameObject).onClick = ClickMethod;
    }

    void ClickMethod(GameObject go)
    {
        GameObject.Find("resetcarText").GetComponent<Text>().text = "请点击屏幕来放置车辆";
        CarTrans.canControlCar = false;
    }

    public void AfterReset()
    {
        GameObject.Find("resetcarText").GetComponent<Text>().text = string.Empty;
        CarTrans.canControlCar = true;
    }

}
