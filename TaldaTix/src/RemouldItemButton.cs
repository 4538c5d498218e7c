using UnityEngine;

/// <summary>
/// A hub option. Its sibling index is the wheel set it shows ("Wheels_" + index under the car).
/// </summary>
public class RemouldItemButton : MonoBehaviour
{
    public void Init()
    {
        RemouldMenu.list.Add(this);
        // Click only, so a drag still moves the list, as for the paint options.
        EventTriggerListenerForClick.Get(gameObject).onClick = ClickMethod;
    }

    /// <summary>
    /// Marks this option alone, changes the wheels, slides the list if the mask cuts the option
    /// off, and logs the hub by the option's name.
    /// </summary>
    void ClickMethod(GameObject go)
    {
        SoundManager.instance.PlayChangeWheel();
        foreach (RemouldItemButton item in RemouldMenu.list)
        {
            item.transform.Find("Select").gameObject.SetActive(item == this);
        }
        int index = transform.GetSiblingIndex();
        MyCarManager_AR.Instance().CurrentCar.GetComponent<ModelComponent>().ChangeWheel(index);
        (ENV_AR.Instance().BtnsDic[ButtonName.BtnHub] as BtnModifyBase).IsCovered(index);
        NetInteractionManager.Instance().GetComponent<BackstageBehaviorLog_AR>().ModifyHub(name);
    }
}
