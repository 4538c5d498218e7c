using System.Collections;
using UnityEngine;

/// <summary>
/// 配置比较
/// </summary>
public class ConfigurationCompare : MonoBehaviour
{
    private Transform Title;       //配置比较名称
    private Transform BtnOpen;     //呼出详细参数按钮
    private Transform ListPanel;   //梯形框背景和配置文件父物体
    private Transform Detail;      //呼出后详细参数框
    private Transform BtnClose;    //收回详细参数框按钮

    private float DetailPanelValue;  //Detail后移距离
    private float DetailClosedX;     //Detail收回时的位置

	void Start () 
    {
        Title = transform.Find("Title");
        BtnOpen = transform.Find("BtnOpen");
        ListPanel = transform.Find("ListPanel");
        Detail = ListPanel.Find("Detail");
        BtnClose = Detail.Find("BtnClose");

        // The slide distance is the panel's own width, read once at Start.
        DetailPanelValue = Detail.GetComponent<RectTransform>().rect.width;
        DetailClosedX = Detail.localPosition.x;

        EventTriggerListener_VR.Get(BtnOpen.gameObject).onEnter += OnEnterMethod;
        EventTriggerListener_VR.Get(BtnClose.gameObject).onEnter += OnEnterMethod;
	}

    void OnEnterMethod(GameObject go) 
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ClickBtn;
        EventTriggerListener_VR.Get(go).onClick = ClickBtn;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    void ClickBtn(GameObject go)
    {
        StopAllCoroutines();
        if (go == BtnOpen.gameObject)
        {
            StartCoroutine(MovePanelAni(true));
        }
        else if (go == BtnClose.gameObject)
        {
            StartCoroutine(MovePanelAni(false));
        }
    }

    /// <summary>
    /// 移动Detail
    /// </summary>
    /// <param name="isOpen">If set to <c>true</c> is open.</param>
    System.Collections.IEnumerator MovePanelAni(bool isOpen)
    {
        // The target is fixed: open is one width right of the closed position read at Start, and
        // close is that position, so a second open or a slide cut short ends in the same place.
        float targetPos = isOpen ? DetailPanelValue : 0;
        targetPos += DetailClosedX;
        // Each frame covers 10% of the remaining gap, and the panel snaps once it is within 10
        // units. A 400-wide panel takes about 36 frames (400·0.9^36 ≈ 9.0).
        while (Mathf.Abs(Detail.localPosition.x - targetPos) > 10)
        {
            Detail.localPosition = Vector3.Lerp(Detail.localPosition, new Vector3(targetPos, Detail.localPosition.y, Detail.localPosition.z), 0.1f);
            yield return null;
        }
        Detail.localPosition = new Vector3(targetPos, Detail.localPosition.y, Detail.localPosition.z);

        // Logged only after the move ends: 1 for open, 0 for close.
        MyCarManager_VR.Instance().CurrentCar.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().Configuration(isOpen ? "1" : "0");
    }
    
    public void Update()
    {
    }
}
