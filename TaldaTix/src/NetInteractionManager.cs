/*
 * Owns one BackstageInteractionBase per InteractionType in a lazily created dictionary. Scenes
 * call an Init* method on entry to register their set of components; BackstageBaseOperation is
 * always added through InitBackstage. Update ticks every component, GetComponent finds the first
 * entry of the requested type, and ClearComponent calls Over on each and empties the dictionary.
 * Update, GetComponent and ClearComponent require the dictionary, so an Init* call must come
 * first.
 */
using System.Collections.Generic;

/// <summary>
/// 交互管理类
/// </summary>
public class NetInteractionManager
{
    private static NetInteractionManager instance = null;

    private Dictionary<InteractionType, BackstageInteractionBase> interactionDic;

    private NetInteractionManager() { }

    /// <summary>
    /// 获取指定组件
    /// </summary>
    public Dictionary<InteractionType, BackstageInteractionBase> InteractionDic 
    {
        get { return interactionDic; }
    }

    /// <summary>
    /// 获取单例
    /// </summary>
    /// <returns></returns>
    public static NetInteractionManager Instance()
    {
        if (instance == null)
        {
            instance = new NetInteractionManager();
        }
        return instance;
    }

    /// <summary>
    /// 初始化后台交互组件
    /// </summary>
    public void InitBackstage()
    {
        // The dictionary is created once and reused across scenes.
        if (interactionDic == null)
        {
            interactionDic = new Dictionary<InteractionType, BackstageInteractionBase>();
        }
        this.AddComponent<BackstageBaseOperation>();
    }

    /// <summary>
    /// 初始化后台交互组件
    /// </summary>
    public void InitMain()
    {
        InitBackstage();
        this.AddComponent<BackstageBillForm>();
    }

    /// <summary>
    /// 初始化后台交互组件
    /// </summary>
    public void InitAR()
    {
        InitBackstage();
        this.AddComponent<BackstageBillForm>(); 
        this.AddComponent<BackstageBehaviorLog_AR>();
    }

    /// <summary>
    /// 初始化后台交互组件
    /// </summary>
    public void InitVR()
    {
        InitBackstage();
        this.AddComponent<BackstageBehaviorLog_VR>();
        this.AddComponent<BackstageAgency_VR>();
    }

    /// <summary>
    /// 初始化后台交互组件
    /// </summary>
    public void InitMovie()
    {
        InitBackstage();
    }

    /// <summary>
    /// 方法的统一调用
    /// </summary>
    public void Update()
    {
        // Throws if no Init* method has run yet, because interactionDic is still null.
        foreach (var item in interactionDic)
        {
            item.Value.Update();
        }
    }

    /// <summary>
    /// 获取指定组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetComponent<T>() where T : BackstageInteractionBase
    {
        // Matches by runtime type, so a subclass instance also satisfies T. It returns null when
        // nothing matches, for example after ClearComponent.
        foreach (var item in interactionDic)
        {
            if (item.Value is T)
            {
                return item.Value as T;
            }
        }
        return default(T);
    }

    /// <summary>
    /// 添加组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T AddComponent<T>() where T : BackstageInteractionBase, new()
    {
        // If the Type is already registered, the dictionary keeps the existing entry. The new
        // instance is still initialised and returned.
        T component = new T();
        if (!interactionDic.ContainsKey(component.Type))
        {
            interactionDic[component.Type] = component;
        }
        component.Init(this);
        return component;
    }

    /// <summary>
    /// 移除组件
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool RemoveComponent(InteractionType type)
    {
        if (!interactionDic.ContainsKey(type))
        {
            return false;
        }

        // Over is called before removal so the component can shut down.
        interactionDic[type].Over();
        interactionDic.Remove(type);
        return true;
    }

    /// <summary>
    /// 清空组件
    /// </summary>
    public void ClearComponent()
    {
        foreach (var item in interactionDic)
        {
            item.Value.Over();
        }
        // Empties the dictionary but keeps the object, so the next Init* call reuses it.
        interactionDic.Clear();
    }
}
