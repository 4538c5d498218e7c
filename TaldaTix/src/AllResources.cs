/*
 * Holds the scene's shared textures and materials behind a static Instance set in Awake. Start
 * takes the AR load source, and one second later ObjPosition applies the Light_1 texture, tweens
 * this object to CamFront and re-enables the main canvas and back button.
 */
using UnityEngine;

public class AllResources : MonoBehaviour
{
    public static AllResources Instance;
    public GameObject imgCanvas;

    public Texture2D main_Texture;
    public Texture2D second_Texture;
    public Texture2D back_Texture;
    public Texture2D[] point;
    public Material carBody;
    public Material[] material;
    public Material cartop;
    public Material[] cartops;
    public Material frontMat;
    public Material backMat;
    LoadSource_AR loadSource;
    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        loadSource = LoadSourceManager.Instance().CurrentLoadSource as LoadSource_AR;
        // Invoke calls the method by its name, so renaming ObjPosition would silently stop it from
        // running.
        Invoke("ObjPosition", 1f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    //调整模型位置
    void ObjPosition()
    {
        Instance.backMat.SetTexture("_MainTex", loadSource.DicTexture["Light_1"]);
        iTween.MoveTo(gameObject, iTween.Hash("position", GameObject.Find("CamFront").transform.position));
        GameObject go = GameObject.Find("MainCanvas");
        if (go != null)
        {
            go.GetComponent<Canvas>().enabled = true;
        }
        go = GameObject.Find("Canvas_SDK/ButtonBacktoapp");
        if (go != null)
        {
            // Undoes the 90-degree X rotation that BackToApp.BackMethod gives this button.
            go.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
    }
}
