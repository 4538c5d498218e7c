/*
 * Fades and pulses a UI graphic by sampling two curves against time since start, keeping the
 * graphic's RGB and changing only its alpha and uniform scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationManager_VR : MonoBehaviour
{
    public AnimationCurve alphaCurve;
    public AnimationCurve scaleCurve;
    public Graphic graphic;
    public float alphaTime;

    private void Start()
    {
        if (graphic == null)
        {
            graphic = GetComponent<Image>();
        }
        if (graphic == null)
        {
            graphic = GetComponent<Text>();
        }
    }
    private void Update()
    {
        alphaTime += Time.deltaTime;
        graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, alphaCurve.Evaluate(alphaTime));
        // Scale is the curve value plus one: 0 keeps unit size, 0.5 gives 1.5.
        transform.localScale = new Vector3(scaleCurve.Evaluate(alphaTime) + 1, scaleCurve.Evaluate(alphaTime) + 1, scaleCurve.Evaluate(alphaTime) + 1);

    }
}
