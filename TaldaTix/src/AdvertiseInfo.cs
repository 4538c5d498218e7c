/// <summary>
/// One advertisement row.
/// </summary>
public class AdvertiseInfo
{
    public string info;
    public string url;

    public AdvertiseInfo(string info, string url)
    {
        this.info = info;
        this.url = url;
    }
}

/// <summary>
/// Holds the rows as one array; this class never creates it, so it stays null until assigned.
/// </summary>
public class AdvertiseListInfo
{
    public AdvertiseInfo[] advertiseList;
}
