/*
 * When enabled, hides every node in list and shrinks the third to zero scale; when disabled, shows
 * them and restores unit scale, unless inCar is active.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 控制任务礼包 icoinBox上节点动画
/// </summary>
public class BoxAn : MonoBehaviour {

    //表情动画节点
    public List<GameObject> list;

    public GameObject inCar;

    private BtnWatchMode btnWatchMode;

	void OnEnable () {
        //进入先播放动画
        Change(true);
	}
	
	void OnDisable () {
        Change(false);
	}

    void Start()
    {
        btnWatchMode = ENV_VR.Instance().ModeCanvas.GetComponent<BtnWatchMode>();
    }

    void Change(bool isAn)
    {
        //如果在车内。不用播放动画
        if (inCar.activeInHierarchy)
        {
            // An early return leaves the nodes in whatever state the previous call set.
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            // Passing isAn as true hides each node; false shows it.
            list[i].SetActive(!isAn);
        }

        //第三个节点需要改变大小
        if (isAn)
        {
            // list needs at least three entries, or index 2 throws.
            list[2].GetComponent<RectTransform>().localScale = Vector3.zero;
        }
        else
        {
            list[2].GetComponent<RectTransform>().localScale = Vector3.one;
        }
    }
}
