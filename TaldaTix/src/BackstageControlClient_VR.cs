/*
 * Applies remote-control commands received during a dealer call to the VR car scene. The agency's
 * Update stores each tick's queue of JSON strings here and calls SetMethodJson, which parses each
 * string into a ControlUser and runs every action whose field is set, in a fixed order: colour,
 * seat or exit, enter/exit action, rotation, hotspot, then the "leaving" and "ello" messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using net.galdarel.apprtc;

public class BackstageControlClient_VR
{
	private BackstageAgency_VR backstage;
	public bool IsControlling;
	private ENV_VR env;

	public GameObject ModelBG;
	public GameObject windowCompare;
	public GameObject windowBill;
	public GameObject windowDeal;
	public GameObject _4sgo;
	public GameObject window_SalerHungUp;
	public GameObject callCountNum;
	public Queue<string> queue = new Queue<string>();
	public int Loginwaittime = 5;

	public BackstageControlClient_VR(BackstageAgency_VR bs)
	{
		this.backstage = bs;
		this.Init();
	}

	public void Init()
	{
		this.env = ENV_VR.Instance();
	}

	public void SetMethodJson()
	{
		if (this.queue != null)
		{
			foreach (string jsonString in this.queue)
			{
				this.ReadControlUserInfo(jsonString);
			}
			// Clearing after the loop empties the queue assigned this tick, so no message is
			// applied twice.
			this.queue.Clear();
		}
	}

	private void ReadControlUserInfo(string jsonString)
	{
		ControlUser controlUser = ReadFileTool.JsonToClass<ControlUser>(jsonString);
		if (controlUser.colorid != null)
		{
			this.ChangeColor_Car(controlUser.colorid);
		}
		if (controlUser.transforminout != null)
		{
			// The value "outcar" presses the enter-car button; any other value is treated as a
			// seat code.
			if (controlUser.transforminout.Equals("outcar"))
			{
				this.InOutCar();
			}
			else
			{
				this.ChangeSeat(controlUser.transforminout);
			}
		}
		if (controlUser.action != null)
		{
			this.InOutCar();
		}
		if (controlUser.mainpos != null)
		{
			this.TurnCar(controlUser.mainpos);
		}
		if (controlUser.showCG != null)
		{
			this.HotPoint(controlUser.showCG);
		}
		if (!string.IsNullOrEmpty(controlUser.type) && controlUser.type == "leaving" && this.window_SalerHungUp != null)
		{
			this.window_SalerHungUp.SetActive(true);
		}
		if (!string.IsNullOrEmpty(controlUser.type) && controlUser.type == "ello")
		{
			if (controlUser.sdp != null)
			{
			}
			if (controlUser.sdpMLineIndex != null)
			{
			}
			if (controlUser.salerinfos != null)
			{
			}
			if (controlUser.avatar != null)
			{
				Tool.Instance().StartCustomCoroutine(this.backstage.voiceConnect.DownloadSalerPicture(controlUser.avatar));
			}
			if (controlUser.sdpMid != null)
			{
			}
		}
	}

	private void ChangeHub(string str)
	{
	}

	private void ChangeWindow(string str)
	{
	}

	private void ChangeColor_Car(string colorId)
	{
		this.env.BtnsDic[ButtonName.BtnColor_VR].ButtonMethod(this.env.BtnsDic[ButtonName.BtnColor_VR].window.transform.Find(colorId).gameObject);
	}

	private void TurnCar(string mainPos)
	{
		int num = int.Parse(mainPos);
		// mainPos reads as a clock position turned into degrees: for "3", (12 - 3) * 30 = 270; for
		// "12", 0.
		num = 12 - num;
		num *= 30;
		MyCarManager_VR.Instance().CurrentCar.GetComponent<CarRotateComponent>().RotateToAnyDegree(num);
	}

	private void ChangeSeat(string seat)
	{
		// LF, RF and LS map to main, second and back; any other code goes to ChangeSeatByName
		// unchanged.
		switch (seat)
		{
		case "LF":
			seat = "main";
			break;
		case "RF":
			seat = "second";
			break;
		case "LS":
			seat = "back";
			break;
		}

		this.env.CarInMenuCanvas.GetComponent<ChangeSeat_VR>().ChangeSeatByName(seat);
	}

	private void InOutCar()
	{
		this.env.BtnsDic[ButtonName.BtnEnterCar_VR].ButtonMethod(null);
	}

	public void HotPoint(string hotPointName)
	{
		// An empty name hides the hotspot CG; any other name shows that hotspot.
		if (hotPointName.Equals(string.Empty))
		{
			Single<VRHotPointManager>.Instance.OffCG();
		}
		else
		{
			Single<VRHotPointManager>.Instance.ShowCG(hotPointName);
		}
	}
}
