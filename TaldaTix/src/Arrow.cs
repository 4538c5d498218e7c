/*
 * A clickable arrow that tweens the car prefab (found by the name CAR_ID plus "Prefab") back to
 * the camera's CamFront point and refreshes the hot points. Init must run first, and it throws if
 * no object has that name.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Arrow : MonoBehaviour, IPointerClickHandler
{
    Transform hitCubeParent;
    public GameObject aniMg;

    public void Init()
    {
        hitCubeParent = GameObject.Find(GlobalControl.CAR_ID + "Prefab").transform;
        ImgAnimation();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (hitCubeParent != null)
        {
            iTween.MoveTo(hitCubeParent.gameObject, iTween.Hash("position", Camera.main.transform.Find("CamFront").position));
            Single<ARHotPointManager>.Instance.RefreshHotPoint();
        }
    }
    void ImgAnimation()
    {
        iTween.ScaleTo(aniMg, iTween.Hash("scale", Vector3.one * 1.2f, "looptype", iTween.LoopType.pingPong, "time", 1, "easetype", iTween.EaseType.linear));
    }
}
