/*
 * Defines an abstract car that holds its ids, model transform and a set of BaseComponent parts
 * keyed by COMPONENT_TYPE. Subclasses build and destroy the model. The owner must call Update each
 * frame, and it forwards the call to every stored part. Parts are created through AddComponent,
 * which sets their Owner and initialises them; they are found by type or removed by key.
 */
using UnityEngine;
using System.Collections.Generic;
public abstract class CarBase
{
    protected string carId; //车ID
    protected string seriesId;//车系ID
    protected string carKind;//车种类
    protected Transform carModel;//模型
    protected Dictionary<COMPONENT_TYPE, BaseComponent> componentDictionary;//装着所有的部件
    public NetInteractionManager netInteractionManager;

    public CarBase(string id, string series, string name)
    {
        carId = id;
        seriesId = series;
        carKind = name;
        componentDictionary = new Dictionary<COMPONENT_TYPE, BaseComponent>();
    }


    #region 重载
    public string CarId
    {
        get { return carId; }
        set { carId = value; }
    }

    public string SeriesId
    {
        get { return seriesId; }
        set { seriesId = value; }
    }

    public string CarKind
    {
        get { return carKind; }
        set { carKind = value; }
    }

    public Transform CarModel
    {
        get { return carModel; }
        set { carModel = value; }
    }
    #endregion

    public abstract void InitCar();//创建车辆模型
    public abstract void DestroyCar();//销毁车辆模型

    public void Update()
    {
        foreach (KeyValuePair<COMPONENT_TYPE, BaseComponent> kv in componentDictionary)
        {
            kv.Value.Update();
        }
    }
    
    /// <summary>
    /// 获取一个组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetComponent<T>() where T : BaseComponent
    {
        // Returns the first stored part assignable to T, so a base type matches any subclass; when
        // several match, the order is that of dictionary enumeration. Returns null when none
        // matches.
        foreach (KeyValuePair<COMPONENT_TYPE, BaseComponent> kv in componentDictionary)
        {
            if (kv.Value is T)
            {
                return kv.Value as T;
            }
        }
        return null;
    }

    /// <summary>
    /// 添加一个组件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T AddComponent<T>() where T : BaseComponent, new()
    {
        T comp = new T();
        comp.Owner = this;
        // If a part with the same ComponentType is already stored, the new one is not stored but
        // is still initialised and returned, so GetComponent and Update keep using the earlier
        // part.
        if (!componentDictionary.ContainsKey(comp.ComponentType))
        {
            componentDictionary[comp.ComponentType] = comp;
        }
        comp.InitComponent();
        return comp;
    }

    /// <summary>
    /// 删除特定组件
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool RemoveComponent(COMPONENT_TYPE type)
    {
        if (!componentDictionary.ContainsKey(type))
        {
            return false;

        }
        componentDictionary.Remove(type);
        return true;
    }

}
