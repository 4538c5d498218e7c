/*
 * Model-layer registry of hot points. Contexts are looked up by id or by name, each context's ID
 * maps to a HotPointAbs model, and the show/hide, init and refresh calls fan out to those models.
 * ShowCG records the shown context as current so that the parameterless OffCG can close it.
 * Per-part lists are built on first request and cached in idToPart. Nothing here fills the
 * dictionaries, so that happens through the exposed properties or in subclasses.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 热点管理器Model层
/// </summary>
public class HotPointManager
{

    //当前
    protected HotPointContext current;
    //存储HotPointDetail
    protected Dictionary<int, HotPointAbs> idToModel = new Dictionary<int, HotPointAbs>();
    //存储全部热点上下文环境
    protected Dictionary<int, HotPointContext> idToContexts = new Dictionary<int, HotPointContext>();
    //存储全部热点上下文环境
    protected Dictionary<string, HotPointContext> nameToContext = new Dictionary<string, HotPointContext>();
    //分区后列表
    protected Dictionary<int, List<HotPointAbs>> idToPart = new Dictionary<int, List<HotPointAbs>>();

    //属性
    public Dictionary<int, HotPointContext> IdToContexts
    {
        get { return idToContexts; }
    }
    public Dictionary<string, HotPointContext> NameToContext
    {
        get { return nameToContext; }
    }
    public Dictionary<int, HotPointAbs> IdToModel
    {
        get { return idToModel; }
    }
    public HotPointContext Current
    {
        get { return current; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {

    }

    /// <summary>
    /// 刷新
    /// </summary>
    public virtual void Update()
    {

    }

    /// <summary>
    /// 显示大图
    /// </summary>
    /// <param name="hotName"></param>
    public void ShowCG(string hotName)
    {
        // An unknown name throws KeyNotFoundException from the dictionary indexer, and the
        // context's ID must also exist in IdToModel.
        HotPointContext context = NameToContext[hotName];
        IdToModel[context.ID].ShowCG();
        current = context;
    }

    /// <summary>
    /// 关闭大图
    /// </summary>
    /// <param name="hotName"></param>
    public void OffCG(string hotName)
    {
        HotPointContext context = NameToContext[hotName];
        IdToModel[context.ID].OffCG();
    }

    /// <summary>
    /// 关闭当前大图
    /// </summary>
    public void OffCG()
    {
        // Needs a prior ShowCG to set current. current is not cleared on closing, so a repeated
        // call closes the same model again.
        IdToModel[current.ID].OffCG();
    }

    /// <summary>
    /// 获取目标部分的热点列表
    /// </summary>
    /// <param name="part"></param>
    public List<HotPointAbs> GetHotPointList(int part)
    {
        // On a cache hit the stored list is returned, so contexts or models added after the first
        // call for this part are not included.
        if (idToPart.ContainsKey(part))
        {
            return idToPart[part];
        }
        else
        {
            List<HotPointAbs> ls = new List<HotPointAbs>();
            foreach (KeyValuePair<int, HotPointContext> item in IdToContexts)
            {
                if (item.Value.part == part)
                {
                    // Example: contexts 1 and 4 with part 2 give GetHotPointList(2) a list of
                    // models 1 and 4. A context whose ID has no model throws here.
                    ls.Add(idToModel[item.Value.ID]);
                }
            }
            idToPart[part] = ls;
            return ls;
        }
    }

    /// <summary>
    /// 获取所有的热点显示
    /// </summary>
    /// <returns></returns>
    public List<HotPointAbs> GetHotPointList()
    {
        // Builds a new list from the models on each call; unlike the per-part overload, nothing is
        // cached.
        return idToModel.Values.ToList();
    }

    /// <summary>
    /// 设置目标部分热点显隐
    /// </summary>
    /// <param name="part"></param>
    public void SetHotPointActive(int part, bool active)
    {
        HotPointAbs[] hotPointList = GetHotPointList(part).ToArray();
        for (int i = 0; i < hotPointList.Length; i++)
        {
            hotPointList[i].SetActive(active);
        }
    }

    /// <summary>
    /// 设置所有热点显隐
    /// </summary>
    public void SetHotPointActive(bool active)
    {
        HotPointAbs[] hotPointList = GetHotPointList().ToArray();
        for (int i = 0; i < hotPointList.Length; i++)
        {
            hotPointList[i].SetActive(active);
        }
    }

    /// <summary>
    /// 初始化所有HotPoint
    /// </summary>
    public void InitHotPoint()
    {
        HotPointAbs[] hotPointList = GetHotPointList().ToArray();
        for (int i = 0; i < hotPointList.Length; i++)
        {
            hotPointList[i].Init();

        }
    }

    /// <summary>
    /// 刷新详情
    /// </summary>
    public void RefreshHotPoint()
    {
        HotPointAbs[] hotPointList = GetHotPointList().ToArray();
        for (int i = 0; i < hotPointList.Length; i++)
        {
            hotPointList[i].Refresh();
        }
    }
}
