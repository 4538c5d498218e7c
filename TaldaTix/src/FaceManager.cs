/*
 * Publishes its GameObject in a static field on Awake, hides the share and face objects on Start,
 * and ShowOrNot toggles both together.
 */
using UnityEngine;

public class FaceManager : MonoBehaviour
{
    public static GameObject instance;
    public GameObject objShare;
    public GameObject objFace;

    void Awake()
    {
        instance = this.gameObject;
    }
	void Start () {
        ShowOrNot(false);
	}
    /// <summary>
    /// 展示人脸合成
    /// </summary>
    /// <param name="show"></param>
    public void ShowOrNot(bool show)
    {
        objShare.SetActive(show);
        objFace.SetActive(show);
    }
}
