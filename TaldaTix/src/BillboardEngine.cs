using UnityEngine;

/// <summary>
/// The reviews floating over the car (CARItem/Billboard, one Text per slot). They show while the
/// score panel BillUI is open, each turned to face the AR camera.
/// </summary>
public class BillboardEngine : MonoBehaviour
{
    public GameObject BillUI;

    private Transform target;

    /// <summary>
    /// Back to the prefab's upright pose, hidden until BillUI opens.
    /// </summary>
    public void InitTransform()
    {
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// ENV_AR.ARMainCamera is set by ModelComponent before the reviews are filled.
    /// </summary>
    public void SetBillboardTarget()
    {
        target = ENV_AR.Instance().ARMainCamera.transform;
    }

    void Update()
    {
        if (target == null || BillUI == null)
        {
            return;
        }
        transform.localScale = BillUI.activeSelf ? Vector3.one : Vector3.zero;
        // Like ARHotPoint, each text takes the camera's forward, so it reads face-on.
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).forward = target.forward;
        }
    }
}
