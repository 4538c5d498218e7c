/*
 * Screen-space hot point driven by HotPointInfo. Init wires the click and looks up the point's
 * info by object name on the current car. Appearance points go into a static list and start hidden
 * at 20×20, and others are sized 500×500. Each frame, Update fades and scales the point by its
 * horizontal angle to the camera around the car model, turns it toward the camera and pulses its
 * alpha. A click opens the text canvas and starts view timing. The Click coroutine loads a picture
 * from persistent storage for picture sources.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HotPoint : MonoBehaviour
{
    private HotPimgCanvas HotPointImgCanvas;
    private HotPointInfo table;
    private Image hotPointIcon;
    public Transform followObj;
    float waitTime = 1.5f;
    float pulsePhase = 0.1f;
    public static List<GameObject> pointlist = new List<GameObject>();
    public static bool isHotPointOn = false;
    void Update()
    {
        //提示语言:当点与相机面向太渺小的时候，会背景，弱方向跑反
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x * -1, transform.localEulerAngles.y + 180, transform.localEulerAngles.z);
        Vector3 pointXZ = new Vector3(transform.position.x, followObj.transform.position.y, transform.position.z);
        Vector3 cameraXZ = new Vector3(UnityEngine.Camera.main.transform.position.x, followObj.transform.position.y, UnityEngine.Camera.main.transform.position.z);
        float angle = Vector3.Angle(cameraXZ - followObj.position, pointXZ - followObj.position);
        // Alpha and scale share the same ramp: at 120° both are (135 - 120) / 45 ≈ 0.33, and
        // beyond 135° the point is invisible at scale zero.
        if (angle > 90 && angle < 135)
        {
            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, (135 - angle) / 45);
            transform.localScale = Vector3.one * (135 - angle) / 45;
        }
        else if (angle > 135)
        {
            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
            transform.localScale = Vector3.zero;
        }
        else
        {
            gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            transform.localScale = Vector3.one;
        }
        transform.LookAt(UnityEngine.Camera.main.transform);
        // LookAt aims local +Z at the camera. Negating the pitch and adding 180° to the yaw turns
        // the opposite face toward the camera.
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x * -1, transform.localEulerAngles.y + 180, transform.localEulerAngles.z);
        Animate(1);
    }


    public void Init()
    {
       
        isHotPointOn = false;
        hotPointIcon = GetComponent<Image>();
        RectTransform rect = GetComponent<RectTransform>();

        EventTriggerListener.Get(gameObject).onClick = OnClickMethod;

        if (table == null) {
            // The info is looked up by object name only if none is set yet. A name missing from
            // HotPointDic throws KeyNotFoundException.
            table = MyCarManager_AR.Instance().CurrentCar.HotPointDic[name];
        }
    

        if (table.part=="Appearance")
        {
            // Appearance points are kept in the static pointlist shared by every HotPoint and
            // start inactive.
            pointlist.Add(gameObject);
            gameObject.SetActive(false);
            rect.sizeDelta = new Vector2(20, 20);
        }
        else
        {
            rect.sizeDelta = new Vector2(500,500);
        }
        followObj = MyCarManager_AR.Instance().CurrentCar.CarModel;
    }

    void OnClickMethod(GameObject go)
    {
        OpenHotPoint();
    }
    IEnumerator Click()
    {
        BackToApp.Instance.BackBtnHideShow(false);

        if (table.part != "Appearance")
        {
            GameObject.FindObjectOfType<SwitchSeatsInAndOut>().btn_out.SetActive(false);
        }

        GetHotPointImgCanvas();
        waitTime = 0;
        // Only sources whose type contains "pic" load a texture. waitTime is 0 during the 1.5 s
        // wait and 1.5 afterwards.
        if (table.sourceType.Contains("pic"))
        {
            HotPointImgCanvas.loding.gameObject.SetActive(true);
            StartCoroutine(ReadTexture(table.localPath + "/" + table.name));
            HotPointImgCanvas.btnCloseImage.GetComponent<Image>().enabled = true;

            yield return new WaitForSeconds(1.5f);

            waitTime = 1.5f;
        }
    }
    IEnumerator ReadTexture(string url)
    {
        WWW www = new WWW("file:///" + Application.persistentDataPath + "/" + GlobalControl.AppMode + "/" + url);
        yield return www;
        // On a load error or a missing texture, the "NoNetWork" hint text is shown and the
        // coroutine ends.
        if (www.error != null || www.texture == null)
        {
            HintManager.Instance.Show(new HintMode(GlobalControl.DocumentDic["NoNetWork"].Content, null));
            www.Dispose();
            yield break;
        }
        // If the canvas was destroyed during the load, Unity's null check is true and the texture
        // is dropped.
        if (HotPointImgCanvas == null)
        {
            www.Dispose();
            yield break;
        }
        Texture2D tex = www.texture;
        www.Dispose();
        HotPointImgCanvas.OpenPictureUI(tex, table.carTitle, table.hotPointTitle, table.content);
        HotPointImgCanvas.StartWatchHotPoint(table);
    }

    void OpenHotPoint()
    {
        GetHotPointImgCanvas();
        // OpenHotPoint always uses the text layout, whatever the source type.
        HotPointImgCanvas.OpenTextUI(table.hotPointTitle,table.content);
        HotPointImgCanvas.StartWatchHotPoint(table);
    }

    void GetHotPointImgCanvas()
    {
        HotPointImgCanvas = GameObject.Instantiate(ENV_AR.Instance().carPrefab.GetComponent<AllResources>().imgCanvas).GetComponent<HotPimgCanvas>();
    }

    void Animate(float speed)
    {
        //闪烁速度
        Color c = hotPointIcon.color;
        // Alpha is |sin(phase)| + 0.1, and the phase advances speed radians per second. With speed
        // 1, one pulse takes π ≈ 3.14 s.
        c.a = Mathf.Abs(Mathf.Sin(pulsePhase)) + 0.1f;
        hotPointIcon.color = c;
        pulsePhase = pulsePhase + Time.deltaTime * speed;
    }


}
