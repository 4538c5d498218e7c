using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Elastic fold of the panel a button (or menu) opens: gridParent stretches out along x to its
/// full width, overshooting a little, and folds back to nothing. gp is the panel's grid, which
/// lays the panel out only while it is unfolded.
/// </summary>
public class UIElasticityEffect : MonoBehaviour
{
    public Transform gridParent;
    public GridLayoutGroup gp;

    private const float time = 0.3f;
    /// <summary>
    /// Overshoot of the back easing: about 10 % past the end.
    /// </summary>
    private const float back = 1.70158f;

    /// <summary>
    /// Starts folded, without animation, so a panel being filled is not seen.
    /// </summary>
    public void Init()
    {
        StopAllCoroutines();
        gridParent.localScale = new Vector3(0f, 1f, 1f);
    }

    /// <summary>
    /// Back to the unfolded rest state, where the panel can be measured and placed.
    /// </summary>
    public void ResetState()
    {
        StopAllCoroutines();
        gridParent.localScale = Vector3.one;
    }

    public void Open()
    {
        gp.enabled = true;
        StopAllCoroutines();
        StartCoroutine(Stretch(1f));
    }

    public void Close()
    {
        StopAllCoroutines();
        StartCoroutine(Stretch(0f));
    }

    /// <summary>
    /// Opening overshoots the full width and settles back; folding first widens a little, then
    /// folds. The scale never goes below 0.
    /// </summary>
    private IEnumerator Stretch(float target)
    {
        float start = gridParent.localScale.x;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            float k = t / time;
            float m = k - 1f;
            float e = target > start ? 1f + (back + 1f) * m * m * m + back * m * m
                                     : (back + 1f) * k * k * k - back * k * k;
            gridParent.localScale = new Vector3(start + (target - start) * e, 1f, 1f);
            yield return null;
        }
        gridParent.localScale = new Vector3(target, 1f, 1f);
        if (target == 0f)
        {
            gp.enabled = false;
        }
    }
}
