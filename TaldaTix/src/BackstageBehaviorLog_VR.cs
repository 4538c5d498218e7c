/*
 * Reports user actions in the VR car viewer to the backstage operation endpoint. Each reporting
 * method passes a key and value to SubmitLogToBackstage, which adds the factory, car, user and
 * token fields and starts a GET tagged with this interaction's Type name, the same name Init uses
 * for its listener. Several reporting methods have empty bodies and send nothing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Remoting.Messaging;
using UnityEngine;

public class BackstageBehaviorLog_VR : BackstageInteractionBase
{
	public BackstageBehaviorLog_VR()
	{
		this.Type = InteractionType.BackstageBehaviorLog_VR;
	}

	public override void Init(NetInteractionManager manager)
	{
		this.manager = manager;
		EventManager.Instance().AddListener<BackstageEvent>(this.Type.ToString(), new eventCallBack(this.BackstageEventCallBack));
	}

	public override void Over()
	{
		EventManager.Instance().RemoveListener<BackstageEvent>(this.Type.ToString(), new eventCallBack(this.BackstageEventCallBack));
	}

	public override void Update()
	{
	}

	private void SubmitLogToBackstage(string _key, string _value)
	{
		Debug.LogError((_key + " " + _value));
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("factory", GlobalControl.factory);
		dictionary.Add("carid", GlobalControl.CAR_ID);
		dictionary.Add("uid", GlobalControl.userID);
		dictionary.Add("token", GlobalControl.token);
		// The behaviour key is added last; if it equals factory, carid, uid or token,
		// Dictionary.Add throws ArgumentException.
		dictionary.Add(_key, _value);
		BackstageEvent info = new BackstageEvent(null, false);
		Tool.Instance().StartCustomCoroutine(base.Get(GlobalControl.ROOTurl + GlobalControl.operationURL, dictionary, this.Type.ToString(), info));
	}

	public void BackstageEventCallBack(EventBase e)
	{
		BackstageEvent backstageEvent = e as BackstageEvent;
		if (backstageEvent.IsSuccess)
		{
		}
		else
		{
			Debug.LogError("用户行为操作 Error");
		}
	}

	public void ModifyColor(string value)
	{
		this.SubmitLogToBackstage(BehaviorLogType.Color, value);
	}

	public void ModifyWindow(string value)
	{
	}

	public void ModifyHub(string value)
	{
	}

	public void HotPoint(string key, double value)
	{
		// Sent with a '.' decimal separator whatever the device's culture.
		this.SubmitLogToBackstage(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public void InCar(string value)
	{
		// Only the value "1" acts here, asking BackstageBaseOperation for heartbeats with the
		// current app mode and 10f; nothing is sent to the log.
		if (value.Equals("1"))
		{
			this.manager.GetComponent<BackstageBaseOperation>().ControlHeartBeats(GlobalControl.AppMode, 10f);
		}
	}

	public void OutCar(string value)
	{
		if (value.Equals("1"))
		{
			this.manager.GetComponent<BackstageBaseOperation>().ControlHeartBeats(GlobalControl.AppMode, 10f);
		}
	}

	public void Configuration(string value)
	{
	}

	public void Price(string value)
	{
	}

	public void Agency(string value)
	{
	}
}
