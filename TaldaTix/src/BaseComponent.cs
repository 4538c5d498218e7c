/*
 * Base for per-car components. A subclass sets componentType in its constructor, Owner is assigned
 * from outside, and InitComponent and Update are virtual hooks that do nothing here.
 */
using UnityEngine;

//车相关组件的基类
public class BaseComponent {
    protected CarBase owner;/*组件的主人*/
    protected COMPONENT_TYPE componentType;/*组件的种类*/

    public BaseComponent() {

    }

    public COMPONENT_TYPE ComponentType {
        get { 
            return componentType;
        }
    }

    /// <summary>
    /// 进入carbase的控制后根据进入的方式（ar or vr）进行初始化
    /// 因为获取CarModel需要放置在Hierarchy顶层，而且车模型的底盘（ar and vr）在同一位置，所以统一在他们的父类Carbase的LoadModel方法里读取底盘数据
    /// 在这个方法里继承的Componbent根据自身需求赋值父类Carbase的CarModel信息
    /// </summary>
    public virtual void InitComponent(){

    }

    public CarBase Owner
    {
        get
        {
            return owner;
        }

        set
        {
            owner = value;
        }
    }

    public virtual void Update()
    {

    }
}
