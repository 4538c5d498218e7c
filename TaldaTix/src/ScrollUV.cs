using UnityEngine;

/// <summary>
/// The wind tunnel: while the wind is on, its texture streams along the car.
/// </summary>
public class ScrollUV : MonoBehaviour
{
    /// <summary>
    /// Texture widths per second.
    /// </summary>
    private const float speed = 0.5f;

    private bool isWindOn;

    public void WindTrigger(bool isOpen)
    {
        isWindOn = isOpen;
        gameObject.SetActive(isOpen);
    }

    void Update()
    {
        if (isWindOn)
        {
            GetComponent<Renderer>().material.mainTextureOffset += new Vector2(speed * Time.deltaTime, 0f);
        }
    }
}
