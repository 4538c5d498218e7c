using System.Collections;
using UnityEngine;

/// <summary>
/// Opens and closes the trunk: the car first turns its rear (the 6 o'clock position, 180 degrees)
/// to the viewer, then the trunk node under OutCar plays its "Open" or "Close" clip, as the AR
/// doors do (ModelPoint).
/// </summary>
public class CarTrunkComponent : BaseComponent
{
    private Transform trunk;
    private float rearDegree = 180f;

    public CarTrunkComponent()
    {
        componentType = COMPONENT_TYPE.CarTrunkComponent;
    }

    public override void InitComponent()
    {
        base.InitComponent();
        trunk = ENV_VR.Instance().OutCar.Find(CarNodeName.Ani_Trunk);
    }

    /// <summary>
    /// While the trunk is open, ViewRotate leaves the car where it is.
    /// </summary>
    public void ControlTrunk(bool isOpen)
    {
        ENV_VR.Instance().Head.GetComponent<ViewRotate>().IsOpenTrunk = isOpen;
        Tool.Instance().StartCustomCoroutine(PlayTrunk(isOpen));
    }

    private IEnumerator PlayTrunk(bool isOpen)
    {
        CarRotateComponent rotate = owner.GetComponent<CarRotateComponent>();
        if (isOpen)
        {
            rotate.RotateToAnyDegree(rearDegree);
            while (rotate.IsAutoRotate)
            {
                yield return null;
            }
        }
        trunk.GetComponent<Animation>().Play(isOpen ? "Open" : "Close", PlayMode.StopAll);
    }
}
