/*
 * Car node table row: column 0 is skipped, and columns 1 to 4 give id, key, parent name and path.
 */
using UnityEngine;

public class CarNodeTable : DatasBase
{
    public int Id;
    public string KeyName;
    public string ParentName;
    public string NodePath;

    public CarNodeTable(string[] str)
    {
        Id = int.Parse(str[1]);
        KeyName = str[2];
        ParentName = str[3];
        NodePath = str[4];
    }
}
