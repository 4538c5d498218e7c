/*
 * Records from the default microphone into an 8000 Hz clip of up to RECORD_TIME seconds, plays it
 * back on demand, and uploads it as 16-bit PCM in a form post. pos carries the recorded sample
 * count from the stop methods to GetClipData, which consumes and resets it, so a stop must come
 * before reading data.
 */
using UnityEngine;
using System.Collections;
using Voice;
using System;
using System.Collections.Generic;

public class VoiceManager : MonoBehaviour {

    string url = GlobalControl.ROOTurl + "api/voicemsg";
    private AudioSource _audio;
    /// <summary>
    /// Created on first access, so the component only gets an AudioSource once something uses it.
    /// </summary>
    private AudioSource audio
    {
        get
        {
            if (_audio == null)
            {
                _audio = gameObject.AddComponent<AudioSource>();
            }
            return _audio;
        }
    }

    private int pos;
    //录音最大长度
    private int RECORD_TIME = 60;
  
    private int deviceCount;
    // Use this for initialization
	void Start () {
        string[] devices = Microphone.devices;
        deviceCount = devices.Length;
        if (deviceCount == 0)
        {
            print("no microphone found");
        }
	}

    public void StartRecord()
    {
        if (deviceCount == 0)
        {
            print("no microphone found");
            return;
        } 
        audio.Stop();
        audio.loop = false;
        audio.mute = true;

        // Null selects the default device; the clip does not loop, so recording stops on its own
        // after RECORD_TIME seconds, 480000 samples at 8000 Hz.
        audio.clip = Microphone.Start(null, false, RECORD_TIME, 8000);
        // Blocks the frame until the microphone has written at least one sample; the muted
        // AudioSource then plays the live clip.
        while (!(Microphone.GetPosition(null) > 0)) { }
        audio.Play();
        Debug.Log("StartRecord");
    }

    public void ReStartRecord() {
        if (!Microphone.IsRecording(null))
        {
            // A recording that has already ended is simply started again.
            StartRecord();
            return;
        }
        pos = Microphone.GetPosition(null);
        Debug.Log(" 重新录音");
        Microphone.End(null);
        audio.Stop();
        StartRecord();
    }

    //停止录音
    public void StopRecord()
    {  
        if (!Microphone.IsRecording(null))
        {
            // A recording that ended by itself at RECORD_TIME filled its whole clip.
            if (audio.clip != null)
                pos = audio.clip.samples;
            return;
        }
        // The position is read before End so pos holds how many samples were captured.
        pos = Microphone.GetPosition(null);
        print("pos=" + pos);
        Microphone.End(null);
        audio.Stop();
    }

    /// <summary>
    /// 上传录音
    /// </summary>
    public IEnumerator UploadVoice(string dealerId)
    {
        if(Microphone.IsRecording(null))
        {
            StopRecord();
            // Waits one frame after stopping before reading the clip.
            yield return null;
        }

        byte[] data = GetClipData();
        string name = "VoiceClip.bytes";
        StartCoroutine(uploaddata(data, name, dealerId));
    }

    IEnumerator uploaddata(byte[] bytes, string name, string dealerId)
    {
        WWWForm newForm = new WWWForm();
        newForm.AddBinaryData("file", bytes, name);
        newForm.AddField("car_id", GlobalControl.CAR_ID);
        newForm.AddField("uid", GlobalControl.userID);
        newForm.AddField("token", GlobalControl.token);
        newForm.AddField("dealer", dealerId);
        // The request is polled once per frame; only a failure is logged, and a success is not
        // reported.
        WWW w = new WWW(url, newForm);
        while (!w.isDone)
        {
            yield return new WaitForEndOfFrame();
        }
        if (w.error != null)
        {
            Debug.LogError(w.error + "aaaaa");
        }
    }


    public byte[] GetClipData()
    {
        if (audio.clip == null)
        {
            Debug.Log("GetClipData audio.clip is null");
            return null;
        }

        float[] f = new float[pos];
        Debug.Log(f);
        pos = 0;
        // Reads pos samples from the clip start; pos is already zeroed, so the same recording is
        // not read twice.
        audio.clip.GetData(f, 0);
        byte[] outData = new byte[f.Length * 2];
        int rescaleFactor = 32767; //to convert float to Int16   
        for (int i = 0; i < f.Length; i++)
        {
            // Each sample scales by 32767 and truncates to a short, written in BitConverter's byte
            // order: 0.5 becomes 16383.
            short val = (short)(f[i] * rescaleFactor);
            byte[] byteArr = BitConverter.GetBytes(val);
            outData[i * 2] = byteArr[0];
            outData[i * 2 + 1] = byteArr[1];
        }
        // With pos at zero the array is empty and null is returned.
        if (outData == null || outData.Length <= 0)
        {
            Debug.Log("GetClipData intData is null");
            return null;
        }
        return outData;
    }

    //回放录音
    public void PlayRecord()
    {
        if (Microphone.IsRecording(null))
            return;
        if (audio.clip == null)
            return;
        // Playback unmutes the source that was muted while recording.
        audio.mute = false;
        audio.loop = false;
        audio.Play();
    }

}
public class VoiceRecognition
{
    public string Object;
    public string Intent;
}
