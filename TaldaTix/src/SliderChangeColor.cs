/*
 * Shows the current car colour texture as a vertically filled Image that empties over about one
 * second while OnChangeHandleValue runs as a coroutine. Start makes sure the Image exists and
 * hides it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 滑动条颜色变更
/// </summary>
public class SliderChangeColor : MonoBehaviour
{
    private Image ColorImg;

    void Start()
    {
        ColorImg = GetComponent<Image>();
        if (ColorImg == null)
            ColorImg = gameObject.AddComponent<Image>();
        // The image stays hidden until the coroutine turns it on.
        ColorImg.enabled = false;
    }

    public IEnumerator OnChangeHandleValue()
    {
        Texture t = ENV_VR.Instance().CarTexColor.GetComponent<MeshRenderer>().material.mainTexture;
        Texture2D colorTexture = t as Texture2D;
        // The current car colour texture must be a Texture2D; otherwise colorTexture is null and
        // this throws.
        ColorImg.sprite = Sprite.Create(colorTexture, new Rect(0f, 0f, colorTexture.width, colorTexture.height), new Vector2(0.0f, 0.0f));
        ColorImg.type = Image.Type.Filled;
        ColorImg.fillOrigin = 0;
        ColorImg.fillMethod = Image.FillMethod.Vertical;
        float filla = 1f;
        ColorImg.enabled = true;
        ColorImg.fillAmount = filla;
        while (true)
        {
            // The fill falls by the frame time each frame, so it goes from 1 to 0 in about one
            // second. At 60 fps that is roughly 60 frames.
            filla -= 1 * Time.deltaTime;
            if (filla <= 0)
            {
                // When done, the Image stays enabled with nothing filled.
                ColorImg.fillAmount = 0f;
                break;
            }
            else
            {
                ColorImg.fillAmount = filla;
            }
            yield return null;
        }
    }
}
