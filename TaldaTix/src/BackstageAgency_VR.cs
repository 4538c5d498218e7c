/*
 * Fetches nearby agency stores from the backstage server for the agency canvas, and owns the
 * voice-call and remote-control helpers used during a dealer call. Init registers
 * BackstageEventCallBack under this interaction's Type name, and GetAgencyInfoFromBackstage passes
 * that same name to base.Get along with the request. A successful reply for the store-list URL is
 * turned into AgencyBarData by ReadJsonAgency and handed to the canvas. Update polls the call
 * client each frame and forwards any queued control messages to the control client.
 */
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using UnityEngine;

public class BackstageAgency_VR : BackstageInteractionBase
{
	public BackstageClientConnect_VR voiceConnect;
	public BackstageControlClient_VR controlClient;

	public BackstageAgency_VR()
	{
		this.Type = InteractionType.BackstageAgency;
	}

	public override void Init(NetInteractionManager manager)
	{
		this.manager = manager;
		// Over removes this listener under the same Type name, so the two must use matching keys.
		EventManager.Instance().AddListener<BackstageEvent>(this.Type.ToString(), new eventCallBack(this.BackstageEventCallBack));
		this.voiceConnect = new BackstageClientConnect_VR(this);
		this.controlClient = new BackstageControlClient_VR(this);
	}

	public override void Over()
	{
		EventManager.Instance().RemoveListener<BackstageEvent>(this.Type.ToString(), new eventCallBack(this.BackstageEventCallBack));
	}

	public override void Update()
	{
		if (this.voiceConnect.Apprtc != null)
		{
			// Tick's result replaces the control client's queue, so a null result skips
			// SetMethodJson for this frame.
			this.controlClient.queue = this.voiceConnect.Apprtc.Tick();
			if (this.controlClient.queue != null)
			{
				this.controlClient.SetMethodJson();
			}
		}
	}

	public void GetAgencyInfoFromBackstage()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("token", GlobalControl.token);
		dictionary.Add("uid", GlobalControl.userID);
		dictionary.Add("v", "2");
		dictionary.Add("num", "30");
		// An empty location or the literal "0,0" counts as unknown, so the request asks for
		// IP-based location instead of sending loc.
		if (string.IsNullOrEmpty(GlobalControl.lonlat) || GlobalControl.lonlat.Equals("0,0"))
		{
			dictionary.Add("geo", "ip");
		}
		else
		{
			dictionary.Add("loc", GlobalControl.lonlat);
		}
		dictionary.Add("factory", GlobalControl.factory);
		dictionary.Add("carid", GlobalControl.CAR_ID);
		BackstageEvent info = new BackstageEvent(null, false);
		Tool.Instance().StartCustomCoroutine(base.Get(GlobalControl.ROOTurl + GlobalControl.ssssInfoURL_VR, dictionary, this.Type.ToString(), info));
	}

	public void BackstageEventCallBack(EventBase e)
	{
		BackstageEvent backstageEvent = e as BackstageEvent;
		if (backstageEvent.IsSuccess)
		{
			// Only replies for the store-list URL are handled; other successful replies on this
			// channel do nothing here.
			if (backstageEvent.Url == GlobalControl.ROOTurl + GlobalControl.ssssInfoURL_VR)
			{
				ENV_VR.Instance().AgencyCanvas.GetComponent<AgencyCanvas>().InitData(this.ReadJsonAgency(backstageEvent.Info));
			}
		}
		else
		{
			
		}
	}

	private List<AgencyBarData> ReadJsonAgency(string jsonString)
	{
		SSSSStoreList storeList = ReadFileTool.JsonToClass<SSSSStoreList>(jsonString);
		List<AgencyBarData> list = new List<AgencyBarData>();
		for (int i = 0; i < storeList.data.Length; i++)
		{
			list.Add(new AgencyBarData(storeList.data[i].name, storeList.data[i].id, storeList.data[i].distance, storeList.data[i].status, (float)storeList.data[i].discount, storeList.data[i].stock, storeList.data[i].address));
		}
		return list;
	}
}
