/*
 * Lazily created singleton that parses tab-separated table text into TableManager dictionaries and
 * does small file jobs. LoadFile reads a table from Resources. AnalyseStr fills CarNodeTableDic or
 * CarTypeDic, and for car types also the AR or VR car manager. A CheckSource event of type "Table"
 * follows, so the loading chain in LoadSource_AR moves on. AnalyseSimpleStr fills SceneUsageDic
 * from two-column text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DataManager
{
    private static DataManager m_Instance;

    private DataManager()
    {
    }

    public static DataManager Instance()
    {
        if (m_Instance == null)
        {
            m_Instance = new DataManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// Joins path and name with "//" and creates an empty file when none exists, so the returned
    /// FileInfo points at an existing file.
    /// </summary>
    public FileInfo CreateOrOpenFile(string path, string name)
    {
        FileInfo fi = new FileInfo(path + "//" + name);
        if (!fi.Exists)
        {
            fi.CreateText().Dispose();
        }

        return fi;
    }

    public void WriteFile(string path, string name)
    {
        FileInfo fi = CreateOrOpenFile(path, name);
        StreamWriter sw = fi.AppendText();

        sw.WriteLine(1);
        sw.Close();
        sw.Dispose();

    }

    public void LoadFile(string path, string name)
    {
        LoadFileBySource(name);
    }

    IEnumerator LoadFileByWWW(string path, string name)
    {
        WWW www = new WWW(path + name + ".txt");
        yield return www;

        AnalyseStr(www.text, name);

        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Table"));

    }

    public void LoadFileBySource(string name)
    {
        // Resources.Load returns a TextAsset whose ToString yields the table text; a missing
        // resource gives null, and ToString then throws.
        string text = Resources.Load(name).ToString();

        AnalyseStr(text, name);

        EventManager.Instance().TriggerListener<CheckSourceEvent>("CheckSource", new CheckSourceEvent("Table"));
    }

    public void AnalyseStr(string txt, string name)
    {
        if (txt != null)
        {
            string[] input = txt.Split('\n');
            List<string> infoList = new List<string>();
            for (int i = 0; i < input.Length; i++)
            {
                infoList.Add(input[i]);
            }

            TableManager tableManager = TableManager.Instance();
            // Rows 0 to 2 are header rows and are skipped; parsing stops at the first empty row,
            // so any rows after a blank line are ignored.
            for (int i = 3; i < infoList.Count; i++)
            {
                if (infoList[i].Equals(string.Empty))
                    break;

                string[] cells = infoList[i].Split('\t');
                int last = cells.Length - 1;
                // Drops the last character of the final cell, which removes the carriage return
                // left when CRLF text is split on '\n'. Example: "x\t5\tA01\tsuv\tm\r" gives cells
                // x, 5, A01, suv, m, so CarType gets Id 5, CarId A01 and CarKind suv, keyed by
                // A01.
                cells[last] = cells[last].Substring(0, cells[last].Length - 1);

                if (name.Equals("CarNodeTable"))
                {
                    // Keyed by column 2; a repeated key overwrites the earlier row.
                    tableManager.CarNodeTableDic[cells[2]] = new CarNodeTable(cells);
                }
                else if (name.Equals("CarType"))
                {
                    tableManager.CarTypeDic[cells[2]] = new CarType(cells);

                    // The car managers read columns 2 to 4, so CarType rows need at least five
                    // cells; any other app mode fills only CarTypeDic.
                    if (GlobalControl.AppMode.Equals("AR"))
                    {
                        MyCarManager_AR.Instance().CarDic[cells[2]] = new CarBase_AR(cells[2], cells[3], cells[4]);
                    }
                    else if (GlobalControl.AppMode.Equals("VR"))
                    {
                        MyCarManager_VR.Instance().CarDic[cells[2]] = new CarBase_VR(cells[2], cells[3], cells[4]);
                    }
                }
            }
        }
    }

    public void AnalyseSimpleStr(string txt, string name)
    {
        if (txt != null)
        {
            string[] input = txt.Split('\n');
            List<string> infoList = new List<string>();
            for (int i = 0; i < input.Length; i++)
            {
                infoList.Add(input[i]);
            }

            TableManager tableManager = TableManager.Instance();
            // Unlike AnalyseStr, this starts at row 0 and keeps any trailing carriage return in
            // the second cell.
            for (int i = 0; i < infoList.Count; i++)
            {
                if (infoList[i].Equals(string.Empty))
                    break;

                string[] cells = infoList[i].Split('\t');
                if (name.Equals("SceneSelect"))
                {
                    tableManager.SceneUsageDic[cells[0]] = cells[1];
                }
            }
        }
    }

    public void DeleteFile(string path, string name)
    {
        File.Delete(path + "//" + name);
    }
}
