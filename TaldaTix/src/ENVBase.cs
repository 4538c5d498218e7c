/*
 * Abstract base for a scene environment, holding its camera, event system and name, with Init and
 * Clear left to subclasses.
 */
using UnityEngine;
using UnityEngine.UI;
public abstract class ENVBase
{
    #region 公用接口或变量
    public Transform MainCamera;
    public GameObject EventSystem;

    public ENVName ManagerName;

    #endregion

    #region 抽象接口
    public abstract void Init();
    public abstract void Clear();
    #endregion
}
