/// <summary>
/// Tables read by DataManager; the name is the table's asset name.
/// </summary>
public enum DataConvertType
{
    CarType
}
