// Stand-in for the iTween tweening library: a tween is an iTween component on the target that moves, scales, fades or shakes it in Update.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Launch destroys any tween of the same kind on the object, adds a new component with settings
/// from args, and for From tweens applies the start at once. Update waits out the delay, sets the
/// ends on first use, eases elapsed/time into position, scale, UI alpha or a damped random turn,
/// and removes the component at the end unless it loops.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only these four ease types exist here, where iTween has many more.
    /// </summary>
    public enum EaseType { easeInOutQuart, easeOutQuint, easeOutExpo, linear }

    public enum LoopType { none, loop, pingPong }

    static readonly System.Random random = new System.Random();

    string type;
    bool isFrom;
    Hashtable args;
    float time = 1f;
    float delay;
    float elapsed;
    EaseType easeType = EaseType.easeOutExpo;
    LoopType loopType = LoopType.none;
    bool isLocal;
    bool prepared;
    bool reverse;

    Vector3 from, to;
    Graphic[] graphics;
    float[] fromAlpha, toAlpha;
    Quaternion startRotation;
    Space space = Space.World;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i].ToString().ToLower()] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", false, args); }

    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, "move", true, args); }

    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", false, args); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, "scale", true, args); }

    public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, "color", true, args); }

    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", false, args); }

    static void Launch(GameObject target, string type, bool isFrom, Hashtable args)
    {
        // A new tween of a kind replaces the one of that kind already running on the target.
        foreach (iTween old in target.GetComponentsInChildren<iTween>())
        {
            if (old.gameObject == target && old.type == type)
            {
                old.enabled = false;
                Destroy(old);
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.isFrom = isFrom;
        tween.args = args;
        // Callback keys such as oncomplete are never read here, so unlike iTween nothing is called
        // when a tween ends.
        if (args.Contains("time")) tween.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tween.delay = Convert.ToSingle(args["delay"]);
        if (args.Contains("easetype")) tween.easeType = (EaseType)args["easetype"];
        if (args.Contains("looptype")) tween.loopType = (LoopType)args["looptype"];
        if (args.Contains("islocal")) tween.isLocal = (bool)args["islocal"];
        if (args.Contains("space")) tween.space = (Space)args["space"];

        // A "From" tween puts the target at the given values at once and returns it to where it was.
        if (isFrom)
        {
            tween.Prepare();
            tween.Apply(0f);
        }
    }

    void Prepare()
    {
        prepared = true;
        switch (type)
        {
            case "move":
                Vector3 position = isLocal ? transform.localPosition : transform.position;
                SetEnds(position, Given(position, "position"));
                break;
            case "scale":
                SetEnds(transform.localScale, Given(transform.localScale, "scale"));
                break;
            case "color":
                graphics = GetComponentsInChildren<Graphic>();
                fromAlpha = new float[graphics.Length];
                toAlpha = new float[graphics.Length];
                for (int i = 0; i < graphics.Length; i++)
                {
                    float alpha = args.Contains("a") ? Convert.ToSingle(args["a"]) : graphics[i].color.a;
                    fromAlpha[i] = isFrom ? alpha : graphics[i].color.a;
                    toAlpha[i] = isFrom ? graphics[i].color.a : alpha;
                }
                break;
            case "shake":
                startRotation = transform.rotation;
                to = (Vector3)args["amount"];
                break;
        }
        if (args.Contains("speed"))
        {
            time = Vector3.Distance(from, to) / Convert.ToSingle(args["speed"]);
        }
    }

    void SetEnds(Vector3 current, Vector3 given)
    {
        from = isFrom ? given : current;
        to = isFrom ? current : given;
    }

    Vector3 Given(Vector3 current, string key)
    {
        if (args.Contains(key)) return (Vector3)args[key];
        if (args.Contains("x")) current.x = Convert.ToSingle(args["x"]);
        if (args.Contains("y")) current.y = Convert.ToSingle(args["y"]);
        if (args.Contains("z")) current.z = Convert.ToSingle(args["z"]);
        return current;
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!prepared) Prepare();

        elapsed += Time.deltaTime;
        float percentage = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(percentage);
        if (percentage < 1f) return;

        if (loopType == LoopType.none)
        {
            enabled = false;
            Destroy(this);
            return;
        }
        elapsed = 0f;
        if (loopType == LoopType.pingPong) reverse = !reverse;
    }

    void Apply(float percentage)
    {
        float t = Ease(percentage);
        switch (type)
        {
            case "move":
                if (isLocal) transform.localPosition = Lerp(from, to, t);
                else transform.position = Lerp(from, to, t);
                break;
            case "scale":
                transform.localScale = Lerp(from, to, t);
                break;
            case "color":
                for (int i = 0; i < graphics.Length; i++)
                {
                    Color c = graphics[i].color;
                    c.a = reverse ? toAlpha[i] + (fromAlpha[i] - toAlpha[i]) * t : fromAlpha[i] + (toAlpha[i] - fromAlpha[i]) * t;
                    graphics[i].color = c;
                }
                break;
            case "shake":
                // The shake is a random turn within amount that dies away over the time.
                float damping = 1f - percentage;
                transform.rotation = startRotation;
                transform.Rotate(new Vector3(Shake(to.x), Shake(to.y), Shake(to.z)) * damping, space);
                break;
        }
    }

    Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return reverse ? b + (a - b) * t : a + (b - a) * t;
    }

    static float Shake(float amount)
    {
        return (float)(random.NextDouble() * 2 - 1) * amount;
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case EaseType.easeInOutQuart:
                return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 4) / 2f;
            case EaseType.easeOutQuint:
                return 1f - (float)Math.Pow(1f - t, 5);
            case EaseType.easeOutExpo:
                return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
            default:
                return t;
        }
    }
}
