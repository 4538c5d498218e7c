/*
 * Shows the hotspot info panel in the car views, either as an image with title and description or
 * as a movie. Both show methods place the panel at the hotspot, turn it toward the main camera and
 * hide the in-car or out-car button according to this object's name. They also pause
 * BtnChangeMusic when one exists. When the pointer leaves the panel, it asks VRHotPointManager to
 * close it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 热点显示的静态Logo
/// </summary>
public class IncarCGtexture : MonoBehaviour, IPointerExitHandler
{
    public Image textureImage;                  // 标志
    public Text Description;                    // 热点描述
    public Text CGtext;                         // 标题
    public List<GameObject> listPoint;

    private string path_localsprite;

    private string movieName;

    private BtnChangeMusic btnChangeMusic;

    void Start()
    {
        path_localsprite = "VR/Textures/HotPoint/";
        // This may find nothing, so the show methods check btnChangeMusic before pausing.
        btnChangeMusic = FindObjectOfType<BtnChangeMusic>();
    }

    /// <summary>
    /// 呼出热点静态Logo
    /// </summary>
    /// <param name="_spriteName">Sprite name.</param>
    /// <param name="target">目标点</param>
    public void ShowCGtextureInfo(string _spriteName, Transform target, string title, string description)
    {
        ENV_VR.Instance().AnBoxActive(true);
        Tool.Instance().ChangeHotSpotScale(transform.Find("Image_CG"), 1f, null);

        // The image is loaded from Resources under the hotspot folder by sprite name; when no
        // asset exists there, the Image is disabled so the previous sprite is not shown.
        if (Resources.Load(path_localsprite + _spriteName) != null)
        {
            textureImage.enabled = true;

            Texture2D texture = Resources.Load(path_localsprite + _spriteName) as Texture2D;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            textureImage.sprite = sprite;
        }
        else
        {
            textureImage.enabled = false;
        }

        gameObject.transform.position = target.position;
        CGtext.text = title;
        Description.text = description;

        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.transform.LookAt(Camera.main.transform.position, Vector3.up);//让物体看着我们的眼睛，这个前面是绿色。
        // LookAt points the panel's forward axis at the camera; adding 180 to the yaw and negating
        // the pitch reverses that facing, e.g. (10, 30, 0) becomes (-10, 210, 0).
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x * -1f, transform.eulerAngles.y + 180f, 0f);

        if (transform.name.Equals("CGtexture_outcar"))
        {
            ENV_VR.Instance().ActiveOutCarBtn(false);
        }
        else if (transform.name.Equals("CGtexture_incar"))
        {
            ENV_VR.Instance().ActiveInCarBtn(false);
        }

        if (btnChangeMusic)
        {
            btnChangeMusic.Pause();
        }
    }

    /// <summary>
    /// 呼出影片描述
    /// </summary>
    /// <param name="point"></param>
    /// <param name="movie"></param>
    public void ShowCGMovieInfo(GameObject point, GameObject movie)
    {
        ENV_VR.Instance().AnBoxActive(false);
        Tool.Instance().ChangeHotSpotScale(transform.Find("Image_CG"), 1f, null);

        transform.Find("Image_CG").GetComponent<Image>().enabled = false;

        movie.SetActive(true);
        movieName = point.name;
        Description.text = string.Empty;

        gameObject.transform.position = point.transform.GetChild(0).position;
        gameObject.transform.localEulerAngles = Vector3.zero;
        gameObject.transform.LookAt(Camera.main.transform.position, Vector3.up);//让物体看着我们的眼睛，这个前面是绿色。
        gameObject.transform.eulerAngles = new Vector3(gameObject.transform.eulerAngles.x * -1f, transform.eulerAngles.y + 180f, 0f);

        for (int i = 0; i < listPoint.Count; i++)
        {
            // Zero scale hides every hotspot marker in listPoint while the movie is shown.
            listPoint[i].transform.localScale = Vector3.zero;
        }

        if (transform.name.Equals("CGtexture_outcar"))
        {
            ENV_VR.Instance().ActiveOutCarBtn(false);
        }
        else if (transform.name.Equals("CGtexture_incar"))
        {
            ENV_VR.Instance().ActiveInCarBtn(false);
        }

        if (btnChangeMusic)
        {
            btnChangeMusic.Pause();
        }
    }

    /// <summary>
    /// 触发关闭热点信息框
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        // Called through Unity's IPointerExitHandler when the pointer leaves this object.
        Single<VRHotPointManager>.Instance.OffCG();
    }
}
