/*
 * Lazily created single instance that holds AR cars by id along with the current car. ChangeCar
 * switches to a car and initializes it, Update forwards to every stored car, and Clear destroys
 * only the current car before emptying the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

//AR版本车辆管理（单例）
public class MyCarManager_AR {
    #region Singleton
    private static MyCarManager_AR instance = null;
    #endregion

    #region
    private Dictionary<string, CarBase_AR> carDic;
    private CarBase_AR currentCar;//当前车
    #endregion

    #region Constructor
    private MyCarManager_AR()
    {
        carDic = new Dictionary<string, CarBase_AR>();
    }
    #endregion


    #region 属性
    public Dictionary<string, CarBase_AR> CarDic
    {
        get
        {
            return carDic;
        }

        set
        {
            carDic = value;
        }
    }
    public CarBase_AR CurrentCar
    {
        get
        {
            return currentCar;
        }
        set
        {
            currentCar = value;
        }
    }
    #endregion

    public static MyCarManager_AR Instance()
    {
        if(instance == null)
        {
            instance = new MyCarManager_AR();
        }
        return instance;
    }

    //更新字典里的汽车 （方法没问题）
    public void Update(){
        foreach(var item in carDic){
            item.Value.Update();
        }
    }
        
    public void ChangeCar(string carId){
        // A request matching the current car's CarKind does nothing, so that car isn't
        // re-initialized. An id not in carDic leaves the current car unchanged.
        if(currentCar != null && currentCar.CarKind.Equals(carId)){
            return;
        }
        if(carDic.ContainsKey(carId)){
            currentCar = carDic[carId];
            // SeriesId is copied to GlobalControl before InitCar runs.
            GlobalControl.SeriesId = currentCar.SeriesId;
            currentCar.InitCar();
        }
    }

    public void Clear(){
        if(currentCar != null){
            currentCar.DestroyCar();
        }
        currentCar = null;
        carDic.Clear();
    }
   
    //AR 车的信息会存在字典中
    //把字典中的车辆信息填充进UI
    public void InitCarsInfo(){
        ENV_AR.Instance().InitSelectCar();
    }
}
