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
        idToContexes = XmlToObj.XmlToHotPointContexArray(loadSource.HotPointStr, loadSource);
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
        foreach (KeyValuePair<int, HotPointContex> item in IdToContexes)
        {
            GameObject pointGo = parents[item.Value.part].Find(item.Value.ID + "_point").gameObject;
            VRHotPoint hotPointModel = pointGo.AddComponent<VRHotPoint>();
            hotPointModel.contex = item.Value;
            hotPointModel.number = item.Value.ID;
            hotPointModel.Init();
            IdToModel[item.Value.ID] = hotPointModel;
            NameToContex[item.Value.name] = item.Value;
            EventTriggerListener_VR.Get(pointGo).onEnter = OnEnterMethod;
        }
    }

    void OnEnterMethod(GameObject go)
    {
        Circle.instantite.temp = go;
        Circle.instantite.callBack = OnHotPointClick;
        EventTriggerListener_VR.Get(go).onClick = OnHotPointClick;
        EventTriggerListener_VR.Get(go).onExit = Circle.instantite.OnExitMethod;
    }

    void OnHotPointClick(GameObject go)
    {
        // VRHotPoint.Init renames the object to contex.name.
        ShowCG(go.name);
    }
}
