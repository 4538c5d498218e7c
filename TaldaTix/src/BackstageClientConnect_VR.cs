/*
 * Opens and closes the voice call with a dealer's salesperson through an AppRTC client and relays
 * call events to the agency canvas. onBtnConnectClick builds the client only when none exists,
 * wires its events and joins the room. The owning BackstageAgency_VR polls Apprtc every frame, so
 * the call is driven by that Update. onBtnHangupClick ends remote control, hangs up and drops the
 * client.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using net.galdarel.apprtc;

public class BackstageClientConnect_VR
{
	private BackstageAgency_VR backstage;

	private AppRTCClient apprtc;

	private int uid;

	public AppRTCClient Apprtc
	{
		get
		{
			return this.apprtc;
		}
	}

	public BackstageClientConnect_VR(BackstageAgency_VR bs)
	{
		this.backstage = bs;
	}

	public void onBtnConnectClick(string dealerId)
	{
		if (this.apprtc == null)
		{
			// int.Parse throws if the user ID is not a plain integer, before any client is
			// created.
			this.uid = int.Parse(GlobalControl.userID);
			this.apprtc = new AppRTCClient();
			string factoryParam = "factory=" + GlobalControl.factory;
			string carParam = "carid=" + GlobalControl.CAR_ID;
			string dealerParam = "dealer=" + dealerId;
			this.apprtc.SignalingUri = "ws://app.example/api/rtc?" + factoryParam + "&" + dealerParam + "&" + carParam;
			Debug.LogError("语音测试网址");
			this.apprtc.Ello += new AppRTCClient.ElloEventHandler(this.onEllo);
			this.apprtc.Byebye += new AppRTCClient.ByebyeEventHandler(this.Byebye);
			this.apprtc.Hangup += new AppRTCClient.HangupEventHandler(this.Hangup);
			this.apprtc.SomebodyIn += new AppRTCClient.SomebodyInEventHandler(this.SomebodyIn);
			this.apprtc.AudioReady += new AppRTCClient.AudioReadyEventHandler(this.AudioReady);
			this.apprtc.ConnectRoom();
		}
	}

	public void onBtnHangupClick()
	{
		this.backstage.controlClient.IsControlling = false;
		if (this.apprtc != null)
		{
			this.apprtc.onCallHangUp();
			this.apprtc.Dispose();
			// Clearing the field lets the next onBtnConnectClick build a new client and makes the
			// agency's Update skip polling.
			this.apprtc = null;
		}
	}

	public void onEllo(object sender)
	{
		string userName = PlayerPrefs.GetString("userinfo_name");
		this.apprtc.SayEllo(userName, this.uid);
	}

	public void Byebye(object sender)
	{
		ENV_VR.Instance().AgencyCanvas.GetComponent<AgencyCanvas>().StopChatting();
	}

	public void Hangup(object sender)
	{
		ENV_VR.Instance().AgencyCanvas.GetComponent<AgencyCanvas>().StopChatting();
	}

	public void SomebodyIn(object sender, string name, int id, string type, string avatar)
	{
		// As soon as another party joins the room the call is placed and the canvas switches to
		// its chatting state.
		this.apprtc.Call(null, true, "true");
		ENV_VR.Instance().AgencyCanvas.GetComponent<AgencyCanvas>().StartChatting();
	}

	public void AudioReady(object sender)
	{
		Debug.Log("DMS初始化完毕，销售已经接到通话申请，等待销售接电话");
	}

	public IEnumerator DownloadSalerPicture(string picUrl)
	{
		string URL = "https://app.example" + picUrl;
		WWW www = new WWW(URL);
		yield return www;
		if (www.error == null)
		{
			Texture2D rTexture = www.texture;
			Sprite sprite = Sprite.Create(rTexture, new Rect(0f, 0f, rTexture.width, rTexture.height), new Vector2(0.5f, 0.5f));
		}
		else
		{
			Debug.Log("错误： " + www.error);
		}
		www.Dispose();
	}
}
