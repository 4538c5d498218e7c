/*
 * Runs a VR panel with four gaze buttons under btns. Up and down slide cg_shuoMing between
 * posY_min and posY_max with iTween, while left and right slide a two-image carousel under ppt.
 * The carousel's sprites come from every texture in Resources/Sprite/outcar, loaded once in Start.
 * move keeps one image in view, parks the other off to one side and swaps their roles on each
 * slide through currentPPTNum.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class CGtext : MonoBehaviour
{
    public GameObject cg_shuoMing;
    private Vector3 upPos = new Vector3(-27.1f, 2f, 36.3f);
    private Vector3 downPos;
    private bool isMove = true;
    private bool isSliding;
    public GameObject btns;
    public float posY_min, posY_max;
    public int speedY;
    private int currentPPTNum;
    private int currentPictureNum;
    public GameObject ppt;
    private List<Sprite> allPPTPics; 

    void Start()
    {
        EventTriggerListener_VR.Get(btns.transform.Find("Button_down").gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btns.transform.Find("Button_up").gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btns.transform.Find("Button_left").gameObject).onEnter = OnEnterMethod;
        EventTriggerListener_VR.Get(btns.transform.Find("Button_right").gameObject).onEnter = OnEnterMethod;

        InitAllPPTPics(); 
    }

    /// <summary>
    /// Up and down act the same way: below posY_max the panel goes up to it, otherwise it goes down
    /// to posY_min. Only the button for the opposite move stays visible.
    /// </summary>
    public void ButtonMethod(GameObject go)
    {
        if (go.name.Equals("Button_down") || go.name.Equals("Button_up"))
        {
            if (cg_shuoMing.transform.localPosition.y < posY_max)
            {

                iTween.MoveTo(cg_shuoMing, iTween.Hash("y", posY_max, "speed", speedY, "islocal", true));
                btns.transform.Find("Button_down").gameObject.SetActive(true);
                btns.transform.Find("Button_up").gameObject.SetActive(false);
            }
            else
            {
                iTween.MoveTo(cg_shuoMing, iTween.Hash("y", posY_min, "speed", speedY, "islocal", true));
                btns.transform.Find("Button_down").gameObject.SetActive(false);
                btns.transform.Find("Button_up").gameObject.SetActive(true);
            }
        }
        else if (go.name.Equals("Button_left"))
        {
            StartCoroutine(move(-1));
        }
        else if (go.name.Equals("Button_right"))
        {
            StartCoroutine(move(1));
        }
    }

    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    /// <summary>
    /// Moves the panel a tenth of the remaining distance each frame toward whichever of upPos and
    /// downPos it is not exactly at, and snaps to the target once within 0.1.
    /// </summary>
    IEnumerator MoveUpDown()
    {
        Vector3 targetPos;
        if (cg_shuoMing.transform.position == upPos)
        {
            targetPos = downPos;
        }
        else
        {
            targetPos = upPos;
        }
        while (Vector3.Distance(cg_shuoMing.transform.position, targetPos) > 0.1f)
        {
            cg_shuoMing.transform.position = Vector3.Lerp(cg_shuoMing.transform.position, targetPos, 0.1f);
            yield return null;
        }
        cg_shuoMing.transform.position = targetPos;
    }

    /// <summary>
    /// Shifts both images 0.5 units in the direction of sign; move calls this once per frame.
    /// </summary>
    public void MovePPT(int sign)
    {
        RectTransform leftPPT = ppt.transform.GetChild(0).GetComponent<RectTransform>();
        leftPPT.localPosition += new Vector3(sign * 0.5f, 0, 0);
        RectTransform rightPPT = ppt.transform.GetChild(1).GetComponent<RectTransform>();
        rightPPT.localPosition += new Vector3(sign * 0.5f, 0, 0);
    }

    /// <summary>
    /// Builds a centred sprite from each texture and puts the first one on child 0, so the folder
    /// must hold at least one texture.
    /// </summary>
    public void InitAllPPTPics()
    {
        allPPTPics = new List<Sprite>();
        Texture2D[] textures = Resources.LoadAll<Texture2D>("Sprite/outcar");
        for (int i = 0; i < textures.Length; i++)
        {
            Sprite sprite = Sprite.Create(textures[i], new Rect(0, 0, textures[i].width, textures[i].height), new Vector2(0.5f, 0.5f));
            allPPTPics.Add(sprite);
        }

        ppt.transform.GetChild(0).GetComponent<Image>().sprite = allPPTPics[0];
    }

    public void ChangePic(Transform image, int sign)
    {
        // With 5 pictures, -1 steps from 4 to 0 and 1 steps from 0 to 4.
        if (sign == -1)
        {
            currentPictureNum++;
            currentPictureNum = currentPictureNum % allPPTPics.Count;
        }
        else if (sign == 1)
        {
            currentPictureNum--;
            if (currentPictureNum < 0)
                currentPictureNum = allPPTPics.Count - 1;
        }

        image.GetComponent<Image>().sprite = allPPTPics[currentPictureNum];
    }

    IEnumerator move(int sign)
    {
        // A press while a slide runs is ignored.
        if (isSliding) yield break;
        isSliding = true;
        //选择反向的那个ppt
        int otherPPTNum = (currentPPTNum + 1) % 2;
        //反向ppt跳到移动方向的反侧等待
        ppt.transform.GetChild(otherPPTNum).GetComponent<RectTransform>().localPosition = new Vector3(sign * -6, 0, 0);
        //更新该ppt的图片
        ChangePic(ppt.transform.GetChild(otherPPTNum), -1);
        // Because move always passes -1, the picture index moves forward whichever way the slide
        // goes. The incoming image then becomes the current one.
        currentPPTNum = otherPPTNum;
        while (isMove)
        {
            //两张ppt左移/右移
            MovePPT(sign);

            // Stops once child 0's x lands on a multiple of 6. Starting from 0 with sign 1, that
            // takes 12 steps to reach 6 while the other image goes from -6 to 0. Steps of 0.5 add
            // exactly in floating point, so the check is met.
            if (Mathf.Abs(ppt.transform.GetChild(0).GetComponent<RectTransform>().localPosition.x % 6) < 0.1f)
            {
                isMove = false;
            }
            yield return 0;
        }
        // Reset so that the next slide's loop runs.
        isMove = true;
        isSliding = false;
    }
}
