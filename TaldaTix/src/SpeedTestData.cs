/*
 * SpeedTestData holds speed-test tuning set on a scene object. DriveComponent calls its virtual
 * SetUI once, and the override chosen decides the test. The base version sets up the acceleration
 * button and window and copies every value into the window's DriveCar; EnduranceMileageData reuses
 * the endurance button for a mileage readout.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnduranceMileageData : SpeedTestData
{
    public EnduranceMileageData()
    { 
    }
    
    public override void SetUI()
    {
        BtnBase btn = ENV_AR.Instance().BtnsDic[ButtonName.BtnEnduranceMileage];
        btn.btnName = "btnSecondEnduranceMileage";
        btn.btnGO.name = "btnSecondEnduranceMileage";
        btn.btnGO.transform.Find("Text").GetComponent<Text>().text = "巡航里程";

        // Only the accelerate button stays visible; the split line, time and instrument panel are
        // hidden, and speed reads in km.
        btn.uiManager.BtnsDic[ButtonName.BtnAccSpeed].btnGO.SetActive(true);
        btn.uiManager.BtnsDic[ButtonName.BtnDecSpeed].btnGO.SetActive(false);

        Transform window = btn.window.transform;

        window.Find("MessagePanel/BG/SplitLine").gameObject.SetActive(false);
        window.Find("MessagePanel/Speed").GetChild(0).GetComponent<Text>().text = "km";
        window.Find("MessagePanel/Time").gameObject.SetActive(false);
        window.Find("InstrumentPanel").gameObject.SetActive(false);

        DriveCar driveCar = btn.window.GetComponent<DriveCar>();
        // startAngle, totalTurnAngle and brakeDis are not copied here, so DriveCar keeps its
        // earlier values, and breakPointMoveRatio is set to 0.
        driveCar.breakPointMoveRatio = 0f;
        driveCar.maxSpeed_displayedData = maxSpeed_displayedData;
        driveCar.maxSpeedTime = maxSpeedTime;
        driveCar.roadMoveRatio = roadMoveRatio;
        driveCar.speed = speed;
    }
}

public class SpeedTestData : MonoBehaviour
{
    public float startAngle;
    public float totalTurnAngle;
    public float maxSpeed_displayedData;
    public float maxSpeedTime;
    public float breakPointMoveRatio;
    public float roadMoveRatio;
    public AnimationCurve speed;
    public AnimationCurve brakeDis;

    public SpeedTestData()
    { 
    }

    public virtual void SetUI()
    {
        // Gives the acceleration button back its own key and label before its window is
        // configured.
        BtnBase btn = ENV_AR.Instance().BtnsDic[ButtonName.BtnAccSpeed];
        btn.btnName = ButtonName.BtnAccSpeed;
        btn.btnGO.name = ButtonName.BtnAccSpeed;
        btn.btnGO.transform.Find("Text").GetComponent<Text>().text = "加速测试";

        btn.uiManager.BtnsDic[ButtonName.BtnAccSpeed].btnGO.SetActive(true);
        btn.uiManager.BtnsDic[ButtonName.BtnDecSpeed].btnGO.SetActive(true);

        Transform window = btn.window.transform;

        // Shows again the parts the mileage variant hides.
        window.Find("MessagePanel/BG/SplitLine").gameObject.SetActive(true);
        window.Find("MessagePanel/Speed").GetChild(0).GetComponent<Text>().text = "km/h";
        window.Find("MessagePanel/Time").gameObject.SetActive(true);
        window.Find("InstrumentPanel").gameObject.SetActive(true);

        DriveCar driveCar = btn.window.GetComponent<DriveCar>();
        driveCar.startAngle = startAngle;
        driveCar.totalTurnAngle = totalTurnAngle;
        driveCar.breakPointMoveRatio = breakPointMoveRatio;
        driveCar.brakeDis = brakeDis;
        driveCar.maxSpeed_displayedData = maxSpeed_displayedData;
        driveCar.maxSpeedTime = maxSpeedTime;
        driveCar.roadMoveRatio = roadMoveRatio;
        driveCar.speed = speed;
    }

}
