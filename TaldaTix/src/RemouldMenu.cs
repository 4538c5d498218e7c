using System.Collections.Generic;

/// <summary>
/// 改装菜单: the hub options of the current car, filled by RemouldItemButton.Init and emptied by
/// CarBase_AR.InitHub before they are built again.
/// </summary>
public class RemouldMenu
{
    public static List<RemouldItemButton> list = new List<RemouldItemButton>();
}
