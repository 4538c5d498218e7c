using UnityEngine;

/// <summary>
/// Touch control of the AR car: one finger turns it, two fingers pinch it nearer or farther.
/// canControlCar is off while a form is open or the car is being placed again.
/// </summary>
public class CarTrans : MonoBehaviour
{
    public static bool canControlCar = true;

    /// <summary>
    /// Degrees per pixel of horizontal swipe.
    /// </summary>
    private const float rotateSpeed = 0.3f;
    /// <summary>
    /// Nearest and farthest distance (m) from the camera that a pinch may take the car to.
    /// </summary>
    private const float minDistance = 0.5f;
    private const float maxDistance = 10f;

    private Vector2 lastPosition;
    private float lastDistance;

    void Update()
    {
        if (!canControlCar || MyCarManager_AR.Instance().CurrentCar == null)
        {
            return;
        }
        ARInteractiveComponent interactive = MyCarManager_AR.Instance().CurrentCar.GetComponent<ARInteractiveComponent>();
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                interactive.Rotate((Input.GetTouch(0).position.x - lastPosition.x) * rotateSpeed);
            }
            lastPosition = Input.GetTouch(0).position;
            lastDistance = 0f;
        }
        else if (Input.touchCount == 2)
        {
            // Spreading the fingers brings the car nearer: the distance shrinks by the spread.
            float distance = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
            if (lastDistance > 0f && distance > 0f)
            {
                interactive.Scale(lastDistance / distance, minDistance, maxDistance);
            }
            lastDistance = distance;
        }
    }
}
