/// <summary>
/// 场景基类
/// </summary>
public class SceneBase
{

    /// <summary>
    /// 场景名称
    /// </summary>
    public MySceneName SceneName;

    /// <summary>
    /// 初始化 场景
    /// </summary>
    public virtual void Init()
    {

    }

    /// <summary>
    /// 进入场景
    /// </summary>
    public virtual void OnEnter()
    {

    }

    /// <summary>
    /// 定时更新的场景
    /// </summary>
    public virtual void OnUpdate()
    {
        // Drives all registered network components once per frame; overrides must call
        // base.OnUpdate to keep this.
        NetInteractionManager.Instance().Update();
    }

    /// <summary>
    /// 离开场景
    /// </summary>
    public virtual void OnExit()
    {

    }

    /// <summary>
    /// 刷新场景
    /// </summary>
    public virtual void OnRefresh()
    {

    }

    /// <summary>
    /// 清除场景资源
    /// </summary>
    public virtual void OnClear()
    {

    }

    protected void LocationCallback(JsonToObj jto)
    {
        Location location = jto.JsonToLocation();

        GlobalControl.city_id = location.city_id;
        GlobalControl.provinceId = location.province_id;
        GlobalControl.province = location.province;
        GlobalControl.city = location.city;
    }
}
