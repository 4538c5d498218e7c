/*
 * Drives the acceleration and braking display of the current car. Init finds the road markers
 * (hub, brake, middle), a distance label on the road and a distance text in the UI. Until Init
 * runs, these fields are null. The caller feeds RefreshData each step with a mode, a time and a
 * velocity. This turns the tachometer pointer, writes the speed and time texts and moves the brake
 * marker. Every frame, Update calls BrakeLine with the last brakeTime, which redraws four line
 * renderers between the markers and prints the brake distance taken from the brakeDis curve.
 */
using UnityEngine;
using UnityEngine.UI;

public class DriveCar : MonoBehaviour {

    //滚动线柱相关，请缺一不可，认真对待
    Transform road;//总父物体
    Transform hubPoint;//左侧关键点
    Transform brakePoint;//右侧的标识点
    Transform middlePoint;//中间标识点

    Transform disText;//距离文本
    Transform disText_2;//距离文本_2

    public float startAngle;                //指针开始角度
    public float totalTurnAngle;            //总共旋转角度
    public float maxSpeed_displayedData;    //运动均到达最高速时的公里数

    public float maxSpeedTime;              //到达最高速的时间
    public float breakPointMoveRatio;       //标识点移动比例
    public float roadMoveRatio;             //标识路面移动比例


    public AnimationCurve speed;
    public AnimationCurve tachometer;       //转速曲线
    public AnimationCurve brakeDis;         //刹车距离曲线

    float brakeTime;//标识时间

    public void Init() {
        road = MyCarManager_AR.Instance().CurrentCar.GetComponent<ModelComponent>().Road;
        hubPoint = road.Find("HubPoint");
        brakePoint = road.Find("BrakePoint");
        middlePoint = road.Find("MiddlePoint");
        disText = road.Find("Dis");
        disText_2 = transform.Find("MessagePanel/Dis");
    }

        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="accelerateOrDecelerate">=0平速，=1正加速，=-1负加速</param>
        /// <param name="currentTime"></param>
        /// <param name="currentVelocity"></param>
    public void RefreshData(int accelerateOrDecelerate,float currentTime,float currentVelocity) {
        TachometerPointer(currentTime);
        // The velocity is normalised by the curve's value at maxSpeedTime and scaled to the
        // displayed top speed. With a curve top of 50, a velocity of 25 and a displayed maximum of
        // 200, the text reads 100.
        string v = Tool.Instance().LimitFloatDigit(3, 0, currentVelocity / speed.Evaluate(maxSpeedTime) * maxSpeed_displayedData);
        transform.Find("MessagePanel/Speed").GetComponent<Text>().text = v;
        transform.Find("InstrumentPanel/Speed").GetComponent<Text>().text = v;
        if (accelerateOrDecelerate == 1) {
            // The time text is shown only while breakPointMoveRatio is positive.
            transform.Find("MessagePanel/Time").gameObject.SetActive((breakPointMoveRatio > 0));
            transform.Find("MessagePanel/Time").GetComponent<Text>().text = Tool.Instance().LimitFloatDigit(2, 1, currentTime);
            // While accelerating, the brake marker sits on the hub marker, so braking starts with
            // zero separation.
            brakePoint.position = hubPoint.position;
        } else if (accelerateOrDecelerate == -1) {
            transform.Find("MessagePanel/Time").gameObject.SetActive(false);
            // While decelerating, the marker advances along local x by velocity / ratio on each
            // call: a velocity of 10 with a ratio of 50 moves it 0.2 per call.
            brakePoint.localPosition += new Vector3((currentVelocity / (breakPointMoveRatio)), 0, 0);
        } else {
            transform.Find("MessagePanel/Time").GetComponent<Text>().text = Tool.Instance().LimitFloatDigit(2, 1, currentTime);
        }
        // A zero time keeps the previous value. Otherwise brakeTime is the time past top speed: 7
        // - 5 = 2 is fed to brakeDis in Update.
        if (currentTime != 0) {
            brakeTime = currentTime - maxSpeedTime;
        }
    }

