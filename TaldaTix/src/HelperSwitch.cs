/*
 * Toggles between this object and the panels in otherPanel, so only one side is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelperSwitch : MonoBehaviour {

    public List<GameObject> otherPanel;


    void Start()
    {
        // Starting with the helper shown hides the other panels.
        switchPanel(true);
    }

    public void switchPanel(bool isOpenHelper)
    {
        for (int i = 0; i < otherPanel.Count; i++)
        {
            otherPanel[i].SetActive(!isOpenHelper);
        }
        this.gameObject.SetActive(isOpenHelper);
    }

}
