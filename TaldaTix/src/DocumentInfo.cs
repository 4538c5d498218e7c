/// <summary>
/// A document text: head and content.
/// </summary>
public class DocumentInfo
{
    public string Head;
    public string Content;

    public DocumentInfo(string head, string content)
    {
        Head = head;
        Content = content;
    }
}

/// <summary>
/// Feature switches; "1" means open.
/// </summary>
public class Permission
{
    public string testDrive;
    public string agency;
}
