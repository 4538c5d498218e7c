/// <summary>
/// One hint: its text, and what to run when it has closed.
/// </summary>
public class HintMode
{
    public string content;
    public HintCallBack callBack;

    public HintMode(string content, HintCallBack callBack = null)
    {
        this.content = content;
        this.callBack = callBack;
    }
}
