using UnityEngine;

/// <summary>
/// Sits on the camera canvas that holds the gaze circle.
/// </summary>
public class CircleLoading : MonoBehaviour
{
    public Circle circle;

    /// <summary>
    /// Makes this canvas's circle the one the gaze buttons use, and empties it.
    /// </summary>
    public void Init()
    {
        Circle.instance = circle;
        circle.OnExitMethod(null);
    }
}
