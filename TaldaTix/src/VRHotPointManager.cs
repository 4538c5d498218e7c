using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one VRHotPoint per hotspot parsed from the VR load source.
/// </summary>
public class VRHotPointManager : HotPointManager
{
    public override void Init()
    {
        LoadSource_VR loadSource = LoadSourceManager.Instance().CurrentLoadSource as LoadSource_VR;
        idToContexts = XmlToObj.XmlToHotPointContextArray(loadSource.HotPointStr, loadSource);
        InitAllHotPoint();
    }

    /// <summary>
    /// Part 0 is outside the car, 1 to 3 the main, second and back seats; each parent needs a
    /// child named "&lt;ID&gt;_point".
    /// </summary>
    void InitAllHotPoint()
    {
        ENV_VR env = ENV_VR.Instance();
        Transform[] parents = { env.OutHotPointCanvas, env.MainHotPointCanvas, env.SecondHotPointCanvas, env.BackHotPointCanvas };
        foreach (KeyValuePair<int, HotPointContext> item in IdToContexts)
        {
            GameObject pointGo = parents[item.Value.part].Find(item.Value.ID + "_point").gameObject;
            VRHotPoint hotPointModel = pointGo.AddComponent<VRHotPoint>();
            hotPointModel.context = item.Value;
            hotPointModel.number = item.Value.ID;
            hotPointModel.Init();
            IdToModel[item.Value.ID] = hotPointModel;
            NameToContext[item.Value.name] = item.Value;
            EventTriggerListener_VR.Get(pointGo).onEnter = OnEnterMethod;
        }
    }

    void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = OnHotPointClick;
        EventTriggerListener_VR.Get(go).onClick = OnHotPointClick;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    void OnHotPointClick(GameObject go)
    {
        // VRHotPoint.Init renames the object to context.name.
        ShowCG(go.name);
    }
}
