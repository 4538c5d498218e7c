/*
 * Keeps one SceneBase object per MySceneName and tracks the current and previous scene. Init
 * registers all five scenes, then enters the requested one. ChangeScene runs the old scene's
 * OnExit, optionally loads the Unity scene by name, swaps currentScene, and runs the new scene's
 * OnEnter. UpdateScene and ClearScene forward to whichever scene is current, doing nothing when it
 * is null.
 */
using System.Collections.Generic;
using UnityEngine;
using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

/// <summary>
/// 场景管理类
/// </summary>
public class MySceneManager
{
    /// <summary>
    /// MySceneManager 单例
    /// </summary>
    static MySceneManager instance = null;

    /// <summary>
    /// 存储场景的字典
    /// </summary>
    private Dictionary<MySceneName, SceneBase> sceneDic;

    /// <summary>
    /// 上一场景名称
    /// </summary>
    public MySceneName lastSceneName;

    /// <summary>
    /// 当前场景
    /// </summary>
    public SceneBase currentScene;

    /// <summary>
    /// 私有的无参构造函数
    /// </summary>
    private MySceneManager()
    {
        // The dictionary exists from construction on, so AddScene and ChangeScene can be called
        // right after Instance().
        sceneDic = new Dictionary<MySceneName, SceneBase>();
    }

    /// <summary>
    /// 获取场景管理对象
    /// </summary>
    /// <returns></returns>
    public static MySceneManager Instance()
    {
        if (instance == null)
        {
            // The instance is created lazily on first access, with no locking.
            instance = new MySceneManager();
        }
        return instance;
    }

    /// <summary>
    /// 初始化场景管理器
    /// </summary>
    /// <param name="name"></param>
    public void Init(MySceneName name)
    {
        // AddScene skips names already present, so calling Init again keeps the existing scene
        // objects and only changes scene.
        AddScene<MainScene>(MySceneName.MainScene);
        AddScene<MainScene_PICO>(MySceneName.MainScene_PICO);
        AddScene<ARScene>(MySceneName.AR);
        AddScene<VRScene>(MySceneName.VR);
        AddScene<MovieScene>(MySceneName.Movie);

        ChangeScene(name);
    }

    /// <summary>
    /// 添加场景
    /// </summary>
    /// 
    /// <param name="sceneName"></param>
    public void AddScene<T>(MySceneName sceneName) where T : SceneBase, new()
    {
        if (sceneDic.ContainsKey(sceneName))
        {
            return;
        }
        // The SceneName assigned here is what OnEnter and OnExit later use in their report
        // strings.
        sceneDic[sceneName] = new T();
        sceneDic[sceneName].SceneName = sceneName;
    }

    /// <summary>
    /// 移除场景
    /// </summary>
    /// <param name="sceneName"></param>
    public void RemoveScene(MySceneName sceneName)
    {
        if (!sceneDic.ContainsKey(sceneName))
        {
            return;
        }
        sceneDic.Remove(sceneName);
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="sceneName"></param>
    /// <param name="isLoad">是否要加载场景，当采用Application.LoadLevel()时，需要加载场景</param>
    /// <returns></returns>
    public SceneBase ChangeScene(MySceneName sceneName, bool isLoad = false)
    {
        // Unregistered names fall through to return null without touching currentScene or
        // lastSceneName.
        if (sceneDic.ContainsKey(sceneName))
        {
            // 如果有当前场景
            if (currentScene != null)
            {
                // 相同则不进行切换操作
                if (currentScene.SceneName == sceneName)
                {
                    // Asking for the current scene returns it without any exit or enter, even when
                    // isLoad is true.
                    return currentScene;
                }
                // 记录上一场景名
                lastSceneName = currentScene.SceneName;

                //场景离开操作
                currentScene.OnExit();

                // 加载场景
                if (isLoad)
                {
                    // OnExit has already run, and LoadScene only takes effect in a later frame, so
                    // the new scene's OnEnter below still sees the old Unity scene active.
                    UnitySceneManager.LoadScene(sceneName.ToString()); 
                }

                // 更改场景
                currentScene = sceneDic[sceneName];

                // 进入场景操作
                currentScene.OnEnter();
                return currentScene;
            }
            else 
            { // 加载场景
                // On first entry there is nothing to exit, and lastSceneName keeps its default
                // value.
                if (isLoad)
                {
                    UnitySceneManager.LoadScene(sceneName.ToString());
                }

                // 更改场景
                currentScene = sceneDic[sceneName];

                // 进入场景操作
                currentScene.OnEnter();
                return currentScene;
            }
                
        }
        return null;
    }

    /// <summary>
    /// 场景更新
    /// </summary>
    public void UpdateScene()
    {
        if (currentScene != null)
        {
            currentScene.OnUpdate();
        }
    }

    public void ClearScene()
    {
        if (currentScene != null)
        {
            currentScene.OnClear();
        }
    }
}
