/*
 * Handles the VR dealer button. Pressing it shows the Agency panel inside the window, hides the
 * car UI canvases gathered at Init, asks the backstage for dealer data and logs "1" to the
 * behaviour log. UIActive restores the UI afterwards: either the whole gathered set or, when the
 * user is in the car, only the canvas of the current seat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BtnAgency_VR : BtnBase_VR {
    private List<GameObject> listUI;
    /// <summary>
    /// 4S店
    /// </summary>
    public BtnAgency_VR(ENV_VR envManager, string btnName, GameObject btnGO, GameObject window)
        : base(envManager, btnName, btnGO, window)
    {

    }

    public override void Init()
    {
        // Collected once, and Init runs from the base constructor, so envManager's canvases must
        // already exist by then.
        listUI = new List<GameObject>();
        listUI.Add(envManager.RotateCanvas.gameObject);
        listUI.Add(envManager.MainMenuCanvas.gameObject);
        listUI.Add(envManager.OutHotPointCanvas.gameObject);
        listUI.Add(envManager.CarInMenuCanvas.Find("Main").gameObject);
        listUI.Add(envManager.CarInMenuCanvas.Find("Second").gameObject);
        listUI.Add(envManager.CarInMenuCanvas.Find("Back").gameObject);
    }
    public override void MenuClose(GameObject go)
    { }
    public override void ButtonMethod(GameObject obj)
    {
        ENV_VR.Instance().AnBoxActive(true);
        UIActive(false);
        window.transform.Find("Agency").gameObject.SetActive(true);
        NetInteractionManager.Instance().GetComponent<BackstageAgency_VR>().GetAgencyInfoFromBackstage();
        MyCarManager_VR.Instance().CurrentCar.netInteractionManager.GetComponent<BackstageBehaviorLog_VR>().Agency("1");
    }

    public void UIActive(bool isActive)
    {
        if (isActive && GlobalControl.InCar)
        {
            string _currentSeat = MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().CurrentSeat;
            string seatCanvasName = string.Empty;
            // A canvas name is the seat name with its first letter upper-cased; for example, seat
            // "abc" maps to child "Abc". The seat string must be non-empty.
            seatCanvasName += _currentSeat[0].ToString().ToUpper();
            for (int i = 1; i < _currentSeat.Length; i++)
            {
                seatCanvasName += _currentSeat[i];
            }
            envManager.CarInMenuCanvas.Find(seatCanvasName).gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < listUI.Count; i++)
            {
                listUI[i].SetActive(isActive);
            }
        }

    }
}
