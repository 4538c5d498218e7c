/*
 * Scene-wide MonoBehaviour singleton that runs coroutines for classes that cannot start them
 * themselves, and offers small helpers. These cover hashing, a Unix timestamp, number padding,
 * tree search, network state and simple UI rotate, fade and scale animations. Instance is set in
 * Awake, so it returns null until the component has woken. The animation methods each start a
 * coroutine on this component that changes the given Transform a fixed step every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

public class Tool : MonoBehaviour
{
    #region 单例模式
    private static Tool instance;
    
    public static Tool Instance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    #endregion

    #region 释放内存

    public void UnloadResources()
    {
        Resources.UnloadUnusedAssets(); GC.Collect();

    }
    #endregion

    #region 日期转时间戳
    /// <summary>
    /// 日期转时间戳
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public long ConvertDateTimeToLong(DateTime time)
    {
        // The Unix epoch converted to local time, so the result counts seconds from local midnight
        // of 1970-01-01; the cast drops fractional seconds.
        System.DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));

        return (long)(time - startTime).TotalSeconds;
    }
#endregion

    #region Md5加密

    /// <summary>
    /// Md5加密
    /// </summary>
    /// <param name="strToEncrypt"></param>
    /// <returns></returns>
    public string Md5Sum(string strToEncrypt)
    {
        byte[] sourceBytes = Encoding.UTF8.GetBytes(strToEncrypt);
        MD5 md5 = MD5.Create();
        byte[] md5Bytes = md5.ComputeHash(sourceBytes);
        md5.Dispose();

        string md5Str = string.Empty;

        for (int i = 0; i < md5Bytes.Length; i++)
        {
            // Each of the 16 hash bytes becomes two lowercase hex digits, giving 32 characters.
            md5Str += Convert.ToString(md5Bytes[i], 16).PadLeft(2, '0');
        }

        return md5Str.PadLeft(32, '0');
    }
#endregion

    #region 启动方法

    /// <summary>
    /// 启动一个协程
    /// </summary>
    /// <param name="customCoroutine"></param>
    public void StartCustomCoroutine(IEnumerator customCoroutine)
    {
        // Lets callers that are not MonoBehaviours run coroutines on this object; they stop if
        // this object is destroyed or disabled.
        base.StartCoroutine(customCoroutine);
    }
    #endregion 

    #region 转换数字显示

    /// <summary>
    /// 将整数补位转换成字符串
    /// </summary>
    /// <param name="isRight"></param>
    /// <param name="value"></param>
    /// <param name="digit"></param>
    /// <returns></returns>
    public string NumberAddZeroToString(bool isRight, int value, int digit)
    {
        string str = value.ToString();

        // Counts the digits of value past the first and subtracts them, leaving the number of
        // zeros to add; value 42 with digit 5 gets 3 zeros, "00042" or "42000" when isRight.
        digit--;

        while(value>0)
        {
            value /= 10;
            if (value > 0) { digit -= 1; }
        }

        if (isRight)
        {
            for (int i = 0; i < digit; i++) { str += "0"; }
        }
        else
        {
            for (int i = 0; i < digit; i++) { str = "0" + str; }
        }

        return str;
    }

    /// <summary>
    /// 截取某位数后面的小数显示
    /// </summary>
    /// <param name="digitInt"></param>
    /// <param name="digitFloat"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    public string LimitFloatDigit(int digitInt, int digitFloat, float value)
    {
        string strInt = string.Empty;
        string strFloat = string.Empty;

        int partLength;

        // Invariant culture makes '.' the separator. For 12.5 with digitInt 3 and digitFloat 2,
        // the last three integer digits padded left give "012", and the fraction padded right
        // gives "50", so the result is "012.50".
        string[] parts = value.ToString(CultureInfo.InvariantCulture).Split('.');

        partLength = parts[0].Length;

        for (int i = 0; i < digitInt; i++)
        {
            if (i < partLength)
            {
                strInt = parts[0][partLength - i - 1] + strInt;
            }
            else
            {
                strInt = "0" + strInt;
            }
        }


        // A whole number prints without '.', so ".0" is added to get a fraction part.
        if (parts.Length == 1) { parts = (value.ToString(CultureInfo.InvariantCulture) + ".0").Split('.'); }

        partLength = parts[1].Length;

        for (int i = 0; i < digitFloat; i++)
        {
            if (i < partLength)
            {
                strFloat += parts[1][i];
            }
            else
            {
                strFloat += "0";
            }
        }

        // With digitFloat 0 only the integer part is returned, with no dot.
        if(strFloat == string.Empty) { return strInt; }

        return strInt + "." + strFloat;
    }
    #endregion

    #region 递归遍历某方法
    //添加递归调用
    public delegate string RecursionCallFunction(Transform target);
    /// <summary>
    /// 递归遍历对象，如果为‘yes’则停止，如果此对象没有，则执行另一个对象
    /// </summary>
    /// <param name="self"></param>
    /// <param name="fun"></param>
    /// <returns></returns>
    public Transform RecursionTraverse(Transform self, RecursionCallFunction fun)
    {
        // Depth-first, parent before children: returns the first Transform for which fun returns
        // "yes", or null. fun must not return null, since Equals is called on its result.
        string result = fun(self);
        if (result.Equals("yes"))
        {
            return self;
        }
        if (self.childCount > 0)
        {
            for (int i = 0; i < self.childCount; i++)
            {
                Transform tf = RecursionTraverse(self.GetChild(i), fun);
                if(tf != null)
                {
                    return tf;
                }
            }
        }

        return null;
    }
    #endregion

    #region 等待事件触发
    public delegate void WaitCallFunction();
    /// <summary>
    /// 等待触发一个事件
    /// </summary>
    /// <param name="waitTime"></param>
    /// <param name="fun"></param>
    /// <returns></returns>
    public IEnumerator WaitForSecond(float waitTime, WaitCallFunction fun)
    {
        // Must be started as a coroutine; fun runs once, after waitTime seconds.
        yield return new WaitForSeconds(waitTime);
        fun();
    }
    #endregion

    #region 用来查看网络状态的

    /// <summary>
    /// 检查网络状态
    /// </summary>
    /// <returns></returns>
    public int NetWorkState()
    {
        // Maps reachability to NetSelect: 0 unreachable, 1 local area network, 2 carrier data; the
        // loader treats 0 as offline.
        if (Application.internetReachability == NetworkReachability.NotReachable) { GlobalControl.NetSelect = 0; }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) { GlobalControl.NetSelect = 1; }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) { GlobalControl.NetSelect = 2; }

        return GlobalControl.NetSelect;
    }
    #endregion

    #region 转动自身
    /// <summary>
    /// 特定顺序来转动自身的
    /// </summary>
    /// <param name="go"></param>
    /// <param name="angle"></param>
    public void TurnAround(Transform go, float angle) { StartCoroutine(Turn(go, angle)); }

    /// <summary>
    /// Rotates 10 degrees about z per frame until the total reaches angle; a positive angle fades
    /// the Image out and a negative one fades it in. For 30 the alpha goes 1, 0.67, 0.33, then is
    /// set to 0. An angle that is not a multiple of 10 is passed to the next multiple.
    /// </summary>
    private IEnumerator Turn(Transform go, float angle)
    {
        float deltaAngle = 0;
        float currentAngle = 0;

        if (angle > 0)
        {
            deltaAngle = 10.0f;

            do
            {
                go.localEulerAngles += new Vector3(0, 0, deltaAngle);
                go.GetComponent<Image>().color = new Color(1,1,1, 1 - (currentAngle / angle));
                currentAngle += deltaAngle;
                yield return 0;
            }
            while (currentAngle < angle);

            go.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        else
        {
            deltaAngle = -10.0f;

            do
            {
                go.localEulerAngles += new Vector3(0, 0, deltaAngle);
                go.GetComponent<Image>().color = new Color(1,1,1, currentAngle / angle);
                currentAngle += deltaAngle;
                yield return 0;
            }
            while (currentAngle > angle);

            go.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

    } 
#endregion 

    #region 改变按钮大小

    public void ChangeButtonScale(Transform button, float scale) { StartCoroutine(ChangeScaleOfX(button, scale)); } 

    /// <summary>
    /// Moves x scale by 0.1 per frame toward a target of 0 or 1, stops within 0.1 of it, then snaps
    /// to (scale, 1, 1).
    /// </summary>
    private IEnumerator ChangeScaleOfX(Transform button, float scale)
    {
        float speed = 0.1f;

        while (Mathf.Abs(button.GetComponent<RectTransform>().localScale.x - scale) > 0.1f)
        {
            if (scale == 0)
            {
                button.GetComponent<RectTransform>().localScale -= new Vector3(speed, 0, 0);
            }
            else if (scale == 1)
            {
                button.GetComponent<RectTransform>().localScale += new Vector3(speed, 0, 0);
            }

            yield return 0;
        }

        button.GetComponent<RectTransform>().localScale = new Vector3(scale, 1, 1);
    }

    public void ChangeHotSpotScale(Transform button, float scale, GameObject target) { StartCoroutine(ChangeScale(button, scale, target)); }

    private IEnumerator ChangeScale(Transform button, float scale, GameObject target)
    {
        float speed = 0.1f;
        // The parent is shown first so the growing or shrinking button is visible; after shrinking
        // to 0 the parent and target are hidden.
        button.parent.gameObject.SetActive(true);

        while (Mathf.Abs(button.GetComponent<RectTransform>().localScale.x - scale) > 0.1f)
        {
            if (scale == 0)
            {
                button.GetComponent<RectTransform>().localScale -= new Vector3(speed, 0, 0);
            }
            else if (scale == 1)
            {
                button.GetComponent<RectTransform>().localScale += new Vector3(speed, 0, 0);
            }

            yield return 0;
        }

        button.GetComponent<RectTransform>().localScale = new Vector3(scale, 1, 1);

        if (scale == 0) { button.parent.gameObject.SetActive(false); if (target != null) { target.SetActive(false); } }
    }
#endregion
}
