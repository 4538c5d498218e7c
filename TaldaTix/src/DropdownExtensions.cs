using UnityEngine.UI;

public static class DropdownExtensions
{
    //Count all the items in the dropdown
    //look through them to find the index of the value
    public static int GetDropdownValue(this Dropdown drop, string option)
    {
        // Returns the index of the first option whose text matches exactly, or -1 when none does.
        for (int i = 0; i < drop.options.Count; i++)
        {
            if (drop.options[i].text == option)
            {
                return i;
            }
        }
        return -1;
    }
    //set the existing dropdown value by looking through the options
    public static void SetDropdownValue(this Dropdown drop, string option)
    {
        // The last matching option wins. With no match the value is left unchanged; setting it
        // fires onValueChanged.
        for (int i = 0; i < drop.options.Count; i++)
        {
            if (drop.options[i].text == option)
            {
                drop.value = i;
            }
        }
    }
}
