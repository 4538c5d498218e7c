using UnityEngine;

/// <summary>
/// One modify option: its list window and its menu button.
/// </summary>
public class ModifyData
{
    public string name;
    public Transform window;
    public Transform btn;

    public ModifyData(string name, Transform window)
    {
        this.name = name;
        this.window = window;
    }
}
