using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 车型列表: one item per car of the car table, the current one marked. Choosing another car
/// loads its bundle and puts it in place of the current one.
/// </summary>
public class ChangeCar : MonoBehaviour
{
    /// <summary>
    /// Child 0 of Mask/Grid is the hidden template; the items after it are built again on each
    /// call, named by car id and labelled with the car's name.
    /// </summary>
    public void InitCarList()
    {
        Transform grid = transform.Find("Mask/Grid");
        Transform template = grid.GetChild(0);
        template.gameObject.SetActive(false);
        for (int i = 1; i < grid.childCount; i++)
        {
            Destroy(grid.GetChild(i).gameObject);
        }
        foreach (CarBase_AR car in MyCarManager_AR.Instance().CarDic.Values)
        {
            Transform item = Instantiate(template.gameObject).transform;
            item.SetParent(grid);
            item.localScale = Vector3.one;
            item.name = car.CarId;
            item.Find("Text").GetComponent<Text>().text = car.CarKind;
            item.Find("Select").gameObject.SetActive(car.CarId == GlobalControl.CAR_ID);
            item.gameObject.SetActive(true);
            EventTriggerListener.Get(item.gameObject).onClick = ClickMethod;
        }
    }

    void ClickMethod(GameObject go)
    {
        if (!MainMenu.canClick || go.name == GlobalControl.CAR_ID)
        {
            return;
        }
        Change(go.name);
    }

    /// <summary>
    /// The menu stays locked until the new car's modify menus are built. The new bundle loads
    /// through CarSelect as from the host app, and LoadAssets sets the car up.
    /// </summary>
    private void Change(string carId)
    {
        MainMenu.canClick = false;
        ENV_AR.Instance().RecoverUI();
        Single<ARHotPointManager>.Clear();
        MyCarManager_AR.Instance().CurrentCar.DestroyCar();
        GlobalControl.CAR_ID = carId;
        CarSelect.Instance.GetCarMethod(carId);
    }
}
