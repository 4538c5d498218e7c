/*
 * Animates the loading screen for the scene being loaded. Awake picks the PICO or 2D environment
 * from the current scene and sets how far the car travels. Start finds the child elements, and a
 * coroutine then reads progress from the current load source's state each frame. It moves the car,
 * fills the lines, writes the percentage and cycles the dots until progress reaches 1, then draws
 * one final frame at 100%. Awake must assign LoadCanvas for Start's lookups to work.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 加载画布UI
/// </summary>
public class LoadingCanvas : MonoBehaviour
{
    public Transform ENV_2D, ENV_Carboard;

    Transform CarLoad;
    Transform Line;

    Transform CityLine;

    Transform TextPercent;
    Transform TextLoading;

    Transform LoadCanvas;

    /// <summary>
    /// 距离起点的最远距离
    /// </summary>
    float deltaX;

    [Range(0, 1)]
    public float progress;

    Vector3 startPos;

    Vector3 currentPos;

    string pointStr;

    int pointCount;

    int timeCount;

    void Awake()
    {
        if (MySceneManager.Instance().currentScene.SceneName == MySceneName.MainScene_PICO)
        {
            // Full travel distance of the car at progress 1, in the canvas's local units; the two
            // environments use different scales.
            deltaX = 0.875f;
            ENV_Carboard.gameObject.SetActive(true);
            LoadCanvas = ENV_Carboard.Find("Canvas/LoadingCanvas");
        }
        else if (MySceneManager.Instance().currentScene.SceneName == MySceneName.MainScene)
        {
            deltaX = 875f;
            ENV_2D.gameObject.SetActive(true);
            LoadCanvas = ENV_2D.Find("Canvas2D/LoadingCanvas");
        }
    }
    void Start()
    {
        CarLoad = LoadCanvas.Find("CarLoad");
        Line = LoadCanvas.Find("Line");
        CityLine = LoadCanvas.Find("CityLine");
        TextPercent = LoadCanvas.Find("TextPercent");
        TextLoading = LoadCanvas.Find("TextLoading");
        startPos = CarLoad.localPosition;
        currentPos = startPos;
        StartCoroutine(UpdateLoading());
    }
    IEnumerator UpdateLoading()
    {
        // Waits one frame before reading the current load source's state.
        yield return null;
        LoadState _loadState = LoadSourceManager.Instance().CurrentLoadSource.loadState;
        while (progress < 1)
        {
            // Without a load state, progress is not updated, and the loop runs for as long as its
            // set value stays below 1.
            if (_loadState != null)
            {
                progress = _loadState.Progress;
            }
            UpdateCar();
            UpdateLine();
            UpdatePercent();
            UpdatePoint();
            yield return null;
        }
        progress = 1;
        UpdateCar();
        UpdateLine();
        UpdatePercent();
        UpdatePoint();
    }
    /// <summary>
    /// 更新小车
    /// </summary>
    void UpdateCar()
    {
        // Example on the 2D canvas: progress 0.4 places the car 350 units to the right of its
        // start.
        currentPos = startPos + new Vector3(deltaX * progress, 0, 0);
        CarLoad.localPosition = currentPos;
        // Both wheel children turn one degree per frame, whatever the progress.
        CarLoad.GetChild(0).localEulerAngles += new Vector3(0, 0, -1);
        CarLoad.GetChild(1).localEulerAngles += new Vector3(0, 0, -1);
    }
    /// <summary>
    /// 更新Line
    /// </summary>
    void UpdateLine()
    {
        Line.GetChild(0).GetComponent<Image>().fillAmount = progress;
        CityLine.GetChild(0).GetComponent<Image>().fillAmount = progress;
    }
    /// <summary>
    /// 更新百分比
    /// </summary>
    void UpdatePercent()
    {
        // The value is truncated, so 0.999 shows 99% until the final pass sets progress to 1.
        TextPercent.GetComponent<Text>().text = (int)(progress * 100f) + "%";
    }
    /// <summary>
    /// 更新点
    /// </summary>
    void UpdatePoint()
    {
        // timeCount counts up through 21 frames and updates on the next, so the dots change every
        // 22nd frame. The text shows pointCount dots before the increment, cycling through 0, 1, 2
        // and 3 dots.
        if (timeCount > 20)
        {
            pointStr = string.Empty;
            for (int i = 0; i < pointCount; i++)
            {
                pointStr += "·";
            }
            ++pointCount;
            pointCount %= 4;
            TextLoading.GetChild(0).GetComponent<Text>().text = pointStr;
            timeCount = 0;
        }
        else
        {
            ++timeCount;
        }
    }
}
