/*
 * Toggle extension that asks a null group whether any toggle is active.
 */
using UnityEngine;
using UnityEngine.UI;
public static class ToggleExtensions
{
    public static void CheckGroupHasActive(this Toggle toggle)
    {
        ToggleGroup toggleGroup = null;
        toggleGroup.HasToggleActive();
    }
}
