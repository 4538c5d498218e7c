/*
 * Supplies text data to LoadSource_AR. GetMapInfoFromNet fills the province and city entries of
 * DicTxt and raises the "Form" step. The GetCarVersion coroutine builds the per-car version table
 * kept on the AR asset-bundle loader.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadSourceTool_ByWWWNormal
{
    LoadSource_AR loadSource;
    public LoadSourceTool_ByWWWNormal(LoadSource_AR ls)
    {
        loadSource = ls;
    }

    public void GetMapInfoFromNet()
    {
        // The map text comes from Resources, and the same text serves both keys.
        string mapText = Resources.Load("Map").ToString();

        loadSource.DicTxt["province"] = mapText;
        loadSource.DicTxt["city"] = mapText;
        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Form"));
       
    }

    public IEnumerator GetCarVersion()
    {
        LoadSource_AR ls = LoadSourceManager.Instance().CurrentLoadSource as LoadSource_AR;

        string url = Application.persistentDataPath + "/" + GlobalControl.AppMode;

        ls.lsTool_ByAB.carVersion = new Dictionary<string, string>();

        if (System.IO.File.Exists(url + "/CarVersion.txt"))
        {
            WWW bundle = new WWW("file:///" + url + "/CarVersion.txt");

            yield return bundle;
            // An error is only logged; parsing goes on with whatever text the request holds.
            if (bundle.error != null)
            {
                Debug.LogError("CarVersion??");
            }

            string[] strs = bundle.text.Split('\n');

            for (int i = 0; i < strs.Length; i++)
            {
                var one = strs[i].Split('\t');
                // Only lines with exactly one tab become entries, keyed by car ID.
                if (one.Length == 2)
                {
                    //key 车型ID version 版本号
                    ls.lsTool_ByAB.carVersion[one[0]] = one[1];
                }
            }
            bundle.Dispose();
        }
        else
        {
            // Without a saved version file, every known car type gets the version "*".
            foreach (var one in TableManager.Instance().CarTypeDic)
            {
                ls.lsTool_ByAB.carVersion[one.Key] = "*";
            }
        }
    }
}
