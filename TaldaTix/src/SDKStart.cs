/*
 * Persistent bootstrap: survives scene loads, checks network state, starts the scene manager on
 * MainScene, and ticks the current scene every frame.
 */
using UnityEngine;

public class SDKStart : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        Tool.Instance().NetWorkState();
        MySceneManager.Instance().Init(MySceneName.MainScene);

    }

    void Update()
    {
        // 定时更新场景
        MySceneManager.Instance().UpdateScene();

    }
}
