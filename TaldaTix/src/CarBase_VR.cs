/// <summary>
/// VR car: the outside view is a turntable of pictures (CarTexture layers under ENV_VR.CarTexBase)
/// and the inside a picture ball per seat, both taken from LoadSource_VR.
/// </summary>
public class CarBase_VR : CarBase
{
    public CarBase_VR(string id, string series, string name)
        : base(id, series, name)
    {
    }

    /// <summary>
    /// CarModifyComponent comes first: it picks up the picture layers that CarRotateComponent then
    /// ties to the turntable order. The first colour swatch (index 1, as BtnColor_VR marks it) is
    /// shown at start.
    /// </summary>
    public override void InitCar()
    {
        netInteractionManager = NetInteractionManager.Instance();
        ENV_VR env = ENV_VR.Instance();
        AddComponent<CarModifyComponent>();
        AddComponent<CarRotateComponent>();
        AddComponent<CarInOutChangeSeatComponent>();
        AddComponent<CarTrunkComponent>();
        GetComponent<CarModifyComponent>().ChangeColor(env.ModifyColorCanvas.GetChild(1).name);
        env.ModifyCanvas.GetComponent<CarModify>().Init();
        Single<VRHotPointManager>.Instance.Init();
    }

    public override void DestroyCar()
    {
        netInteractionManager = null;
        GlobalControl.InCar = false;
        GetComponent<CarRotateComponent>().RotateCarByTime(0);
        RemoveComponent(COMPONENT_TYPE.CarModifyComponent);
        RemoveComponent(COMPONENT_TYPE.CarRotateComponent);
        RemoveComponent(COMPONENT_TYPE.CarInOutChangeSeatComponent);
        RemoveComponent(COMPONENT_TYPE.CarTrunkComponent);
    }
}
