using UnityEngine;
using UnityEngine.UI;

public class AnimationManager : MonoBehaviour
{
    /// <summary>
    /// 透明度曲线
    /// </summary>
    public AnimationCurve alphaCurve;
    /// <summary>
    /// UI组件
    /// </summary>
    public Graphic graphic;
    /// <summary>
    /// 时间
    /// </summary>
    private float alphaTime;

    void Start ()
    {
        // Falls back to an Image on the same object when no graphic is assigned.
        if (graphic == null)
        {
            graphic = GetComponent<Image>();
        }
	}

    // Update is called once per frame
    void Update()
    {
        // alphaTime is never reset, so the curve runs once from its start unless its wrap mode
        // repeats it; only alpha changes and the RGB are kept.
        alphaTime += Time.deltaTime;
        graphic.color = new Color(
          graphic.color.r,
          graphic.color.g,
          graphic.color.b,
          alphaCurve.Evaluate(alphaTime));
    }
}
