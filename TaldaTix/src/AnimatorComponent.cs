/*
 * Finds the car's four doors, skylight and trunk under Owner.CarModel by node paths from
 * CarNodeTable, plus four light-shell nodes, and keeps the six animated parts in aniList.
 * ForciblyRecoverCarDoorAnimator starts CheckAllAnimator as a coroutine. Each frame it calls
 * AniMethod on every part whose ModelPoint is still triggered and keeps menu clicks blocked until
 * all parts settle, then fires the callback. InitComponent needs Owner.CarModel already set, since
 * every lookup starts from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AnimatorComponent : BaseComponent {

    private Transform doorFrontLeft;
    private Transform doorFrontRight;
    private Transform doorBackLeft;
    private Transform doorBackRight;
    private Transform skylight;
    private Transform trunk;
    private Transform shellFrontLeft;
    private Transform shellFrontRight;
    private Transform shellBackLeft;
    private Transform shellBackRight;
    private List<Transform> aniList;

    public AnimatorComponent() {
        componentType = COMPONENT_TYPE.AnimatorComponent;
    }

    public override void InitComponent () {
        base.InitComponent ();
        TableManager tableManager = TableManager.Instance ();
        doorFrontLeft = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Ani_DoorFL).NodePath);
        doorFrontRight = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Ani_DoorFR).NodePath);
        doorBackLeft = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Ani_DoorBL).NodePath);
        doorBackRight = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Ani_DoorBR).NodePath);
        skylight = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Ani_Skylight).NodePath);
        trunk = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Ani_Trunk).NodePath);

        // Only these six go into aniList; the four shell nodes are looked up but CheckAllAnimator
        // does not wait on them.
        aniList = new List<Transform> ();
        aniList.Add (doorFrontLeft);
        aniList.Add (doorFrontRight);
        aniList.Add (doorBackLeft);
        aniList.Add (doorBackRight);
        aniList.Add (skylight);
        aniList.Add (trunk);

        shellFrontLeft = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Shell_LightFL).NodePath);
        shellFrontRight = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Shell_LightFR).NodePath);
        shellBackLeft = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Shell_LightBL).NodePath);
        shellBackRight = Owner.CarModel.Find (tableManager.FindData<CarNodeTable> (CarNodeName.Shell_LightBR).NodePath);
    }


    public override void Update () {
        base.Update ();
    }

    #region Method

    public void ForciblyRecoverCarDoorAnimator(CarTestCallBack callback){
        Tool.Instance().StartCustomCoroutine(CheckAllAnimator(callback));
    }

    public IEnumerator CheckAllAnimator(CarTestCallBack callback){
        MainMenu.canClick = false;
        int finishedCount = 0;
        // The count is rebuilt from zero each frame, and the loop ends only in a frame where every
        // part has a ModelPoint with CanPlayAnimation true and IsTrigger false. A part that is
        // still triggered gets AniMethod called again that frame.
        while (finishedCount < aniList.Count){
            finishedCount = 0;

            for (int i = 0; i < aniList.Count; i++){
                if (aniList[i].GetComponent<ModelPoint>().CanPlayAnimation){
                    if (!aniList[i].GetComponent<ModelPoint>().IsTrigger){
                        finishedCount ++;
                    }else{
                        aniList[i].GetComponent<ModelPoint>().AniMethod();
                    }
                }
            }
            yield return null;
        }
            
        MainMenu.canClick = true;
        callback();
    }

    public delegate void CarTestCallBack();
    #endregion

    public string FindNode(Transform target){

        // Returns the string "yes" or "no" depending on whether target carries a ModelPoint;
        // target itself must not be null.
        if (target.GetComponent<ModelPoint>() != null){
            return "yes";
        }
        return  "no";
    }
}
