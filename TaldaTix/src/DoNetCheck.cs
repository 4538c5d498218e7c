/*
 * Checks network reachability, records the result in GlobalControl.NetSelect and starts the
 * GetBaseData coroutine through Tool; subclasses override that coroutine to load data. Only4GAlert
 * builds a mobile-data warning from a per-platform list of download sizes and shows it through
 * AlertUI. UseWifi and Use4G are empty hooks here.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class DoNetCheck
{
    /// <summary>
    /// Codes NetSelect as 0 for no network, 1 for a local network (WiFi) and 2 for carrier data.
    /// The offline and online branches both start the same coroutine, and the value returned is the
    /// one stored.
    /// </summary>
    public int NetWorkState()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)               //无网络
        {
            GlobalControl.NetSelect = 0;
            NoNet();
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)//WIFI
        {
            GlobalControl.NetSelect = 1;
            HaveNet();
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)//4G
        {
            GlobalControl.NetSelect = 2;
            HaveNet();
        }
        return GlobalControl.NetSelect;
    }

    protected virtual void UseWifi()
    {

    }

    protected virtual void Use4G()
    {

    }

    protected virtual void NoNet()
    {
        Tool.Instance().StartCustomCoroutine(GetBaseData());
    }

    protected virtual void HaveNet()
    {
        Tool.Instance().StartCustomCoroutine(GetBaseData());
    }

    protected virtual IEnumerator GetBaseData()
    {
        yield return null;
    }

    public void Only4GAlert()
    {
        string fileSizeAll=string.Empty;
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            fileSizeAll = GlobalControl.loadFileSizeIOS;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            fileSizeAll = GlobalControl.loadFileSizeAndroid;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            fileSizeAll = GlobalControl.loadFileSizeAndroid;
        }
        // The size string is split on ';' into entries, and the last entry containing AppMode is
        // kept. Its part after ':' then becomes the size in megabytes, so an entry "X:120" gives
        // "120M". If no entry matches, the whole string is split on ':'.
        string[] fileSizeArray = fileSizeAll.Split(';');
        for (int i = 0; i < fileSizeArray.Length; i++)
        {
            if (fileSizeArray[i].Contains(GlobalControl.AppMode))
            {
                fileSizeAll = fileSizeArray[i];
            }
        }
        fileSizeArray = fileSizeAll.Split(':');
        fileSizeAll = fileSizeArray[1] + "M";
        fileSizeAll = GlobalControl.DocumentDic["Only4G"].Head + fileSizeAll + GlobalControl.DocumentDic["Only4G"].Content;
        AlertUI.Instance.SetAlert(string.Empty, fileSizeAll, "Only4G", null);
    }
}
