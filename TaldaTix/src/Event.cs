/*
 * Declares the EventBase marker class and the payload subclasses that EventManager hands to
 * listeners; each carries public fields set by its constructor. BackstageEvent is also filled
 * after construction, with response text, a callback and a retry count.
 */
using UnityEngine;
/// <summary>
/// 事件触发基类
/// </summary>
public class EventBase
{

}

public class BackstageEvent : EventBase
{
    /// <summary>
    /// Compared with ROOTurl plus an endpoint path in BackstageBaseOperation to pick the response
    /// branch.
    /// </summary>
    public string Url;
    public bool IsSuccess;
    public string Info;
    /// <summary>
    /// Per-request callback. It may be null, which the success path checks.
    /// </summary>
    public JTOCallback Callback;
    /// <summary>
    /// Retries left for the city/province request; an int field starts at 0 when unset.
    /// </summary>
    public int repeatNum;

    public BackstageEvent(string url ,bool isSuccess)
    {
        IsSuccess = isSuccess;
        Url = url;
    }
}

public class CircleLoadingEvent : EventBase
{
    public int loadingResult;
    public GameObject go;
    public CircleLoadingEvent(int loadingResult,GameObject obj)
    {
        this.loadingResult = loadingResult;
        this.go = obj;
    }
}

public class CarRotateEvent : EventBase
{
    public float angle;
    public CarRotateEvent(float angle)
    {
        this.angle = angle;
    }

}

public class ChangeSeatEvent : EventBase
{
    public string name;
    public ChangeSeatEvent(string n)
    {
        name = n;
    }
}

public class InOutCarEvent : EventBase
{
    public string character;
    public InOutCarEvent(string c)
    {
        character = c;
    }
}

public class StartElasticityEvent : EventBase
{
    public bool isOpen;
    public string name;
    public StartElasticityEvent(string name, bool isOpen)
    {
        this.name = name;
        this.isOpen = isOpen;
    }
}

public class EndElasticityEvent : EventBase
{
    public bool isOpen;
    public string name;
    public EndElasticityEvent(string name, bool isOpen)
    {
        this.name = name;
        this.isOpen = isOpen;
    }
}

public class CheckSourceEvent : EventBase
{
    public string SourceType;
    public CheckSourceEvent(string sourceType)
    {
        this.SourceType = sourceType;
    }
}

public class ColorEvent : EventBase
{
    public string ColorName;
    public ColorEvent(string colorname)
    {
        this.ColorName = colorname;
    }
}
