/*
 * Colour picker for the car paint. Init takes the shared body material and an optional top
 * material from the prefab's AllResources, applies the first swatch, wires every swatch under
 * windowColor to ClickMethod and subscribes ChangeTopColor to "ColorEvent" when top variants
 * exist. A click highlights the swatch and picks the body and top materials whose names equal the
 * swatch name. It raises ColorEvent so the top material is updated, copies the body properties
 * into the shared material, shows the swatch label and logs the choice. OnDestroy re-applies the
 * first swatch and unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LogOfButton : MonoBehaviour {
    /// <summary>
    /// 一点换一色 ---> 需要添加颜色
    /// </summary>

    //车色数组;
    public RectTransform[] colorTfs;
    public Color[] colors;

    //变色预制件
    public GameObject carpaint;
    //汽车的材质
    Material my_ShareMaterial;
    //目标材质
    Material targetmat;
    //车上盖材质
    Material my_topMaterial;
    //顶盖材质
    Material cartop;
    //记录当前点击对象
    Transform currentSelect;
	public virtual void Init()
    {
        // Colours are applied by copying properties into this shared material, so every renderer
        // using it changes at once.
        my_ShareMaterial = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().carBody;
        if (ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartop != null)
        {
            my_topMaterial = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartop;
        }

        //初始状态为当前车辆对应车色的名称为true其余状态为false
        ChangeColor_Car1();

        Transform colorParent = ENV_AR.Instance().windowColor.transform.GetChild(0).GetChild(0).GetChild(0);
        foreach (Transform item in colorParent)
        {
            EventTriggerListenerForClick.Get(item.gameObject).onClick = ClickMethod;
        }
        // The first swatch is the default selection, so ShowDefaultItemName has a label to animate
        // before any click.
        currentSelect = colorParent.GetChild(0);

        //会顶的初始材质的改变
        if (ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops.Length > 0)
        {
            EventManager.Instance().RemoveListener<ColorEvent>("ColorEvent", ChangeTopColor);
            EventManager.Instance().AddListener<ColorEvent>("ColorEvent", ChangeTopColor);
        }
    }

    public void ClickMethod(GameObject go)
    {
        SoundManager.instance.PlayChangeColor();
        // StopCoroutine with a string only stops coroutines started with the same string. The
        // label animation is therefore started by name, so a new click can restart it for the new
        // swatch.
        StopCoroutine("ModifyNameActiveForSecond");
        currentSelect = go.transform;
        StartCoroutine("ModifyNameActiveForSecond");

        Transform colorParent = transform.GetChild(0).GetChild(0).GetChild(0);
        for (int i = 0; i < colorParent.childCount; i++)
        {
            // Every swatch's Select marker is cleared first, so only the clicked one stays
            // highlighted.
            colorParent.GetChild(i).Find("Select").gameObject.SetActive(false);
        }
        go.transform.Find("Select").gameObject.SetActive(true);

        //获取目标车身颜色
        for (int i = 0; i < ENV_AR.Instance().carPrefab.GetComponent<AllResources>().material.Length; i++)
        {
            //切换材质球,并修改材质属性
            if (go.name == ENV_AR.Instance().carPrefab.GetComponent<AllResources>().material[i].name)
            {
                // The last material whose name matches wins. If none matches, targetmat keeps its
                // previous value.
                targetmat = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().material[i];
            }

        }
        if (ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops.Length > 0)
        {
            for (int i = 0; i < ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops.Length; i++)
            {
                if (go.name == ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops[i].name)
                {
                    cartop = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops[i];
                }
            }

            // The event fires only when top variants exist. ChangeTopColor then copies cartop into
            // the top material.
            EventManager.Instance().TriggerListener<ColorEvent>("ColorEvent", new ColorEvent(go.name));
        }
        //材质球给汽车
        StartCoroutine(ChangeColor_Car());
        (ENV_AR.Instance().BtnsDic[ButtonName.BtnColor] as BtnModifyBase).IsCovered(go.transform.GetSiblingIndex());
        // The chosen swatch name is logged after the colour has been scheduled.
        NetInteractionManager.Instance().GetComponent<BackstageBehaviorLog_AR>().ModifyColor(go.name);
    }

    /// <summary>
    /// 控制车色按钮名字出现消失
    /// </summary>
    public IEnumerator ModifyNameActiveForSecond()
    {
        // The label starts at y = -10 and waits until MainMenu.canClick. It rises 5 per frame, and
        // after 11 frames reaches 45, where it is snapped to 41. It holds there for 3 s, then
        // falls 5 per frame for 11 frames to -14, is snapped to -10 and is hidden.
        float height = -10;
        float delta = 5;
        currentSelect.Find("Select/Info").gameObject.SetActive(true);
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        while (!MainMenu.canClick)
        {
            yield return 0;
        }
        while (height < 41)
        {
            currentSelect.Find("Select/Info").localPosition += new Vector3(0, delta, 0);
            height += delta;
            yield return 0;
        }
        height = 41;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        yield return new WaitForSeconds(3);
        // If the selected swatch was destroyed during the 3 s hold, the animation stops there.
        if (currentSelect == null)
        {
            yield break;
        }
        while (height > -10)
        {
            currentSelect.Find("Select/Info").localPosition -= new Vector3(0, delta, 0);
            height -= delta;
            yield return 0;
        }
        height = -10;
        currentSelect.Find("Select/Info").localPosition = new Vector3(currentSelect.Find("Select/Info").localPosition.x, height, currentSelect.Find("Select/Info").localPosition.z);
        currentSelect.Find("Select/Info").gameObject.SetActive(false);
    }

    public void ShowDefaultItemName()
    {
        StopCoroutine("ModifyNameActiveForSecond");
        StartCoroutine("ModifyNameActiveForSecond");
    }

    /// <summary>
    /// 改变颜色材质
    /// </summary>
    IEnumerator ChangeColor_Car()
    {
        // A zero-second wait still yields, so the material copy happens on a later frame than the
        // click.
        yield return new WaitForSeconds(0);
        StopCoroutine("ChangeColor_Car");
        SetMaterialProperty();

    }

    void ChangeColor_Car1()
    {
        Transform colorParent = transform.GetChild(0).GetChild(0).GetChild(0);
        for (int i = 0; i < ENV_AR.Instance().carPrefab.GetComponent<AllResources>().material.Length; i++)
        {
            //切换材质球,并修改材质属性
            if (colorParent.GetChild(0).name == ENV_AR.Instance().carPrefab.GetComponent<AllResources>().material[i].name)
            {
                targetmat = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().material[i];
            }
        }

        if (ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops.Length > 0)
        {
            // The event name is taken from the first swatch under windowColor, while the materials
            // are matched against the first swatch under this object.
            string colorName = ENV_AR.Instance().windowColor.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).name;
            for (int i = 0; i < ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops.Length; i++)
            {
                //手动管理车内材质球
                if (colorParent.GetChild(0).name == ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops[i].name)
                {
                    cartop = ENV_AR.Instance().carPrefab.GetComponent<AllResources>().cartops[i];
                }
            }
            EventManager.Instance().TriggerListener<ColorEvent>("ColorEvent", new ColorEvent(colorName));
        }
        SetMaterialProperty();
    }

    void SetMaterialProperty()
    {
        // CopyPropertiesFromMaterial overwrites the shared material's properties with those of
        // targetmat.
        my_ShareMaterial.CopyPropertiesFromMaterial(targetmat);
    }
    /// <summary>
    /// 车内、车顶材质改变
    /// </summary>
    public void ChangeTopColor(EventBase e)
    {
        string colorName = (e as ColorEvent).ColorName;
        my_topMaterial.CopyPropertiesFromMaterial(cartop);
    }

    public void ResetColor()
    {
        my_topMaterial = null;
    }

    void OnDestroy()
    {
        // While the prefab still exists, the first swatch is re-applied, so the shared material
        // does not keep the last picked colour.
        if (ENV_AR.Instance().carPrefab != null)
        {
            ChangeColor_Car1();
        }
        EventManager.Instance().RemoveListener<ColorEvent>("ColorEvent", ChangeTopColor);
    }
}
