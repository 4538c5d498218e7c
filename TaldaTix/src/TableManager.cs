/*
 * Lazily created singleton that holds the car node, car type and scene usage tables keyed by
 * string. InitTable must run before ClearTable or FindData, since the dictionaries stay null until
 * then.
 */
using System.Collections.Generic; 

public class TableManager 
{
    #region 单例
    private static TableManager instance;

    private TableManager() { }

    public static TableManager Instance()
    {
        if (instance == null)
        {
            instance = new TableManager();
        }
        return instance;
    }

    #endregion

    #region Table Dictionary
    public Dictionary<string, CarNodeTable> CarNodeTableDic;
    public Dictionary<string, CarType> CarTypeDic;
    public Dictionary<string, string> SceneUsageDic; 
#endregion 
     
    /// <summary> 
    /// 构造函数 
    /// </summary> 
    public void InitTable() 
    { 
        CarNodeTableDic = new Dictionary<string, CarNodeTable>();
        CarTypeDic = new Dictionary<string, CarType>(); 

        SceneUsageDic = new Dictionary<string, string>();
    }

    public void ClearTable()
    {
        CarNodeTableDic.Clear();
        CarTypeDic.Clear();

        SceneUsageDic.Clear();
    }

    /// <summary> 
    /// 根据Key查所需数据 
    /// </summary> 
    /// <typeparam name="T"></typeparam> 
    /// <param name="key"></param> 
    /// <returns></returns> 
    public T FindData<T>(string key) where T : DatasBase 
    { 
        var carNodeEnumerator = CarNodeTableDic.GetEnumerator();
        carNodeEnumerator.MoveNext();

        if (carNodeEnumerator.Current.Value is T) 
        {             
            foreach (string tem in CarNodeTableDic.Keys) { if (CarNodeTableDic.ContainsKey(key)) { return CarNodeTableDic[key] as T; } } 
        }

        var carTypeEnumerator = CarTypeDic.GetEnumerator();
        carTypeEnumerator.MoveNext();

        if (carTypeEnumerator.Current.Value is T)
        {
            foreach (string tem in CarTypeDic.Keys) { if (CarTypeDic.ContainsKey(key)) { return CarTypeDic[key] as T; } }
        }
         
        return null; 
    }
}
