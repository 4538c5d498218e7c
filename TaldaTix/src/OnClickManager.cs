/*
 * Single shared registry that keeps one highlighted OnClick at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnClickManager  {
	private OnClickManager() { }
    static OnClickManager _instance = new OnClickManager();
    public static OnClickManager Instance
    {
        get { return _instance; }
        set { _instance = value; }
    }
    OnClick currentClick;
    public OnClick CurrentClick
    {
        get { return currentClick; }
        set
        {
            // Each listed object turns its outline off and leaves the list. Reselecting the same
            // object removes it and then re-adds it, so its outline stays on.
            for (int i = 0; i < onClickList.Count; i++)
            {
                onClickList[i].OffOutLine();
            }
            value.OpenOutLine();
            currentClick = value;

        }
    }
    /// <summary>
    /// 存储所有的OnClick对象
    /// </summary>
    public List<OnClick> onClickList = new List<OnClick>();
}
