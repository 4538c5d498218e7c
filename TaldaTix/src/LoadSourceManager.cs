/*
 * Lazily created singleton that owns the active LoadSourceBase and the per-mode flags recording
 * which sources JudgeCheck has already handled. Init resets those flags and loads, from Resources,
 * the tables, the documents, the media info for the app id and the permissions.
 */
using System.Collections.Generic;
using UnityEngine;


public class LoadSourceManager
{
    private LoadSourceManager()
    {
        IsCheckedSourceDic = new Dictionary<string, bool>();
    }

    #region 静态私有
    private static LoadSourceManager instance;
    #endregion

    #region 静态公有
    public static LoadSourceManager Instance()
    {
        if (instance == null)
        {
            instance = new LoadSourceManager();
        }
        return instance;
    }
    #endregion

    #region 成员变量
    public LoadSourceBase CurrentLoadSource;  
    public Dictionary<string, bool> IsCheckedSourceDic;
    #endregion

    #region 成员方法
    public void Init()
    {
        GlobalControl.newDown = false;

        IsCheckedSourceDic.Clear();
        TableManager.Instance().InitTable();
        var doc = Resources.Load("Documents").ToString();
        XmlToObj.XmlToDocumentInfo(doc);
        var mediaStr = Resources.Load(GlobalControl.appId).ToString();
        XmlToObj.MediaInfo(mediaStr);

        var permission = Resources.Load("Permission").ToString();
        GlobalControl.permission = XmlToObj.XmlToPermission(permission);
    }


    public LoadSourceBase ChangeLoadSource<T>() where T : LoadSourceBase,new()
    {
        // IsAllowRefresh carries over only when the new loader is the same type as the old one;
        // otherwise it resets to -1. It is applied after Init, so it overrides any value Init
        // sets.
        int _isAllowRefresh = -1;
        if (CurrentLoadSource != null && CurrentLoadSource is T)
        {
            _isAllowRefresh = CurrentLoadSource.IsAllowRefresh;
        }
        if(CurrentLoadSource != null)
        {
            CurrentLoadSource.ClearSourceDics();
        }
       
        CurrentLoadSource = new T();
        CurrentLoadSource.SourceManager = this;
        CurrentLoadSource.Init();
        CurrentLoadSource.IsAllowRefresh = _isAllowRefresh;
        return CurrentLoadSource;
    }

    public void ClearLoadSource()
    {
        if(CurrentLoadSource != null)
        {
            CurrentLoadSource.ClearSourceDics();
        }
        
        // Clearing the flags lets JudgeCheck run again for every mode.
        CurrentLoadSource = null;
        IsCheckedSourceDic.Clear();
    }
    #endregion
}
