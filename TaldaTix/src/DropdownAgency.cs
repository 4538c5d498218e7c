/*
 * Dropdown that keeps the dealer records behind its options and, each time its list opens, writes
 * each dealer's address into the list rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class DropdownAgency : Dropdown
{
    /// <summary>
    /// Parallel to the options: allAgency[i] belongs to option i, with index 0 standing for the
    /// placeholder.
    /// </summary>
    public SSSSInfo[] allAgency;
    public SSSSInfo currentAgency = null;

    public void Start()
    {
    }
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // base.OnPointerClick builds the list rows, so FillItem must run after it.
        FillItem();
    }

    private void FillItem()
    {
        DropdownItem[] dItems = GetComponentsInChildren<DropdownItem>();
        for (int i = 0; i < dItems.Length; i++)
        {
            Transform t = dItems[i].transform;
            // Row 0 is the placeholder and gets no address. Row i shows allAgency[i], the dealer
            // of option i.
            if (i == 0)
            {
                t.Find("Address").GetComponent<Text>().text = string.Empty;
                continue;
            }
            t.Find("Address").GetComponent<Text>().text = allAgency[i].address;
        }
    }
}
