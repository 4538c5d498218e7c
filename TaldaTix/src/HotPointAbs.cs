using UnityEngine;

/// <summary>
/// Base for hot points. Subclasses load in Init and toggle highlighting with ShowCG/OffCG.
/// </summary>
public abstract class HotPointAbs : MonoBehaviour
{
    /// <summary>
    /// 识别的关键字
    /// </summary>
    public byte number { get; set; }

    /// <summary>
    /// 热点基础的场景
    /// </summary>
    public HotPointContext context { get; set; }

    /// <summary>
    /// 加载资源，初始化
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 更新显示
    /// </summary>
    public abstract void Refresh();

    /// <summary>
    /// 显示高亮特效
    /// </summary>
    public abstract void ShowCG();

    /// <summary>
    /// 关闭高亮特效
    /// </summary>
    public abstract void OffCG();

    /// <summary>
    /// 是否活动
    /// </summary>
    /// <param name="active"></param>
    public abstract void SetActive(bool active);
}
