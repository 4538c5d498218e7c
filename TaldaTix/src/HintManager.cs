using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short hint panel: shows a text for showTime seconds, then closes and runs the hint's callback.
/// </summary>
public class HintManager : MonoBehaviour
{
    public static HintManager Instance;

    public Text content;
    public float showTime = 2f;

    private HintCallBack callBack;

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// A new hint replaces the one shown, with its callback, and restarts the time.
    /// </summary>
    public void Show(HintMode mode)
    {
        CancelInvoke("Close");
        content.text = mode.content;
        callBack = mode.callBack;
        gameObject.SetActive(true);
        Invoke("Close", showTime);
    }

    private void Close()
    {
        gameObject.SetActive(false);
        if (callBack != null)
        {
            HintCallBack method = callBack;
            callBack = null;
            method();
        }
    }
}
