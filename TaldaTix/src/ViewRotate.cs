/*
 * Rotates this object by finger drags when not in VR mode, and hands the car back to its rotation
 * component when no finger is down. A touch counts as a slide once it has moved more than 15
 * pixels from where it began; after that each moving frame steps the rotation 1.5 degrees along
 * the drag's dominant axis.
 */
using UnityEngine;

public class ViewRotate : MonoBehaviour {

    public GameObject mode;

    private float dis;
    private Vector2 position;

    private Vector2 lastPosition = Vector2.zero;
    private Vector2 presentPosition = Vector2.zero;

    public bool IsOpenTrunk
    {
        get { return isOpenTrunk; }
        set { isOpenTrunk = value; }
    }

    private bool isOpenTrunk;
    private bool isRaise;

    void Update()
    {
        if (GlobalControl.vrMode)
            return;
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                dis = 0; position = Input.GetTouch(0).position;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                dis = Vector2.Distance(position, Input.GetTouch(0).position);
                if (dis > 15) { FingerSlide(); }
            }
        }
        else
        {
            if (!isOpenTrunk)
            {
                // With no touch and the trunk closed, the car is rotated by its component only if
                // a rotate canvas exists and automatic rotation is off.
                if (ENV_VR.Instance().RotateCanvas != null && !MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().IsAutoRotate)
                    NoFinger();
            }
        }
    }
    void FingerSlide()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                isRaise = false;
                presentPosition = Input.GetTouch(0).position;
                // Deltas are measured against the previous frame's touch point, not the start
                // point; a delta of (5, 1) is mostly horizontal and over 2, so LeftSlide runs,
                // while equal deltas or ones within ±2 pixels do nothing.
                float dis_X = presentPosition.x - lastPosition.x;
                float dis_Y = presentPosition.y - lastPosition.y;
                if (Mathf.Abs(dis_X) > Mathf.Abs(dis_Y))
                {
                    if (dis_X > 2)
                    {
                        // A rightward drag, positive dis_X, lowers the yaw, and a leftward one
                        // raises it.
                        LeftSlide();
                    }
                    else if (dis_X < -2)
                    {
                        RightSlide();
                    }
                }
                else if (Mathf.Abs(dis_X) < Mathf.Abs(dis_Y))
                {
                    if (dis_Y > 2)
                    {
                        UpSlide();
                    }
                    else if (dis_Y < -2)
                    {
                        DownSlide();
                    }
                }
                lastPosition = presentPosition;
            }
        }
    }

    void UpSlide()
    {
        transform.eulerAngles += new Vector3(1, 0, 0) * 1.5f;
    }

    void DownSlide()
    {
        transform.eulerAngles += new Vector3(-1, 0, 0) * 1.5f;
    }

    void LeftSlide()
    {
        transform.eulerAngles += new Vector3(0, -1, 0) * 1.5f;
    }

    void RightSlide()
    {
        transform.eulerAngles += new Vector3(0, 1, 0) * 1.5f;
    }

    void NoFinger()
    {
        // In the Windows and macOS editors the car is not rotated here.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) return;
        MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(0);
    }

    public void RotateMode(bool isHeadRotate)
    {
        this.gameObject.GetComponent<CardboardHead>().trackPosition = isHeadRotate;
        this.gameObject.GetComponent<CardboardHead>().trackRotation = isHeadRotate;
        // When head tracking is turned off, roll is zeroed while pitch and yaw are kept.
        if (!isHeadRotate)
        {
            var angles = this.transform.eulerAngles;
            angles.z = 0;
            this.transform.eulerAngles = angles;
        }
    }
}
