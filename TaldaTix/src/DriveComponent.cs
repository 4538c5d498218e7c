/*
 * Runs the speed test on the car. InitComponent reads the velocity curve and max-speed time from
 * the DriveCar on the AR speed-test window after ReadDriveData has applied any SpeedTestData found
 * in the scene. TestDriveCar sets the direction and, on accelerate, starts CoroutineDriveCar,
 * which samples the curve at currentTime each frame to spin the wheels, scroll the road and
 * refresh the dial. StopDriveCar zeroes the shared isRunning, currentTime and currentVelocity,
 * which ends that loop on its next frame.
 */
using UnityEngine;
using System.Collections;

public class DriveComponent : BaseComponent {

    private AnimationCurve velocityCurve;//x->min y ->max的线性变速 speed to time
    private GameObject speedTest;
    /// <summary>
    /// Besides the values listed, CoroutineDriveCar sets 2 once full speed is reached and held.
    /// </summary>
    private int isRunning = 0;//0 stop 1 accelerate -1 deceleration
    private float maxSpeedTime;
    private float currentTime = 0f;
    private float currentVelocity = 0f;

    public DriveComponent(){
        componentType = COMPONENT_TYPE.DriveComponent;
    }

    public int IsRunning{
        get{
            return isRunning;
        }
    }

    public override void InitComponent()
    {
        base.InitComponent();
        speedTest = ENV_AR.Instance().windowSpeedTest;//ar vr不同
        // ReadDriveData runs first, so the curve and max time below are read after SetUI has had
        // its chance to write them.
        ReadDriveData();

        velocityCurve = speedTest.GetComponent<DriveCar>().speed;//ar vr不同
        maxSpeedTime = speedTest.GetComponent<DriveCar>().maxSpeedTime;
    }

    //拿到文件写进小车
    private void ReadDriveData(){
        // The data node sits two levels above CarModel. When it is absent or has no SpeedTestData,
        // the accelerate and decelerate buttons are hidden, and either way the node is destroyed
        // after use.
        Transform node = owner.CarModel.parent.parent.Find("SpeedTestData");
        SpeedTestData speedTestData = node != null ? node.GetComponent<SpeedTestData>() : null;
       
        if(speedTestData != null){
            speedTestData.SetUI();
        }else{
            (owner as CarBase_AR).uiManager.BtnsDic[ButtonName.BtnAccSpeed].btnGO.SetActive(false);
            (owner as CarBase_AR).uiManager.BtnsDic[ButtonName.BtnDecSpeed].btnGO.SetActive(false);
        }
        if(node != null){
            GameObject.Destroy(node.gameObject);
        }
    }

    //SpeeTest
    public void TestDriveCar(int accelerateOrDecelerate){//ar vr不同
        isRunning = accelerateOrDecelerate;

        // Only 1 starts a coroutine. Any other value, such as -1, just shows the brake UI and lets
        // an already running coroutine switch into its decelerate branch.
        if (isRunning == 1) {
            owner.GetComponent<ModelComponent>().Road.gameObject.SetActive (true);
            ENV_AR.Instance ().windowSpeedTest.transform.localScale = Vector3.one; //ar的加速就是表盘弹出来

            speedTest.GetComponent<DriveCar>().RefreshData(isRunning, currentTime, currentVelocity);
            Tool.Instance().StartCustomCoroutine(CoroutineDriveCar());
            speedTest.GetComponent<DriveCar>().ResetMiddlePoint();
            speedTest.GetComponent<DriveCar>().SetBrakeUIActive(false);
      
        }else{
        	
            speedTest.GetComponent<DriveCar>().SetBrakeUIActive(true);
        }
    }

    public IEnumerator CoroutineDriveCar(){
        AudioManager.Instance ().PlaySingleAudio (AudioName.CarEngine, false);		//播放引擎开始音效
        yield return new WaitForSeconds(1f);

        //ar的加速就是表盘弹出来
        float TachometerTime = 2f;
        while (currentTime < TachometerTime && isRunning != 0){
            currentTime += Time.deltaTime;
            yield return 0;
        }
        // currentTime first counts 2 s of dial intro and is then reset, so the curve is sampled
        // from 0.
        currentTime = 0f;

        while (isRunning != 0){
            currentVelocity = velocityCurve.Evaluate(currentTime);
            owner.GetComponent<ModelComponent>().RotateWheel(currentVelocity);
            owner.GetComponent<ModelComponent>().RollRoad(currentVelocity);
            speedTest.GetComponent<DriveCar>().RefreshData(isRunning, currentTime, currentVelocity);

            // E.g. with maxSpeedTime 5, currentTime climbs from 0 until it reaches 5, is clamped
            // to 5, and isRunning becomes 2. Neither branch moves currentTime after that, so
            // velocity stays at the curve's value at 5 until another state is set. Decelerating
            // keeps advancing time until the curve gives 0 or less.
            if(isRunning == 1){
                if (maxSpeedTime > currentTime){
                    currentTime += Time.deltaTime;
                }else{
                    currentTime = maxSpeedTime;
                    isRunning = 2;
                }
            }else if(isRunning == -1){
                if (currentVelocity > 0f){
                    currentTime += Time.deltaTime;
                }else{
                    currentVelocity = 0f;
                    isRunning = 0;
                }
            }
            yield return 0;
        }
        currentTime = 0f;
    }

    public void StopDriveCar(){//ar vr不同
        isRunning = 0;
        AudioManager.Instance ().StopSingleAudio ();		//结束引擎声音
        owner.GetComponent<ModelComponent>().Road.gameObject.SetActive(false);
        ENV_AR.Instance().windowSpeedTest.transform.localScale = new Vector3(0f, 0f, 0f);//ar
        speedTest.GetComponent<DriveCar>().SetBrakeUIActive(false);

        currentTime = 0f;
        currentVelocity = 0f;
        isRunning = 0;
        speedTest.GetComponent<DriveCar>().RefreshData(isRunning, currentTime, currentVelocity);
        ENV_AR.Instance().windowAddCar.SetActive(true);
    }
}
