/*
 * Turns a recognised object and intent pair into the same actions that the showroom's buttons,
 * seat coroutines and car rotation perform. Start loads one pair from a JSON resource into VRlist,
 * and VoiceMethod does the dispatch. VoiceMethod first branches on intent and then on voiceObject.
 * It then runs a second, separate check on intent for the two movie commands, so an "open" or
 * "close" pair passes through both blocks. The shared state read here is GlobalControl.InCar,
 * which gates entering, leaving, the engine and the "main" seat, plus the ENV_VR, MyCarManager_VR
 * and Tool instances that hold the canvases, the current car and the coroutine runner.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

/// <summary>
/// Spoken commands arrive as an object and intent pair that VoiceMethod maps onto the existing
/// showroom buttons.
/// </summary>
public class VoiceRec : MonoBehaviour
{

    /// <summary>
    /// Held for Instance(), and stays null until the first call, because Start never assigns it.
    /// </summary>
    static VoiceRec instance = null;
    TextAsset ta;
    /// <summary>
    /// Start adds one entry each time it runs, and VoiceMethod never reads this list.
    /// </summary>
    public List<VoiceRecognition> VRlist = new List<VoiceRecognition>();
    /// <summary>
    /// Returns the cached instance, creating one with new on the first call.
    /// </summary>
    public static VoiceRec Instance()
    {
        if (instance == null)
        {
            instance = new VoiceRec();
        }
        return instance;
    }

    private void Start()
    {
        ta = Resources.Load("VR/Forms/VoiceRecognize") as TextAsset;

        // Only the first entry of the JSON is read: its first nested value becomes Object and its
        // second value becomes Intent.
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(ta.text);
        // The parsed pair is only stored as a new VoiceRecognition, and Start does not pass it to
        // VoiceMethod.
        VoiceRecognition vr = new VoiceRecognition();
        vr.Object = (string)jd[0][0][0];
        vr.Intent = (string)jd[0][1];
        VRlist.Add(vr);
    }

    /// <summary>
    /// intent is the intent and voiceObject the object. Most actions call the same ButtonMethod a
    /// tap on that button would call.
    /// </summary>
    public void VoiceMethod(string voiceObject, string intent)
    {
        //用于 改变座位
        if (intent == "carPos")
        {
            //上车
            if (voiceObject == "enter")
            {
                // Strings compare ordinally with ==, so an unknown or null intent or object
                // matches no branch here or in the movie block, and the call does nothing.
                if (!GlobalControl.InCar)
                {
                    // The car turns its door toward the viewer before the enter coroutine starts.
                    // Entering is ignored while already inside.
                    MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().AutoRotateToDoor();
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().InCar());
                }
            }
            else if (voiceObject == "exit")
            {
                //下车
                if (GlobalControl.InCar)
                {
                    // Leaving is ignored while outside, and unlike entering it starts OutCar with
                    // no door rotation first.
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().OutCar());
                }
            }

        }else if (intent=="open"){
            /****大厅语音交互**************/
            if (voiceObject == "MainScene")
            {
                // Home passes null as the pressed object, while the paint button below passes its
                // own btnGO.
                ENV_VR.Instance().BtnsDic[ButtonName.BtnHome_VR].ButtonMethod(null);
            }
            else if (voiceObject == "CarPaint")
            {
                ENV_VR.Instance().BtnsDic[ButtonName.BtnColor_VR].ButtonMethod(ENV_VR.Instance().BtnsDic[ButtonName.BtnColor_VR].btnGO);
            }
            else if (voiceObject == "4S")
            {
            }
            else if (voiceObject == "ChangeWheel")
            {
                // Either rim panel's background toggles both panels, so the left one is pressed only
                // when the right one is not shown.
                GameObject go=ENV_VR.Instance().ModifyCanvas.Find("ModifyHub_r/hub_bg").gameObject;
                // Captured before any press, so the left panel's check uses the state from before
                // the right background was pressed, not the state that press leaves behind.
                bool rightShown = go.activeInHierarchy;
                if (rightShown)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);   
                }

                 go=ENV_VR.Instance().ModifyCanvas.Find("ModifyHub_l/hub_bg").gameObject;
                // Example: right shown and left shown presses only the right; right hidden and
                // left shown presses the left; both hidden presses nothing.
                if (!rightShown && go.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
                }
            }
            else if (voiceObject == "ChangePrivacyWindow")
            {
                GameObject go=ENV_VR.Instance().ModifyCanvas.Find("ModifyWindow/window_bg").gameObject;
                // Opening presses window_bg found under ModifyCanvas, while closing finds
                // window_bg under ModifyWindowCanvas; both go through the CarModify on
                // ModifyCanvas.
                ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
            }
            else if (voiceObject=="OtherStyles")
            {
                // OtherStyles makes this same null call for both "open" and "close", so both words
                // press the price button once.
                ENV_VR.Instance().BtnsDic[ButtonName.BtnPrice_VR].ButtonMethod(null);
            }
            else if (voiceObject == "ParameterList")
            {
			    GameObject go=GameObject.Find("GameCanvas/mask");
                go.GetComponent<CGtext>().ButtonMethod(go.transform.Find("text/Button/Button_down").gameObject);
            }
            else if (voiceObject == "ScreenRegulation")
            {
                // The recenter button is found by its full scene path and pressed with null.
                GameObject.Find("All/Canvas/BtnRecenter").GetComponent<Recenter>().ButtonMethod(null);
            }
            else if (voiceObject == "LeaveMsg")
            {
            }
            else if (voiceObject == "ReLogin")
            {
            }

            /*******车内语音交互***********/
            if (voiceObject=="Engine"){
				// The engine button is only reached while inside the car.
				if (GlobalControl.InCar){
				 	GameObject.Find("Car/InCar/MenuCanvas/Main/start").GetComponent<Carkey>().ButtonMethod(null);
				}
			}
			else if(voiceObject=="PrivacyWindow"){
					// The in-car checks form their own if chain after the hall chain, so hall
					// objects fall through them without a match. PrivacyWindow opens by pressing
					// black here and closes by pressing transparent under ModifyWindowCanvas.
					GameObject go=ENV_VR.Instance().ModifyCanvas.Find("ModifyWindow/black").gameObject;
					ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
			}

        }
        else if (intent == "change")
        {
            if (voiceObject == "Music")
            {
                // Music is only changed through the list button under the InCar root, and
                // BtnOpenMusicMethod receives that same button object.
                GameObject go=ENV_VR.Instance().InCar.Find("Music/OpenMusicList").gameObject;
                go.GetComponent<BtnChangeMusic>().BtnOpenMusicMethod(go);
            }
        }
        //关闭
        else if (intent == "close"){
            if (voiceObject == "CarPaint")
            {
                GameObject go=ENV_VR.Instance().ModifyColorCanvas.Find("back").gameObject;
                // Closing the paint panel passes the colour canvas's back object to the colour
                // button's method, whereas opening passes btnGO.
                ENV_VR.Instance().BtnsDic[ButtonName.BtnColor_VR].ButtonMethod(go);
            }
            else if (voiceObject == "ChangePrivacyWindow")
            {
                GameObject go = ENV_VR.Instance().ModifyWindowCanvas.Find("window_bg").gameObject;
                ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
            }
             // A new if chain starts here after the paint and window checks, but since all the
             // object names differ, at most one branch of the close block runs.
             if (voiceObject=="OtherStyles")
            {
                ENV_VR.Instance().BtnsDic[ButtonName.BtnPrice_VR].ButtonMethod(null);
            }
            else if(voiceObject=="ParameterList")
            {

               GameObject go=GameObject.Find("GameCanvas/mask");
              // Closing the parameter list presses Button_up, while opening presses Button_down.
              go.GetComponent<CGtext>().ButtonMethod(go.transform.Find("text/Button/Button_up").gameObject);
            }
            else if (voiceObject=="Engine"){
				if (GlobalControl.InCar){
				   // Inside the car, closing the engine stops the drive video sphere.
				   GameObject.Find("videoSpheredrive").GetComponent<VideoManager>().ButtonMethod(null);
				}
			}else if(voiceObject=="LeaveMsg"){
			
			}else if(voiceObject=="Communicate"){

			}else if(voiceObject=="PrivacyWindow"){
				GameObject go=ENV_VR.Instance().ModifyWindowCanvas.Find("transparent").gameObject;
				ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
			}
        }
        //改变轮毂
        else if (intent == "wheel"){
            if (voiceObject == "A")
            {
                // Option A presses the child named "null" on each rim canvas, but only where that
                // child is active.
                GameObject go=ENV_VR.Instance().ModifyHubCanvas_R.Find("null").gameObject;
                if(go.activeInHierarchy){
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
                }
                // The left canvas is checked after the right one may have been pressed, so it sees
                // any change that press made. With both still active, the option is pressed twice,
                // once per side.
                go = ENV_VR.Instance().ModifyHubCanvas_L.Find("null").gameObject;
                if (go.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
                }
            }else if(voiceObject=="B"){
                // Option B repeats the same right-then-left pattern with the child named "white".
                GameObject go = ENV_VR.Instance().ModifyHubCanvas_R.Find("white").gameObject;
             	if (go.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
                }
                go = ENV_VR.Instance().ModifyHubCanvas_L.Find("white").gameObject;
                if (go.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(go);
                }
            }
        }
        //旋转车辆
        else if (intent == "carRot"){
            // 1 turns right, -1 turns left and 0 stops the rotation.
            if (voiceObject =="turnRight")
            {
                MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(1);
            }else if(voiceObject=="turnLeft"){
                MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(-1);
            }else if(voiceObject=="stop"){
                MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(0);
            }
        }
        else if (intent == "seatPos"){
            if (voiceObject =="main")
            {
                // "main" from outside the car gets the full enter sequence. "second" and "back"
                // change seat without checking InCar.
                if(GlobalControl.InCar){
                    // Inside the car the seat word itself, "main", is handed to ChangeSeat as the
                    // target.
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().ChangeSeat(voiceObject));
                }else{
                    MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().AutoRotateToDoor();
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().InCar());
                }
            }else if(voiceObject=="second"){
                // Like "main", the words "second" and "back" are passed unchanged to ChangeSeat,
                // which gets them as its argument.
                Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().ChangeSeat(voiceObject));
            }
            else if(voiceObject=="back"){
                Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().ChangeSeat(voiceObject));
            }
        }
        else if (intent == "carPaint")
        {
          
        }

        /***打开视频播放 两个视频 介绍车辆。试驾车辆视频*******/
        if (intent=="open"){
            GameObject go = GameObject.Find("All/MovieCanvas/Movies");
            // GameObject.Find returns null for inactive or absent objects, so the movie buttons
            // are pressed only while the canvas is active.
            if (go!=null){
                if (voiceObject=="PlayIntroduceCar"){
                    go.GetComponent<BtnPlayMovie>().ButtonMethod(go.transform.Find("humu_drive/play_drive").gameObject);
                }else if(voiceObject=="PlayTestDrive"){
                    go.GetComponent<BtnPlayMovie>().ButtonMethod(go.transform.Find("humu_left/play_drive").gameObject);
                }
            }
        }else if (intent=="close"){
            if (voiceObject == "PlayIntroduceCar")
            {
                // Each close command looks its video object up by name and calls its VideoManager
                // with null only when the lookup finds it; Find runs twice, once for the check and
                // once for the call.
                if (GameObject.Find("VideoObjects") != null)
                {
                    GameObject.Find("VideoObjects").GetComponent<VideoManager>().ButtonMethod(null);
                }
            }else if (voiceObject=="PlayTestDrive"){
                if (GameObject.Find("videoSpheredrive") != null)
                {
                    // This looks up the same name the in-car Engine close uses, so inside the car
                    // both commands make the same call, but this one also runs outside the car.
                    GameObject.Find("videoSpheredrive").GetComponent<VideoManager>().ButtonMethod(null);
                }
            }
        }
    }

}
