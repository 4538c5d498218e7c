using System.Collections;
using UnityEngine;

/// <summary>
/// Turns the VR car by stepping texOrder through the turntable pictures; every CarTexture under
/// ENV_VR.CarTexBase shows frame texOrder. Frame i of n faces i * 360 / n degrees. Left alone, the
/// car turns by itself one frame per autoStepTime, as long as ViewRotate calls RotateCarByTime(0)
/// each frame.
/// </summary>
public class CarRotateComponent : BaseComponent
{
    public int texOrder;

    private CarTexture[] carTextures;
    private CarTexture colorTex;
    private int direction;
    private int targetOrder = -1;
    private bool isAutoRotate;
    private bool isRotating;
    private float stepTime = 0.05f;
    private float autoStepTime = 0.2f;
    private float autoTime;
    // The driver's door, on the car's left: the 9 o'clock position, (12 - 9) * 30 degrees.
    private float doorDegree = 90f;

    public CarRotateComponent()
    {
        componentType = COMPONENT_TYPE.CarRotateComponent;
    }

    /// <summary>
    /// True while the car turns on a command: held by the gaze (RotateCarByTime(1 or -1)) or to a
    /// set angle (AutoRotateToDoor, RotateToAnyDegree). The car does not turn by itself meanwhile.
    /// </summary>
    public bool IsAutoRotate
    {
        get { return isAutoRotate; }
    }

    public override void InitComponent()
    {
        base.InitComponent();
        colorTex = ENV_VR.Instance().CarTexColor.GetComponent<CarTexture>();
        carTextures = ENV_VR.Instance().CarTexBase.GetComponentsInChildren<CarTexture>(true);
        for (int i = 0; i < carTextures.Length; i++)
        {
            carTextures[i].Init();
        }
    }

    /// <summary>
    /// 1 and -1 turn the car one frame per stepTime until told otherwise. 0 ends such a turn or a
    /// turn to a set angle; with none running it is the car's own turn for this frame's time.
    /// </summary>
    public void RotateCarByTime(int dir)
    {
        if (dir == 0 && !isAutoRotate)
        {
            autoTime += Time.deltaTime;
            if (autoTime >= autoStepTime && colorTex.carTexs.Length > 0)
            {
                autoTime = 0;
                Step(1);
            }
            return;
        }
        isAutoRotate = dir != 0;
        targetOrder = -1;
        direction = dir;
        StartRotate();
    }

    public void AutoRotateToDoor()
    {
        RotateToAnyDegree(doorDegree);
    }

    /// <summary>
    /// Turns the shorter way to the frame nearest the angle, e.g. 90 with 36 frames stops at 9.
    /// </summary>
    public void RotateToAnyDegree(float degree)
    {
        int count = colorTex.carTexs.Length;
        if (count == 0)
        {
            return;
        }
        targetOrder = (Mathf.RoundToInt(degree / 360f * count) % count + count) % count;
        int diff = (targetOrder - texOrder + count) % count;
        direction = diff == 0 ? 0 : (diff <= count / 2 ? 1 : -1);
        isAutoRotate = direction != 0;
        StartRotate();
    }

    private void StartRotate()
    {
        // One loop at a time; a running loop picks up the new direction on its next step.
        if (!isRotating && direction != 0)
        {
            Tool.Instance().StartCustomCoroutine(Rotate());
        }
    }

    private IEnumerator Rotate()
    {
        isRotating = true;
        while (direction != 0 && colorTex.carTexs.Length > 0)
        {
            Step(direction);
            if (targetOrder >= 0 && texOrder == targetOrder)
            {
                direction = 0;
                isAutoRotate = false;
            }
            yield return new WaitForSeconds(stepTime);
        }
        isRotating = false;
    }

    private void Step(int dir)
    {
        int count = colorTex.carTexs.Length;
        texOrder = (texOrder + dir + count) % count;
        for (int i = 0; i < carTextures.Length; i++)
        {
            carTextures[i].RotateChangeTexture();
        }
    }
}
