/*
 * Handles clicks on car hotspots. An animation hotspot toggles the nearest Animation up its parent
 * chain between its Open and Close clips. A show-hide hotspot toggles the car lights and swaps
 * light textures and emission. isTrigger remembers the open or on state. While a clip plays,
 * NextAniTime blocks further animations and clears the shared canintcar, which SwitchSeatsInAndOut
 * checks before entering the interior; afterwards the matching door's interior button shows only
 * if that door is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class ModelPoint : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Static, so every hotspot shares it and any playing door clip blocks interior entry.
    /// </summary>
    public static bool canintcar = true;//是否可以进入内饰状态

    /// <summary>
    /// 内饰界面的按钮
    /// </summary>
    private GameObject btn_intmain;
    private GameObject btn_intsecond;
    private GameObject btn_intback;
    private GameObject btn_intback1;

    #region 属性
    private bool isTrigger;//动画是否已经播放,
    public bool IsTrigger
    {
        set { isTrigger = value; }
        get { return isTrigger; }
    }

    private bool canPlayAnimation = true;//是否可以播放动画.
    public bool CanPlayAnimation
    {
        set { canPlayAnimation = value; }
        get { return canPlayAnimation; }
    }

    // 尾灯
    private GameObject Car_lights05;

    /// <summary>
    /// 热点类型，隐藏、动画两种
    /// </summary>
    public enum ModelType
    {
        ShowHide,
        animation
    }
    public ModelType modelType;
    #endregion

    private void Start()
    {
        btn_intmain = GameObject.Find("CarCanvas").transform.Find("btn_intmain").gameObject;
        btn_intsecond = GameObject.Find("CarCanvas").transform.Find("btn_intsecond").gameObject;
        btn_intback = GameObject.Find("CarCanvas").transform.Find("btn_intback").gameObject;
        btn_intback1 = GameObject.Find("CarCanvas").transform.Find("btn_intback1").gameObject;
        // Clicks on 3D colliders need a PhysicsRaycaster on the camera and an EventSystem in the
        // scene, so both are added when missing.
        if (Camera.main.GetComponent<PhysicsRaycaster>() == null)                              //凡关联了热点的相机，一定要关联
        {
            Camera.main.gameObject.AddComponent<PhysicsRaycaster>();
        }
        if (FindObjectOfType(typeof(EventSystem)) == null)                                     //如果场景中没有EventSystem存在，就新建一个
        {
            GameObject obj = new GameObject("EventSystem");
            obj.AddComponent<EventSystem>();
            obj.AddComponent<StandaloneInputModule>();
        }
        // The as cast gives null if the current loader is not LoadSource_AR; ShowHideMethod reads
        // its DicTexture.
        loadSource = (LoadSourceManager.Instance().CurrentLoadSource) as LoadSource_AR;

        // Starts with frontMat emission black, matching the lights-off branch of ShowHideMethod.
        AllResources.Instance.frontMat.SetColor("_EmissionColor", Color.black);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while the current car disallows click animations.
        if (!MyCarManager_AR.Instance().CurrentCar.canCarClickAni)
        {
            return;
        }

        if (modelType == ModelType.animation)
        {
            AniMethod();
        }
        else if (modelType == ModelType.ShowHide)
        {
            ShowHideMethod();
        }
        
    }

    public void AniMethod()
    {
        Debug.Log("canPlayAnimation     " + canPlayAnimation);
        if (canPlayAnimation)
        {
            // Searches from this hotspot upward, so the hotspot can be a child of a door whose
            // Animation sits on the door itself.
            GameObject clickObject = FindAni(transform);
            if (clickObject == null)
            {
                Debug.LogError("没有动画物体");
                return;
            }
            AnimationClip currentAni = clickObject.GetComponent<Animation>().clip;
            if (!isTrigger)//按下按键->播放开门->关闭按钮->开启
            {
                // The door sound plays for every part except the object named Skylight.
                if(clickObject.name!= "Skylight")
                {
                    SoundManager.instance.PlayOpenDoor();
                }

                clickObject.GetComponent<Animation>().Play("Open", PlayMode.StopAll);
                isTrigger = !isTrigger;
            }
            else//再次按下按键->播放关闭动画->关闭关门、关闭开门按钮->开启开门
            {
                // Closing hides this door's interior button at once; the door is identified by its
                // parent's name containing Door_FrontLeft and so on.
                if (clickObject.name != "Skylight")
                {                   

                    SoundManager.instance.invokeTime();
                }
                clickObject.GetComponent<Animation>().Play("Close", PlayMode.StopAll);
                isTrigger = !isTrigger;
                if (transform.parent.name.Contains("Door_FrontLeft"))
                {
                    btn_intmain.SetActive(false);
                }
                if (transform.parent.name.Contains("Door_FrontRight"))
                {
                    btn_intsecond.SetActive(false);
                }
                if (transform.parent.name.Contains("Door_BackLeft"))
                {
                    btn_intback1.SetActive(false);
                }
                if (transform.parent.name.Contains("Door_BackRight"))
                {
                    btn_intback.SetActive(false);
                }
            }
            // The lockout time is the length of the Animation's default clip, not that of the Open
            // or Close clip just played.
            StartCoroutine(NextAniTime(currentAni.length));
        }

    }
    /// <summary>
    /// 動畫之間有延時，以免動畫沒有結束影響下個動畫播放
    /// </summary>
    /// <returns></returns>
    IEnumerator NextAniTime(float time)
    {
        canintcar = false;
        canPlayAnimation = false;

        yield return new WaitForSeconds(time);
        canPlayAnimation = true;

        canintcar = true;
        // After the lockout, the matching interior button is shown when isTrigger is true (door
        // open) and hidden otherwise. Door_BackLeft maps to btn_intback1 and Door_BackRight to
        // btn_intback.
        if (transform.parent.name.Contains("Door_FrontLeft"))
        {
            btn_intmain.SetActive(isTrigger);
        }
        if (transform.parent.name.Contains("Door_FrontRight"))
        {
            btn_intsecond.SetActive(isTrigger);
        }
        if (transform.parent.name.Contains("Door_BackLeft"))
        {
            btn_intback1.SetActive(isTrigger);
        }
        if (transform.parent.name.Contains("Door_BackRight"))
        {
            btn_intback.SetActive(isTrigger);
        }
    }

    /// <summary>
    /// Walks up the parents recursively and returns null when no transform, from the start up to
    /// the root, has an Animation.
    /// </summary>
    GameObject FindAni(Transform item)
    {
        if (item == null)
        {
            return null;
        }
        if (item.GetComponent<Animation>() != null)
        {
            return item.gameObject;
        }
        else
        {
            return FindAni(item.parent);
        }
    }

    private LoadSource_AR loadSource;

    public void ShowHideMethod()
    {

        // Does nothing if Body has no CarLights child.
        Transform lights = GameObject.Find("CarModels/Body").transform.Find("CarLights");
        if (lights == null)
            return;
        GameObject obj = lights.gameObject;
        // When on, hides the lights with the Light_1 texture and black emission; when off, shows
        // them with Light_2 and white emission.
        if (isTrigger)
        {
            obj.SetActive(false);
            AllResources.Instance.backMat.SetTexture("_MainTex", loadSource.DicTexture["Light_1"]);
            AllResources.Instance.frontMat.SetColor("_EmissionColor", Color.black);
            isTrigger = !isTrigger;
        }
        else
        {
            obj.SetActive(true);
           
            AllResources.Instance.frontMat.SetColor("_EmissionColor", Color.white);
            AllResources.Instance.backMat.SetTexture("_MainTex", loadSource.DicTexture["Light_2"]);
            isTrigger = !isTrigger;
        }
    }
}
