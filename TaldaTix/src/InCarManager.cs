using UnityEngine;

/// <summary>
/// The interior ball: a panorama sphere that SwitchSeatsInAndOut shows around the viewer for the
/// chosen seat. Inside, the ball stays centred on the AR camera and touches no longer move the car.
/// </summary>
public class InCarManager : MonoBehaviour
{
    /// <summary>
    /// Starts outside the car, with the ball hidden.
    /// </summary>
    public void Init()
    {
        GlobalControl.InCar = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The heartbeat is restarted so that its next beat already reports the interior.
    /// </summary>
    public void InCar()
    {
        GlobalControl.InCar = true;
        CarTrans.canControlCar = false;
        transform.position = ENV_AR.Instance().ARMainCamera.transform.position;
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(GlobalControl.AppMode, 10f);
    }

    public void OutCar()
    {
        GlobalControl.InCar = false;
        CarTrans.canControlCar = true;
        NetInteractionManager.Instance().GetComponent<BackstageBaseOperation>().ControlHeartBeats(GlobalControl.AppMode, 10f);
    }

    void Update()
    {
        if (GlobalControl.InCar)
        {
            transform.position = ENV_AR.Instance().ARMainCamera.transform.position;
        }
    }
}
