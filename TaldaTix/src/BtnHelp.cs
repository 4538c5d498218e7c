/*
 * Opens window_help when this object is clicked. The click works only after a gaze enter has wired
 * the click and exit handlers and handed the object to Circle.instance, and nothing happens if
 * window_help is unassigned.
 */
using UnityEngine;

public class BtnHelp : MonoBehaviour {
    public GameObject window_help;
	void Start () {
        EventTriggerListener_VR.Get(this.gameObject).onEnter = this.OnEnterMethod;
    }

    void OnEnterMethod(GameObject go) 
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }

    private void ButtonMethod(GameObject obj)
    {
        if (window_help != null)
        {
            window_help.SetActive(true);
        }
    }
}