    /// <summary>
    /// began 路面滚动画线背景
    /// </summary>
    /// <param name="value"></param>
    public void BrakeLine(float value) {
        // When the panel is scaled to zero it is treated as hidden, and nothing is redrawn.
        if (transform.localScale == Vector3.zero) {
            return;
        }
        // Once the middle marker reaches x = 0 it is pinned there. Otherwise it sits halfway
        // between the brake and hub markers: a hub at -4 and a brake at 2 give -1.
        if (middlePoint.localPosition.x >= 0) {
            middlePoint.localPosition = new Vector3(0, middlePoint.localPosition.y, middlePoint.localPosition.z);
        } else {
            middlePoint.localPosition = new Vector3(((brakePoint.localPosition.x + hubPoint.localPosition.x) / 2), middlePoint.localPosition.y, middlePoint.localPosition.z);
        }
        // The middle marker is moved 0.25 back, then forward, then forward again, then back. The
        // first line stops 0.25 before the middle and the second starts 0.25 after it, which
        // leaves a gap for the label placed at the middle. The last step restores the marker's
        // position.
        middlePoint.localPosition -= new Vector3(0.25f, 0, 0);
        hubPoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(0, hubPoint.Find("Line").position);
        hubPoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(1, middlePoint.position);
        brakePoint.GetComponent<LineRenderer>().SetPosition(0, brakePoint.position);
        brakePoint.GetComponent<LineRenderer>().SetPosition(1, brakePoint.GetChild(0).GetChild(0).position);
        middlePoint.localPosition += new Vector3(0.25f, 0, 0);
        disText.position = middlePoint.position;
        // The distance is read from brakeDis at brakeTime and formatted with two decimals plus
        // "m", for example "12.50m".
        string s= Tool.Instance().LimitFloatDigit(2, 1, brakeDis.Evaluate(value))+"m";
        disText.GetComponent<TextMesh>().text = s;
        disText_2.GetComponent<Text>().text = s;
        middlePoint.localPosition += new Vector3(0.25f, 0, 0);
        brakePoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(0, middlePoint.position);
        brakePoint.GetChild(0).GetComponent<LineRenderer>().SetPosition(1, brakePoint.Find("Line").position);
        hubPoint.GetComponent<LineRenderer>().SetPosition(0, hubPoint.position);
        hubPoint.GetComponent<LineRenderer>().SetPosition(1, hubPoint.GetChild(0).GetChild(0).position);
        middlePoint.localPosition -= new Vector3(0.25f, 0, 0);
    }

    /// <summary>
    /// 发动机转速表指针旋转
    /// </summary>
    /// <param name="currentTime"></param>
    public void TachometerPointer(float currentTime) {
        // The fraction is 0 at the start and 1 at top speed. With a start angle of 120, a total
        // turn of 240 and a fraction of 0.5, the pointer sits at 0°.
        float fraction = speed.Evaluate(currentTime) /speed.Evaluate(maxSpeedTime);
        transform.Find("InstrumentPanel/Pointer").localEulerAngles=new Vector3(0,0, startAngle - fraction * totalTurnAngle);
    }


    private void Update() {
        BrakeLine(brakeTime);
    }
    //复位中间标识
    public void ResetMiddlePoint() {
        // Puts the middle marker back on the hub's x, so BrakeLine recomputes it from the hub.
        middlePoint.localPosition = new Vector3(hubPoint.localPosition.x, middlePoint.localPosition.y, middlePoint.localPosition.z);
    }

    //调整刹车点的可见性
    public void SetBrakeUIActive(bool isActive) {
        // The brake marker is snapped to the hub before the markers are toggled, so the lines
        // reappear collapsed.
        brakePoint.position = hubPoint.position;
        brakePoint.gameObject.SetActive(isActive);
        hubPoint.gameObject.SetActive(isActive);
        disText.gameObject.SetActive(isActive);
        disText_2.gameObject.SetActive(isActive);
    }
}
