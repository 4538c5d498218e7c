using System;
using UnityEngine;

/// <summary>
/// A VR hotspot: ShowCG opens the info panel of its side (CGtexture_outcar outside, CGtexture_incar
/// inside) at the point, OffCG closes it and logs how long it stayed open.
/// </summary>
public class VRHotPoint : HotPointAbs
{
    private IncarCGtexture panel;
    private float showTime;

    public override void Init()
    {
        name = context.name;
        panel = (context.part == 0 ? ENV_VR.Instance().OutCGPanel : ENV_VR.Instance().InCGPanel).GetComponent<IncarCGtexture>();
    }

    public override void Refresh()
    {
    }

    public override void ShowCG()
    {
        panel.ShowCGtextureInfo(context.name, transform, context.title, context.content);
        showTime = Time.time;
    }

    /// <summary>
    /// Undoes ShowCGtextureInfo: the panel shrinks away, the dark box goes and the side's buttons
    /// come back. Seconds are logged rounded to two decimals.
    /// </summary>
    public override void OffCG()
    {
        Tool.Instance().ChangeHotSpotScale(panel.transform.Find("Image_CG"), 0f, null);
        ENV_VR.Instance().AnBoxActive(false);
        if (context.part == 0)
        {
            ENV_VR.Instance().ActiveOutCarBtn(true);
        }
        else
        {
            ENV_VR.Instance().ActiveInCarBtn(true);
        }
        NetInteractionManager.Instance().GetComponent<BackstageBehaviorLog_VR>().HotPoint(name, Math.Round(Time.time - showTime, 2));
    }

    public override void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }
}
