/*
 * Activates a target object when this object's position falls inside a central window of the main
 * camera's viewport, and tracks in-view and out-of-view crossings through isChange and fadeState.
 */
using UnityEngine;

public class ViewActive : MonoBehaviour
{

    public GameObject target;

    float max = 0.8f;
    float min = 0.15f;
    private Color initCol;

    public bool isChange;

    /// <summary>
    /// fadeState is 1 or 2 and records the last crossing: 2 after entering view, 1 after leaving.
    /// This makes each fade method run once per crossing.
    /// </summary>
    int fadeState = 1;

    void Start()
    {
        // Needs target to hold an Image on itself or a descendant, since color is read from
        // whatever FindComponent returns.
        initCol = TransformHelper.FindComponent<UnityEngine.UI.Image>(target.transform).color;
    }

    void Update()
    {
        CheckUpInSight();
        if (!isChange && fadeState == 2)
        {
            ColorFadeOut();
        }
        else if (isChange && fadeState == 1)
        {
            ColorFadeIn();
        }
    }

    void CheckUpInSight()
    {
        var locationOnScreen = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport coordinates run 0 to 1 from the bottom-left; (0.5, 0.5) counts as in view,
        // (0.9, 0.5) does not because x exceeds max 0.8.
        if (locationOnScreen.x < max && locationOnScreen.x > min && locationOnScreen.y < max && locationOnScreen.y > min)
        {
            if (target)
            {
                target.SetActive(true);
                isChange = true;
            }
        }
        else
        {
            if (target)
            {
                // Leaving view clears isChange but leaves target active.
                isChange = false;
            }
        }
    }

    void ColorFadeOut()
    {
        fadeState = 1;
    }

    void ColorFadeIn()
    {
        fadeState = 2;
    }

    void OnDisable()
    {
    }

    void SetDisable()
    {
        target.SetActive(false);
    }
}
