/// <summary>
/// One review row.
/// </summary>
public class EvaluateInfo
{
    /// <summary>
    /// Two strings per review row, held as given and not checked.
    /// </summary>
    public string info;
    public string text;

    public EvaluateInfo(string info, string text)
    {
        this.info = info;
        this.text = text;
    }
}

/// <summary>
/// Wraps the review rows in one array field, so a whole list reads as a single object.
/// </summary>
public class EvaluateListInfo
{
    public EvaluateInfo[] evaluateList;
}
