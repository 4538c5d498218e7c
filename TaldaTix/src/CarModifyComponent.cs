using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Paint, hub and window of the VR car. Each option's turntable pictures come from
/// LoadSource_VR.CarColorTex, grouped by option name ("x_red_01" is frame 01 of "red").
/// </summary>
public class CarModifyComponent : BaseComponent
{
    private LoadSource_VR loadSource;
    private CarTexture colorTex;
    private CarTexture hubTex;
    private CarTexture windowTex;

    public CarModifyComponent()
    {
        componentType = COMPONENT_TYPE.CarModifyComponent;
    }

    public override void InitComponent()
    {
        base.InitComponent();
        loadSource = LoadSourceManager.Instance().CurrentLoadSource as LoadSource_VR;
        colorTex = ENV_VR.Instance().CarTexColor.GetComponent<CarTexture>();
        hubTex = ENV_VR.Instance().CarTexModify.Find("Hub").GetComponent<CarTexture>();
        windowTex = ENV_VR.Instance().CarTexModify.Find("Window").GetComponent<CarTexture>();
    }

    /// <summary>
    /// The colour name is the swatch's name and must be a group in CarColorTex.
    /// </summary>
    public void ChangeColor(string colorName)
    {
        colorTex.carTexs = GetTextures(colorName);
        colorTex.RotateChangeTexture();
        owner.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().ModifyColor(colorName);
    }

    /// <summary>
    /// index is the option's place in its group; the pictures are found by name. An option with no
    /// pictures (the standard hub) hides the hub layer.
    /// </summary>
    public void ModifyHub(string hubName, int index)
    {
        ShowModify(hubTex, hubName);
        owner.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().ModifyHub(hubName);
    }

    public void ModifyWindow(string windowName, int index)
    {
        ShowModify(windowTex, windowName);
        owner.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().ModifyWindow(windowName);
    }

    private void ShowModify(CarTexture tex, string optionName)
    {
        tex.carTexs = loadSource.CarColorTex.ContainsKey(optionName) ? GetTextures(optionName) : new Texture[0];
        tex.ActiveImg(tex.carTexs.Length > 0);
    }

    /// <summary>
    /// Frames are ordered by texture name, so "x_red_01" comes before "x_red_02".
    /// </summary>
    private Texture[] GetTextures(string groupName)
    {
        List<Texture2D> list = new List<Texture2D>(loadSource.CarColorTex[groupName].Values);
        list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        return list.ToArray();
    }
}
