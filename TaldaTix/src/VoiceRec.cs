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

    static VoiceRec instance = null;
    TextAsset ta;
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
        VoiceRecognition vr = new VoiceRecognition();
        vr.Object = (string)jd[0][0][0];
        vr.Intent = (string)jd[0][1];
        VRlist.Add(vr);
    }

    /// <summary>
    /// _i is the intent and _o the object. Most actions call the same ButtonMethod a tap on that
    /// button would call.
    /// </summary>
    public void VoiceMethod(string _o, string _i)
    {
        //用于 改变座位
        if (_i == "carPos")
        {
            //上车
            if (_o == "enter")
            {
                if (!GlobalControl.InCar)
                {
                    // The car turns its door toward the viewer before the enter coroutine starts.
                    // Entering is ignored while already inside.
                    MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().AutoRotateToDoor();
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().InCar());
                }
            }
            else if (_o == "exit")
            {
                //下车
                if (GlobalControl.InCar)
                {
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().OutCar());
                }
            }

        }else if (_i=="open"){
            /****大厅语音交互**************/
            if (_o == "MainScene")
            {
                ENV_VR.Instance().BtnsDic[ButtonName.BtnHome_VR].ButtonMethod(null);
            }
            else if (_o == "CarPaint")
            {
                ENV_VR.Instance().BtnsDic[ButtonName.BtnColor_VR].ButtonMethod(ENV_VR.Instance().BtnsDic[ButtonName.BtnColor_VR].btnGO);
            }
            else if (_o == "4S")
            {
            }
            else if (_o == "ChangeWheel")
            {
                // Either rim panel's background toggles both panels, so the left one is pressed only
                // when the right one is not shown.
                GameObject _v=ENV_VR.Instance().ModifyCanvas.Find("ModifyHub_r/hub_bg").gameObject;
                bool _r = _v.activeInHierarchy;
                if (_r)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);   
                }

                 _v=ENV_VR.Instance().ModifyCanvas.Find("ModifyHub_l/hub_bg").gameObject;
                if (!_r && _v.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
                }
            }
            else if (_o == "ChangePrivacyWindow")
            {
                GameObject _v=ENV_VR.Instance().ModifyCanvas.Find("ModifyWindow/window_bg").gameObject;
                ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
            }
            else if (_o=="OtherStyles")
            {
                ENV_VR.Instance().BtnsDic[ButtonName.BtnPrice_VR].ButtonMethod(null);
            }
            else if (_o == "ParameterList")
            {
			    GameObject _v=GameObject.Find("GameCanvas/mask");
                _v.GetComponent<CGtext>().ButtonMethod(_v.transform.Find("text/Button/Button_down").gameObject);
            }
            else if (_o == "ScreenRegulation")
            {
                GameObject.Find("All/Canvas/BtnRecenter").GetComponent<Resent>().ButtonMethod(null);
            }
            else if (_o == "LeaveMsg")
            {
            }
            else if (_o == "ReLogin")
            {
            }

            /*******车内语音交互***********/
            if (_o=="Engine"){
				// The engine button is only reached while inside the car.
				if (GlobalControl.InCar){
				 	GameObject.Find("Car/InCar/MenuCanvas/Main/start").GetComponent<Carkey>().ButtonMethod(null);
				}
			}
			else if(_o=="PrivacyWindow"){
					GameObject _v=ENV_VR.Instance().ModifyCanvas.Find("ModifyWindow/black").gameObject;
					ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
			}

        }
        else if (_i == "change")
        {
            if (_o == "Music")
            {
                GameObject _v=ENV_VR.Instance().InCar.Find("Music/OpenMusicList").gameObject;
                _v.GetComponent<BtnChangeMusic>().BtnOpenMusicMethod(_v);
            }
        }
        //关闭
        else if (_i == "close"){
            if (_o == "CarPaint")
            {
                GameObject _v=ENV_VR.Instance().ModifyColorCanvas.Find("back").gameObject;
                ENV_VR.Instance().BtnsDic[ButtonName.BtnColor_VR].ButtonMethod(_v);
            }
            else if (_o == "ChangePrivacyWindow")
            {
                GameObject _v = ENV_VR.Instance().ModifyWindowCanvas.Find("window_bg").gameObject;
                ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
            }
             if (_o=="OtherStyles")
            {
                ENV_VR.Instance().BtnsDic[ButtonName.BtnPrice_VR].ButtonMethod(null);
            }
            else if(_o=="ParameterList")
            {

               GameObject _v=GameObject.Find("GameCanvas/mask");
              // Closing the parameter list presses Button_up, while opening presses Button_down.
              _v.GetComponent<CGtext>().ButtonMethod(_v.transform.Find("text/Button/Button_up").gameObject);
            }
            else if (_o=="Engine"){
				if (GlobalControl.InCar){
				   // Inside the car, closing the engine stops the drive video sphere.
				   GameObject.Find("videoSpheredrive").GetComponent<VideoManager>().ButtonMethod(null);
				}
			}else if(_o=="LeaveMsg"){
			
			}else if(_o=="Communicate"){

			}else if(_o=="PrivacyWindow"){
				GameObject _v=ENV_VR.Instance().ModifyWindowCanvas.Find("transparent").gameObject;
				ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
			}
        }
        //改变轮毂
        else if (_i == "wheel"){
            if (_o == "A")
            {
                GameObject _v=ENV_VR.Instance().ModifyHubCanvas_R.Find("null").gameObject;
                if(_v.activeInHierarchy){
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
                }
                _v = ENV_VR.Instance().ModifyHubCanvas_L.Find("null").gameObject;
                if (_v.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
                }
            }else if(_o=="B"){
                GameObject _v = ENV_VR.Instance().ModifyHubCanvas_R.Find("white").gameObject;
             	if (_v.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
                }
                _v = ENV_VR.Instance().ModifyHubCanvas_L.Find("white").gameObject;
                if (_v.activeInHierarchy)
                {
                    ENV_VR.Instance().ModifyCanvas.GetComponent<CarModify>().ButtonMethod(_v);
                }
            }
        }
        //旋转车辆
        else if (_i == "carRot"){
            // 1 turns right, -1 turns left and 0 stops the rotation.
            if (_o =="turnRight")
            {
                MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(1);
            }else if(_o=="turnLeft"){
                MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(-1);
            }else if(_o=="stop"){
                MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateCarByTime(0);
            }
        }
        else if (_i == "seatPos"){
            if (_o =="main")
            {
                // "main" from outside the car gets the full enter sequence. "second" and "back"
                // change seat without checking InCar.
                if(GlobalControl.InCar){
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().ChangeSeat(_o));
                }else{
                    MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().AutoRotateToDoor();
                    Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().InCar());
                }
            }else if(_o=="second"){
                Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().ChangeSeat(_o));
            }
            else if(_o=="back"){
                Tool.Instance().StartCustomCoroutine(MyCarManager_VR.Instance().CurrentCar.GetComponent<CarInOutChangeSeatComponent>().ChangeSeat(_o));
            }
        }
        else if (_i == "carPaint")
        {
          
        }

        /***打开视频播放 两个视频 介绍车辆。试驾车辆视频*******/
        if (_i=="open"){
            GameObject _v = GameObject.Find("All/MovieCanvas/Movies");
            // GameObject.Find returns null for inactive or absent objects, so the movie buttons
            // are pressed only while the canvas is active.
            if (_v!=null){
                if (_o=="PlayIntroduceCar"){
                    _v.GetComponent<BtnPlayMovie>().ButtonMethod(_v.transform.Find("humu_drive/play_drive").gameObject);
                }else if(_o=="PlayTestDrive"){
                    _v.GetComponent<BtnPlayMovie>().ButtonMethod(_v.transform.Find("humu_left/play_drive").gameObject);
                }
            }
        }else if (_i=="close"){
            if (_o == "PlayIntroduceCar")
            {
                if (GameObject.Find("VideoObjects") != null)
                {
                    GameObject.Find("VideoObjects").GetComponent<VideoManager>().ButtonMethod(null);
                }
            }else if (_o=="PlayTestDrive"){
                if (GameObject.Find("videoSpheredrive") != null)
                {
                    GameObject.Find("videoSpheredrive").GetComponent<VideoManager>().ButtonMethod(null);
                }
            }
        }
    }

}
