/// <summary>
/// One hot point row. localPath is the folder (under the mode's data folder) holding its picture.
/// </summary>
public class HotPointInfo
{
    public string name;
    public string localPath;
    public string carTitle;
    public string hotPointTitle;
    public string content;
    public string sourceType;
    public string part;
    public string number;
    public string version;

    public HotPointInfo(string name, string localPath, string carTitle, string hotPointTitle, string content, string sourceType, string part, string number, string version)
    {
        this.name = name;
        this.localPath = localPath;
        this.carTitle = carTitle;
        this.hotPointTitle = hotPointTitle;
        this.content = content;
        this.sourceType = sourceType;
        this.part = part;
        this.number = number;
        this.version = version;
    }
}

public class HotPointListInfo
{
    public HotPointInfo[] hotPoint;
}
