/*
 * Tracks a load made of several sources, shows its progress on an optional UI panel, and acts when
 * a named part finishes. Init binds the panel and clears its markers. ControlProgressUpdate starts
 * UpdateProgress, which recomputes overall progress each frame and runs Loading alongside to light
 * the markers. StartLoad and FinishLoad toggle isFinishLoad, which CarSelect and SceneSelect poll
 * before they start a download.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LoadState
{
    /// <summary>
    /// Fraction of the current source already loaded, scaled into one 1/SourceMax slice of
    /// Progress.
    /// </summary>
    public float SingleProgress;
    public float Progress;
    public int SourceIndex;
    public int SourceMax;
    private Transform selectPart;
    /// <summary>
    /// Starts true, so a caller that polls this flag proceeds while no load has been started.
    /// </summary>
    public bool isFinishLoad = true;
    /// <summary>
    /// Keeps ControlProgressUpdate from starting a second UpdateProgress while one is running.
    /// </summary>
    private bool isLoadWorking=false;

    /// <summary>
    /// With a null panel, no UI is touched here, in UpdateProgress or in Loading.
    /// </summary>
    public void Init(Transform select)
    {
        selectPart = select;
        if (selectPart != null)
        {
            selectPart.Find("SliderProcess/Fill/Slider").GetComponent<Image>().fillAmount = Progress;
            selectPart.Find("SliderProcess/Text_Part").GetComponent<Text>().text = SourceIndex + " ";
            Transform loading = selectPart.Find("SliderProcess/Loading");
            for (int i = 0; i < loading.childCount;i++)
            {
               loading.GetChild(i).Find("Mark").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Passing false does nothing; it does not stop an update that is already running.
    /// </summary>
    public void ControlProgressUpdate(bool isStart)
    {
        if (isStart && !isLoadWorking)
        {
            Tool.Instance().StartCustomCoroutine(UpdateProgress());
        }
    }

    public IEnumerator UpdateProgress()
    {
        Progress = 0;
        isLoadWorking = true;
        Tool.Instance().StartCustomCoroutine(Loading());
        while (Progress < 1)
        {
            if (selectPart != null)
            {
                // The UI shows the previous frame's value, because Progress is recomputed after
                // this.
                selectPart.Find("SliderProcess/Fill/Slider").GetComponent<Image>().fillAmount = Progress;
                selectPart.Find("SliderProcess/Text_Part").GetComponent<Text>().text = SourceIndex + " ";
            }
            // Example: SourceIndex 2, SourceMax 4 and SingleProgress 0.5 give 0.5 + 0.5 × 0.25 =
            // 0.625. A SourceMax of 0 yields NaN, which fails the loop test, so the loop ends.
            Progress = SourceIndex / (float)SourceMax + SingleProgress * (1.0f / SourceMax);
            Progress = Progress > 1 ? 1 : Progress;
            yield return null;
        }
        Progress = 1;
        if (selectPart != null)
            selectPart.Find("SliderProcess/Fill/Slider").GetComponent<Image>().fillAmount = 1;
        // All counters are reset so the next load starts from zero, and clearing isLoadWorking
        // also ends the Loading loop.
        SingleProgress = 0;
        Progress = 0;
        SourceIndex = 0;
        SourceMax = 0;
        isLoadWorking = false;
    }

    
    private IEnumerator Loading()
    {
        // Without a panel, parent stays null and the marker loop never runs.
        Transform parent=null;
        int index=-1;
        if(selectPart!=null)
            parent = selectPart.Find("SliderProcess/Loading");
        // Waits one second, lights one marker per second, then clears all markers and repeats
        // while the load works.
        while (isLoadWorking && parent != null)
        {
             
                if (index == -1)
                {
                    index++;
                    yield return new WaitForSeconds(1);
                }
                else if (index < parent.childCount)
                {
                    parent.GetChild(index++).Find("Mark").gameObject.SetActive(true);
                    yield return new WaitForSeconds(1);
                }
                else
                {
                    // This branch does not yield, so the next pass at index -1 supplies the
                    // one-second pause.
                    for (int i = 0; i < parent.childCount; i++)
                    {
                        parent.GetChild(i).Find("Mark").gameObject.SetActive(false);
                    }
                    index = -1;
                }
        }
    }

    /*要加载部分开始验证加载*/
    public void StartLoad(string _asset)
    {
        // Marks a load as in progress; none of the asset branches adds anything else.
        isFinishLoad=false;
        if (_asset == "ARtool")
        {
        }
        else if (_asset == "car")
        {
        }
        else if (_asset == "VRtool")
        {
          
        }
        else if (_asset == "Movietool")
        {
           
        }
    }

    /*要加载部分加载完毕*/
    public void FinishLoad(string _asset)
    {
        // Releasing the flag first lets waiting downloads go ahead before the scene changes.
        isFinishLoad = true;
        if (_asset == "ARtool")
        {
            MySceneManager.Instance().ChangeScene(MySceneName.AR, false);
        }
        else if (_asset == "car")
        {
            // The guide object is shown or hidden according to GlobalControl.newDown.
            ENV_AR.Instance().Newbieguide.SetActive(GlobalControl.newDown);
        }
        else if (_asset == "VRtool")
        {

            MySceneManager.Instance().ChangeScene(MySceneName.VR, false);
        }
        else if (_asset == "Movietool")
        {

            MySceneManager.Instance().ChangeScene(MySceneName.Movie, false);
        }
    }

    public void AddLoadingScene()
    {
        // The key joins AppMode and AppModeNote, and the indexer throws KeyNotFoundException if
        // that key is absent.
        if (LoadSourceManager.Instance().IsCheckedSourceDic[GlobalControl.AppMode + GlobalControl.AppModeNote])
        {
            SceneManager.LoadScene("Loading");
        }
    }



    public void WWWLoad()
    {
    }
    public void LocalLoad()
    {
    }
}
