/*
 * Builds the AR hot points from XML. The hot point string of the current load source is parsed
 * into an id-to-context map. For each context, a child named after its ID is found under one of
 * four car part roots and given an ARHotPoint. Each point is registered by ID and by name, and its
 * click is wired to ShowCG. Update does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
public class ARHotPointManager : HotPointManager
{
    public override void Init()
    {
        // Contexts are parsed first because InitAllHotPoint walks IdToContexts.
        InitHotPointContexts();
        InitAllHotPoint();
    }
    public override void Update()
    {

    }

    void InitAllHotPoint()
    {
        
        Transform parent=null;
        GameObject pointGo;
        foreach (KeyValuePair<int, HotPointContext> item in IdToContexts)
        {
            // Part 0 to 3 select the Appearance, Main, Second and BackRow roots in that order.
            if (item.Value.part == 0)
            {
                parent = ENV_AR.Instance().Appearance.transform;
            }
            else if (item.Value.part == 1)
            {
                parent = ENV_AR.Instance().Main.transform;
            }
            else if (item.Value.part == 2)
            {
                parent = ENV_AR.Instance().Second.transform;
            }
            else if (item.Value.part == 3)
            {
                parent = ENV_AR.Instance().BackRow.transform;
            }
            // For ID 12 this looks up "12_point". Transform.Find without a slash searches only the
            // direct children of the part root.
            pointGo = parent.Find(item.Value.ID + "_point").gameObject;
            ARHotPoint hotPointModel = pointGo.AddComponent<ARHotPoint>();
            hotPointModel.context = item.Value;
            hotPointModel.number = item.Value.ID;
            hotPointModel.Init();
            // The indexers overwrite any entry with the same ID or name instead of throwing.
            IdToModel[item.Value.ID] = hotPointModel;
            NameToContext[item.Value.name] = item.Value;
            EventTriggerListener.Get(pointGo).onClick = OnHotPointClick;
        }
    }
    void InitHotPointContexts()
    {
        LoadSource_AR loadSource= LoadSourceManager.Instance().CurrentLoadSource as LoadSource_AR;
        string hotpointstr = loadSource.HotPointStr;
        idToContexts = XmlToObj.XmlToHotPointContextArray(hotpointstr, loadSource);
    }
    void OnHotPointClick(GameObject go)
    {
        // ARHotPoint.Init renames the object to context.name, so ShowCG receives the context name.
        ShowCG(go.name);
    }

}
