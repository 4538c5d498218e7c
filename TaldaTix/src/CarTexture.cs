/*
 * Applies the texture picked by the current car's CarRotateComponent to this mesh. Init must run
 * before ActiveImg or RotateChangeTexture. Both index carTexs with component.texOrder and do
 * nothing when that index is past the end.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 车漆与脚标贴图挂载
/// </summary>
public class CarTexture : MonoBehaviour
{
    public Texture[] carTexs;
    public Dictionary<string, Texture[]> texsDic;
    public TextureTypeEnum TextureType;
    private CarRotateComponent component;

    void Start()
    {
        texsDic = new Dictionary<string, Texture[]>();
        // Runs once at Start; objects of other types stay hidden until ActiveImg(true) turns them
        // on.
        if (TextureType != TextureTypeEnum.ColorImage && TextureType != TextureTypeEnum.EmissionImage)
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 获取颜色选择脚本
    /// </summary>
    public void Init()
    {
        component = MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>();
    }

    /// <summary>
    /// 激活脚标贴图
    /// </summary>
    /// <param name="isActive">If set to <c>true</c> is active.</param>
    public void ActiveImg(bool isActive)
    {
        gameObject.SetActive(isActive);
        if (isActive && component.texOrder < carTexs.Length)
        {
            GetComponent<MeshRenderer>().material.mainTexture = carTexs[component.texOrder];
        }
    }

    /// <summary>
    /// 颜色选择脚本点击方法
    /// </summary>
    public void RotateChangeTexture()
    {
        if (component.texOrder < carTexs.Length)
        {
            // renderer.material works on this renderer's own material instance, while the emission
            // map below is written to sharedMaterial and so reaches every renderer sharing that
            // material.
            GetComponent<MeshRenderer>().material.mainTexture = carTexs[component.texOrder];
        }
        if (TextureType == TextureTypeEnum.EmissionImage && component.texOrder < carTexs.Length)
        {
            GetComponent<MeshRenderer>().sharedMaterial.SetTexture(Shader.PropertyToID("_EmissionMap"), carTexs[component.texOrder]);
        }
    }

    void OnDestroy()
    {
        carTexs = null;
        texsDic = null;
    }
}
