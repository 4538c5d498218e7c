/*
 * Resolves the driving car's scene nodes and wires them into the AR environment. InitComponent
 * finds the object named GlobalControl.CAR_ID plus "Prefab" and assigns owner.CarModel from it;
 * other components look their nodes up under that model. It then reads the wheel, road,
 * wind-tunnel, light and interior nodes by CarNodeTable paths, hands windows, canvases and the
 * camera to ENV_AR, and inits the helper scripts on them. DriveComponent calls RotateWheel and
 * RollRoad once per frame while a speed test runs.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// *load root module and display module.
/// </summary>
public class ModelComponent : BaseComponent
{
    private Transform carPrefab;//驾驶部件    
    private Transform wheel_Parent;
    private Transform road;//传送带    


    private Transform windTunnel;
    private Transform car_lights;
    private Transform inCarBall;

    public ModelComponent()
    {
        componentType = COMPONENT_TYPE.ModelComponent;
    }

    public Transform CarPrefab
    {
        get { return carPrefab; }
        set { carPrefab = value; }
    }

    public Transform Wheel_Parent
    {
        get
        {
            return wheel_Parent;
        }

        set
        {
            wheel_Parent = value;
        }
    }

    public Transform Road
    {
        get
        {
            return road;
        }

        set
        {
            road = value;
        }
    }

    public Transform WindTunnel
    {
        get
        {
            return windTunnel;
        }

        set
        {
            windTunnel = value;
        }
    }

    public Transform Car_lights
    {
        get
        {
            return car_lights;
        }

        set
        {
            car_lights = value;
        }
    }

    public Transform InCarBall{
        get{
            return inCarBall;
        }

        set{
            inCarBall = value;
        }
    }

    public override void InitComponent()
    {
        base.InitComponent();
        TableManager tableManager = TableManager.Instance();
        carPrefab = GameObject.Find(GlobalControl.CAR_ID + "Prefab").transform;//驾驶车模型父

        owner.CarModel = carPrefab.Find(tableManager.FindData<CarNodeTable>(CarNodeName.CarModel).NodePath).transform;
        // Wheel sets are sibling nodes named by the Hub path plus an index, and set 0 is taken
        // first. ChangeWheel swaps sets: e.g. num 2 hides the current set and shows the Hub path +
        // "2", which must exist.
        wheel_Parent = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Hub).NodePath + "0");
        road = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Road).NodePath);
        windTunnel = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.WindSpeed).NodePath);
        car_lights = owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.CarLight).NodePath);
        // Lights start off, and the front material's emission goes to black as well.
        car_lights.gameObject.SetActive(false);
        AllResources.Instance.frontMat.SetColor("_EmissionColor", Color.black);
        inCarBall = carPrefab.Find(tableManager.FindData<CarNodeTable>(CarNodeName.InCarBall).NodePath);

        //reset all window position
        ENV_AR.Instance().windowSpeedTest.GetComponent<DriveCar>().Init();
        ENV_AR.Instance().carPrefab = carPrefab.gameObject;//在ar中为工具点这辆车的信息作指引
        ENV_AR.Instance().windowHotPoint = owner.CarModel.Find("CARItem/CarCanvas").gameObject;
        ENV_AR.Instance().Appearance = owner.CarModel.Find("CARItem/CarCanvas/Appearance").gameObject;
        ENV_AR.Instance().Main = inCarBall.Find("InCarCanvas/HotPoint/Main").gameObject;
        ENV_AR.Instance().Second = inCarBall.Find("InCarCanvas/HotPoint/Second").gameObject;
        ENV_AR.Instance().BackRow = inCarBall.Find("InCarCanvas/HotPoint/BackRow").gameObject;
        ENV_AR.Instance().BtnsDic[ButtonName.BtnHotPoint].window = ENV_AR.Instance().windowHotPoint;

        ENV_AR.Instance().windowEvaluate = owner.CarModel.Find("CARItem/CarCanvas/Bill").gameObject;
        ENV_AR.Instance().windowWindTunnelTest = windTunnel.gameObject;
        ENV_AR.Instance().windowSelectCar.GetComponent<ChangeCar>().InitCarList();
        ENV_AR.Instance().mainCanvas.transform.Find("arrow").GetComponent<Arrow>().Init();
        ENV_AR.Instance().windowAddCar.GetComponent<ARreset>().Init();
        ENV_AR.Instance().ARMainCamera = GameObject.Find("ARCamera").gameObject;

        //init
        owner.CarModel.Find(tableManager.FindData<CarNodeTable>(CarNodeName.Interior).NodePath).GetComponent<ArrowEnable>().Init();
        owner.CarModel.Find("CARItem/Billboard").GetComponent<BillboardEngine>().BillUI = ENV_AR.Instance().mainCanvas.transform.Find("BillUI").gameObject;
        inCarBall.GetComponent<SwitchSeatsInAndOut>().Init();
        inCarBall.GetComponent<InCarManager>().Init();
    }

    public void ChangeModel(GameObject newModel, Transform parent)
    {
      
    }     

    #region
    public void ChangeWheel(int num)
    {
        wheel_Parent.gameObject.SetActive(false);
        wheel_Parent = owner.CarModel.Find(TableManager.Instance().FindData<CarNodeTable>(CarNodeName.Hub).NodePath + num);
        wheel_Parent.gameObject.SetActive(true);
    }

    public void ChangeWindow(){
        Debug.Log("sss");
    }

    //索引规则为物品的名字前为对应的哪一部分车
    //这个方法暂时没用
    //e.g. the order is Frame_01 Frame_02 Frame_03 or Bumper_01 Bumper_02 Bumper_03.
    private void OpenTargetOffOther(Transform parent, string key)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Debug.Log(parent.GetChild(i).name);
            parent.GetChild(i).gameObject.SetActive(parent.GetChild(i).name.Contains(key));
        }
    }
    #endregion

    #region Engine
    public void RotateWheel(float speed)
    {
        // Each child spins speed degrees about its local Y axis per call. The call comes once per
        // frame with no deltaTime scaling, so the spin rate follows the frame rate.
        for (int i = 0; i < wheel_Parent.childCount; i++){
            wheel_Parent.GetChild(i).Rotate(new Vector3(0f, speed, 0f), Space.Self);
        }
    }

    public void RollRoad(float speed)
    {
        // Renderer.material gives this renderer its own material instance. The texture shifts
        // speed / roadMoveRatio along X per call, e.g. speed 30 and ratio 1000 give 0.03 per
        // frame.
        road.GetComponent<Renderer>().material.mainTextureOffset += new Vector2(speed / ENV_AR.Instance().windowSpeedTest.GetComponent<DriveCar>().roadMoveRatio, 0);
    }

    public void windTunnelTest(bool isOpen)
    {
        windTunnel.GetComponent<ScrollUV>().WindTrigger(isOpen);
    }
    #endregion
}
