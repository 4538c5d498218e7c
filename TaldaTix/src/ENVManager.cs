/*
 * Keeps one active scene environment and swaps it, clearing the old one before initialising the
 * new one.
 */
using UnityEngine;

public class ENVManager {
    private static ENVManager instance;

    public ENVBase CurrentManager;

    private ENVManager() { }

    public static ENVManager Instance()
    {
        if (instance == null)
        {
            instance = new ENVManager();
        }
        return instance;
    }

    /// <summary>
    /// 改变场景环境
    /// </summary>
    /// <param name="env"></param>
    public void ChangeEnv(ENVBase env)
    {
        if (CurrentManager != null)
        {
            CurrentManager.Clear();
        }
        CurrentManager = env;
        // A null env throws here, after CurrentManager has already been set to null.
        CurrentManager.Init();
    }
}
