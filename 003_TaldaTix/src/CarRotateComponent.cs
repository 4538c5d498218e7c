using System.Collections;
using UnityEngine;

/// <summary>
/// Turns the VR car by stepping texOrder through the turntable pictures; every CarTexture under
/// ENV_VR.CarTexBase shows frame texOrder. Frame i of n faces i * 360 / n degrees.
/// </summary>
public class CarRotateComponent : BaseComponent
{
    public int texOrder;

    private CarTexture[] carTextures;
    private CarTexture colorTex;
    private int direction;
    private int targetOrder;
    private bool isAutoRotate;
    private bool isRotating;
    private float stepTime = 0.05f;
    // The driver's door, on the car's left: the 9 o'clock position, (12 - 9) * 30 degrees.
    private float doorDegree = 90f;

    public CarRotateComponent()
    {
        componentType = COMPONENT_TYPE.CarRotateComponent;
    }

    /// <summary>
    /// True while the car turns by itself to a set angle (AutoRotateToDoor, RotateToAnyDegree).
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
    /// 1 and -1 turn the car one frame per stepTime until told otherwise; 0 stops it. Any call ends
    /// a turn to a set angle.
    /// </summary>
    public void RotateCarByTime(int dir)
    {
        isAutoRotate = false;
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
            int count = colorTex.carTexs.Length;
            texOrder = (texOrder + direction + count) % count;
            for (int i = 0; i < carTextures.Length; i++)
            {
                carTextures[i].RotateChangeTexture();
            }
            if (isAutoRotate && texOrder == targetOrder)
            {
                direction = 0;
                isAutoRotate = false;
            }
            yield return new WaitForSeconds(stepTime);
        }
        isRotating = false;
    }
}
