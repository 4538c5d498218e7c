using System.Collections.Generic;

//VR版本车辆管理（单例）
public class MyCarManager_VR
{
    private static MyCarManager_VR instance = null;

    private Dictionary<string, CarBase_VR> carDic;
    private CarBase_VR currentCar;//当前车

    private MyCarManager_VR()
    {
        carDic = new Dictionary<string, CarBase_VR>();
    }

    public Dictionary<string, CarBase_VR> CarDic
    {
        get { return carDic; }
        set { carDic = value; }
    }

    public CarBase_VR CurrentCar
    {
        get { return currentCar; }
        set { currentCar = value; }
    }

    public static MyCarManager_VR Instance()
    {
        if (instance == null)
        {
            instance = new MyCarManager_VR();
        }
        return instance;
    }

    /// <summary>
    /// Cars are keyed by CarId (DataManager), so the current car is matched by CarId. An id that is
    /// not in carDic is ignored and the current car stays.
    /// </summary>
    public void ChangeCar(string carId)
    {
        if (currentCar != null && currentCar.CarId.Equals(carId))
        {
            return;
        }
        if (carDic.ContainsKey(carId))
        {
            currentCar = carDic[carId];
            GlobalControl.SeriesId = currentCar.SeriesId;
            currentCar.InitCar();
        }
    }

    public void Clear()
    {
        if (currentCar != null)
        {
            currentCar.DestroyCar();
        }
        currentCar = null;
        carDic.Clear();
    }
}
