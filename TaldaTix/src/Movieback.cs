/*
 * Back button for the movie scene. Gaze arms Circle with the return handler, and the same handler
 * serves clicks; it reloads the scene stored as lastSceneName.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Movieback : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        EventTriggerListener_VR.Get(gameObject).onEnter = OnEnterMethod;
    }
    private void OnEnterMethod(GameObject go)
    {
        Circle.instance.temp = go;
        Circle.instance.callBack = OnGameobjectEnter;
        EventTriggerListener_VR.Get(go).onClick = OnGameobjectEnter;
        EventTriggerListener_VR.Get(go).onExit = Circle.instance.OnExitMethod;
    }
    private void OnGameobjectEnter(GameObject go)
    {
        MySceneManager.Instance().ChangeScene(MySceneManager.Instance().lastSceneName, true);
    }



}
