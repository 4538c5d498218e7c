/*
 * Extension helpers for finding and switching toggles within a Unity ToggleGroup.
 */
using UnityEngine; 
using UnityEngine.UI;

public static class ToggleGroupExtensions
{
    public static Toggle GetActiveToggle(this ToggleGroup group)
    {
        // Returns the first toggle that ActiveToggles yields, or null when none is on.
        foreach (Toggle toggle in group.ActiveToggles())
        {
            return toggle;
        }
        return null;
    }

    public static Toggle GetToggle(this ToggleGroup group, string name)
    {
        Toggle[] toggles = group.GetComponentsInChildren<Toggle>();
        for(int i=0,imax = toggles.Length; i < imax; ++i)
        {
            if(toggles[i].name == name)
            {
                return toggles[i];
            }
        }
        // When no child toggle's name matches, the first child toggle is returned instead.
        return toggles[0];
    }
    public static Toggle GetToggle(this ToggleGroup group,int index)
    {
        return null;
    }


    public static void SetToggleActive(this ToggleGroup group, Toggle toggle)
    {
        // Clearing every toggle first means that a null argument leaves the group with none on.
        group.SetAllTogglesOff();
        if(toggle != null)
        {
            toggle.isOn = true;
        }
    } 

    public static bool HasToggleActive(this ToggleGroup group)
    {
       return false;

    }
}
