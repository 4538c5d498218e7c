/*
 * Shows one clickable hot point on the AR car and times how long its content stays open. Init
 * names the object after its context, caches the icon and takes the car prefab as the pivot for
 * the visibility test. SetActive(true) starts the repeating alpha pulse and re-aligns scale and
 * facing. ShowCG opens a text canvas, plays an optional clip and shows an optional texture, then
 * starts the timer. OffCG stops the timer and logs the elapsed time. ShowCG must run before OffCG,
 * because StartKeepTime is what resets the timer to zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ARHotPoint : HotPointAbs
{
    private HotPimgCanvas HotPointImgCanvas;
    private Image hotPointIcon;
    private Transform followObj;
    private float angle;
    private float time;

    public override void Init()
    {
        name = context.name;
        hotPointIcon = GetComponent<Image>();
        // CarRotateEvent reads followObj, so Init must run before Refresh or SetActive(true).
        followObj = MyCarManager_AR.Instance().CurrentCar.GetComponent<ModelComponent>().CarPrefab;

        CarRotateEvent();
    }

    public override void Refresh()
    {
        CarRotateEvent();
    }

    public override void ShowCG()
    {
        HotPointImgCanvas = GameObject.Instantiate(ENV_AR.Instance().carPrefab.GetComponent<AllResources>().imgCanvas).GetComponent<HotPimgCanvas>();

        HotPointImgCanvas.OpenTextUI(context.title, context.content);

        if (context.clip)
        {
            SoundManager.instance.Play(context.clip, true);
        }
        if (context.texture)
        {
            HotPointImgCanvas.imgWindow.sprite = Sprite.Create(context.texture as Texture2D, new Rect(0, 0, context.texture.width, context.texture.height), Vector2.one * 0.5f);
        }
        // KeepTime adds Time.deltaTime on each invocation, repeating every 0.02 s until OffCG
        // cancels it.
        StartKeepTime(0.02f);
    }
    public override void OffCG()
    {
        StopKeepTime();
        // The time is rounded to two decimals before logging, so 3.14159 s is sent as 3.14.
        NetInteractionManager.Instance().GetComponent<BackstageBehaviorLog_AR>().HotPoint(name, Math.Round(time, 2));
    }

    public override void SetActive(bool active)
    {
        gameObject.SetActive(active);
        if (active)
        {
            // The pulse repeats every 0.02 s until SetActive(false) cancels it. Refresh sets scale
            // and facing for the current camera as soon as the point reappears.
            InvokeRepeating("Animate", 0, 0.02f);
            Refresh();
        }
        else
        {
            CancelInvoke("Animate");
        }
    }

    #region logic method
    /// <summary>
    /// 小圆点围绕车身旋转的显示，和逻辑
    /// </summary>
    void CarRotateEvent()
    {
        Vector3 pointXZ = new Vector3(transform.position.x, followObj.transform.position.y, transform.position.z);
        Vector3 cameraXZ = new Vector3(ENV_AR.Instance().ARMainCamera.transform.position.x,
                                       followObj.transform.position.y, ENV_AR.Instance().ARMainCamera.transform.position.z);

        // Both vectors are flattened to the pivot's height, so this is the horizontal angle at the
        // car between the camera side and the point: 0° means the point faces the camera.
        float angle = Vector3.Angle(cameraXZ - followObj.position, pointXZ - followObj.position);

        // At 90° or less the point is full size. Between 90° and 135° it shrinks linearly, so
        // 112.5° gives (135 - 112.5) / 45 = 0.5. Beyond 135° it is hidden at scale zero.
        if (angle > 90 && angle < 135)
        {
            transform.localScale = Vector3.one * (135 - angle) / 45;
        }
        else if (angle > 135)
        {
            transform.localScale = Vector3.zero;
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        // Copying the camera's forward vector keeps the icon parallel to the view, like a
        // billboard.
        transform.forward = ENV_AR.Instance().ARMainCamera.transform.forward;
    }
    private void Animate()
    {
        // The phase advances 40° per second, in radians. Alpha is |cos| + 0.1, so it never falls
        // below 0.1, and one pulse (180°) takes 4.5 s.
        angle += (Mathf.Deg2Rad * Time.deltaTime * 40);
        Color c = hotPointIcon.color;
        c.a = Mathf.Abs(Mathf.Cos(angle)) + 0.1f;
        hotPointIcon.color = c;
    }
    private void KeepTime()
    {
        time += Time.deltaTime;
    }
    private void StartKeepTime(float rate)
    {
        time = 0;
        InvokeRepeating("KeepTime", 0, rate);
    }
    private void StopKeepTime()
    {
        CancelInvoke("KeepTime");
    }
    #endregion
}
