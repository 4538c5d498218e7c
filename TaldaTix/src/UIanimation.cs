using UnityEngine;

/// <summary>
/// Each constructor only starts iTween tweens on go and keeps no state, so the instance is not
/// needed afterwards.
/// </summary>
public class UIanimation
{
    /// <summary>
    /// Initializes a new instance of the <see cref="UIanimation"/> class.
    /// </summary>
    /// <param name="go">The go.</param>
    /// <param name="_vector">The _vector.</param>
    public UIanimation(GameObject go, string _vector)
    {
        // _vector is used as an iTween hash key, so "x", "y" or "z" makes that axis grow from 0 to
        // its current scale over 0.5 s.
        iTween.ScaleFrom(go, iTween.Hash(_vector, 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuart));
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UIanimation"/> class.
    /// </summary>
    /// <param name="go">The go.</param>
    /// <param name="_from_Color_a">The _from_ color_a.</param>
    public UIanimation(GameObject go, int _from_Color_a)
    {
        // Fades alpha from _from_Color_a to the current colour after a 0.1 s delay.
        iTween.ColorFrom(go, iTween.Hash("a", _from_Color_a, "time", 0.5f, "delay", 0.1f));
    }

    public UIanimation(GameObject go, float offset, int _from_Color_a)
    {
        // The move and the fade share a one-second loop, so both restart together. Each pass runs
        // from local y = offset back to the current position.
        iTween.MoveFrom(go, iTween.Hash("y", offset, "islocal", true, "time", 1f, "easetype", iTween.EaseType.linear , "looptype", iTween.LoopType.loop));
        iTween.ColorFrom(go, iTween.Hash("a", _from_Color_a, "time", 1f, "delay", 0f, "looptype", iTween.LoopType.loop));
    }
    public UIanimation(GameObject go, float offset, int _from_Color_a,iTween.LoopType type)
    {
        iTween.MoveFrom(go, iTween.Hash("y", offset, "islocal", true, "time", 1f, "easetype", iTween.EaseType.linear, "looptype", type));
        iTween.ColorFrom(go, iTween.Hash("a", _from_Color_a, "time", 1f, "delay", 0f, "looptype", type));
    }
    /// <summary>
    /// Flies go in from oriPos's world position while it grows from zero scale; both take 0.3 s.
    /// </summary>
    public UIanimation(GameObject go, Transform oriPos)
    {
        iTween.MoveFrom(go, iTween.Hash("position", oriPos.position, "islocal", false ,"time", 0.3f, "easetype", iTween.EaseType.easeInOutQuart));
        iTween.ScaleFrom(go, iTween.Hash("x", 0,"y", 0,"z", 0, "time", 0.3f, "easetype", iTween.EaseType.easeInOutQuart));
        Debug.Log(oriPos.position);
    }
}
