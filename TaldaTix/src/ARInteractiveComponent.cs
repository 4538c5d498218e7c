/*
 * Lets gestures reposition the AR car. Scale slides the car scene along the camera's view ray,
 * Rotate spins it about the world vertical, and Move orbits its parent around the camera.
 * InitComponent must run before any of them, since it caches the car scene (the parent of
 * owner.CarModel) and the AR camera that all three use.
 */
using UnityEngine;

public class ARInteractiveComponent : BaseComponent
{
    Transform carScene;
    Transform mainCamera;

    public override void InitComponent()
    {
        base.InitComponent();
        carScene = owner.CarModel.parent;
        mainCamera = ENV_AR.Instance().ARMainCamera.transform;
    }

    public override void Update()
    {
        base.Update();
    }

    public void Scale(float value, float min, float max)//放大
    {
        Matrix4x4 worldToLocal = mainCamera.worldToLocalMatrix;
        Vector3 localPoint = worldToLocal.MultiplyPoint(carScene.position);//模型CARITEM坐标换算成摄像机下的localPoint
        // Scaling the camera-space point moves the car along the ray from the camera, so a car 2
        // units ahead with value 1.5 ends up 3 units ahead. The move is dropped unless the new
        // distance from Camera.main lies strictly between min and max.
        localPoint = localPoint * value;
        localPoint = mainCamera.TransformPoint(localPoint);
        //再继续进行边界约束
        float distance = Vector3.Distance(Camera.main.transform.position, localPoint);
        //制约模型缩放范围
        if (distance <=min || distance >=max)
            return;
        carScene.position = localPoint;
    }

    public void Rotate(float value)//旋转小车
    {
        carScene.Rotate(Vector3.down * value, Space.World);
        Single<ARHotPointManager>.Instance.RefreshHotPoint();
    }
    
    public void Move(float angleX, float angleY)//绕轴转动，改变视线,摄像头绕车转动
    {
        carScene.parent.RotateAround(mainCamera.position, mainCamera.right, angleX);
        carScene.parent.RotateAround(mainCamera.position, mainCamera.up, angleY);
        // Resetting the local rotation keeps only the position change from the two orbits, so the
        // parent is never left tilted.
        carScene.parent.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }
}
