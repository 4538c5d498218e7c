/*
 * Recenters the Cardboard view from a gaze-driven button. Entering the button hands it to the
 * shared Circle instance as target with ButtonMethod as callback, and binds click and exit.
 */
using UnityEngine;


public class Recenter : MonoBehaviour {

    public GameObject btn_recenter;

	// Use this for initialization
	void Start () {
        if(btn_recenter==null)
        {
            btn_recenter = gameObject;
        }

        EventTriggerListener_VR.Get(btn_recenter).onEnter = OnEnterMethod;

	}

    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = ButtonMethod;
        EventTriggerListener_VR.Get(go).onClick = ButtonMethod;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
	
	public void ButtonMethod(GameObject go) {
        Cardboard.SDK.Recenter();
	}
}
