/*
 * Sends one GET request to GlobalControl.ROOTurl plus the login path, with the phone number saved
 * under userinfo_phone. After the first call, isSend makes every later SendMessage call on this
 * component do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SendConfirmMessage : MonoBehaviour
{
    private bool isSend = false;
    private string codeURL = "api/user/login?phone=";
    private string phone = string.Empty;

    // Use this for initialization
    void Start()
    {
        phone = PlayerPrefs.GetString("userinfo_phone");
    }

    public void SendMessage()
    {
        StartCoroutine(Send(GlobalControl.ROOTurl + codeURL + phone));
    }

    IEnumerator Send(string url)
    {
        if (!isSend)
        {
            isSend = true;
            WWW www = new WWW(url);
            yield return www;
        }
    }
}
