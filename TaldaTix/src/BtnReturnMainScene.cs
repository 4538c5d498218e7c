/*
 * Makes its own GameObject raycast-clickable; a click asks MySceneManager to go to lastSceneName,
 * loading that Unity scene as well.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnReturnMainScene : MonoBehaviour {
    [HideInInspector]
    public GameObject BtnReturn;
    void Start () {
        BtnReturn = this.gameObject;
        EventTriggerListener.Get(BtnReturn).onClick = ClickReturnScene;
        gameObject.GetComponent<Image>().raycastTarget = true;
    }

    private void ClickReturnScene(GameObject go)
    {
        // isLoad true also loads the Unity scene by name, after the current scene's OnExit has
        // run.
        MySceneManager.Instance().ChangeScene(MySceneManager.Instance().lastSceneName,true);
    }
}
