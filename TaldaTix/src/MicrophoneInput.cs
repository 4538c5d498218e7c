/*
 * Streams microphone audio to a speech-recognition server over UDP and applies the recognised
 * object and intent. onStartBtnClick, called from Start, resolves the server host, lays out the
 * send buffer with the user ID in its first four bytes, opens the UDP client, schedules
 * ReceiveData every half second and starts recording. FixedUpdate drains new samples into the
 * voice buffer in 20 ms frames and sends packets of five frames, plus shorter packets when silence
 * is detected. ReceiveData polls the same socket on the main thread and passes each parsed reply
 * to VoiceRec.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine.UI;

using LitJson;


public class MicrophoneInput : MonoBehaviour
    {
        public static int SamplesPerSecond = 16000; // 16kHz
        public static int Channels = 1; // 1 Channels
        public static int MillisecondsPerFrame = 20;  // every 20ms an udp frame
        /// <summary>
        /// 16000 * 1 / 1000 * 20 = 320 samples per frame.
        /// </summary>
        public static int SamplesPerFrame = (((MicrophoneInput.SamplesPerSecond * MicrophoneInput.Channels) / 1000) * MicrophoneInput.MillisecondsPerFrame);	// 320 Samples(each sample is 16 bits)
        public static int SamplesPer5Frame = (5 * MicrophoneInput.SamplesPerFrame);	// 1600 Samples(each sample is 16 bits)
        /// <summary>
        /// Two bytes per 16-bit sample: 1600 * 2 = 3200 bytes of audio per full packet.
        /// </summary>
        public static int BytesPer5Frame = (MicrophoneInput.SamplesPer5Frame * 2);
        private Voice.VoiceBuffer vbuf;
        private int silent_count;

        public Text textLog;
        private string logstr;

        private bool recording;
        private AudioClip audioClip;
        private int _pos;

        private IPEndPoint remoteEndPoint;
        private UdpClient client;
        public static string receiveVoiceData = null;
        public List<VoiceRecognition> VRlist = new List<VoiceRecognition>();

        private Thread receiveThread;

        private byte[] sendbytebuf;
        private short[] sendbuf;
        private short frameseq = 0;


        private void Start()
        {
            onStartBtnClick();
        }

        private void ReceiveData()
        {
            try
            {
				// Available > 0 keeps Receive from blocking the main thread, since this runs
				// through InvokeRepeating; at most one datagram is read per call.
				if(client.Available>0)
				{
					Log("client.Available"+client.Available.ToString());
					byte[] receiveBytes = client.Receive(ref remoteEndPoint);
					Log(UnicodeEncoding.UTF8.GetString(receiveBytes));
                    if (UnicodeEncoding.UTF8.GetString(receiveBytes) != receiveVoiceData)
                    {
                        receiveVoiceData = UnicodeEncoding.UTF8.GetString(receiveBytes);
                    }
                    if (receiveVoiceData != null)
                    {
                        JsonData jsondata = JsonMapper.ToObject(receiveVoiceData);
                        VoiceRecognition vr = new VoiceRecognition();
                        Debug.Log(jsondata[0][0][0] + " , " + jsondata[0][1]);
                        // The object comes from jsondata[0][0][0] and the intent from
                        // jsondata[0][1]; a reply of another shape throws and is logged by the
                        // catch below.
                        vr.Object = (string)jsondata[0][0][0];
                        vr.Intent = (string)jsondata[0][1];
                        VRlist.Add(vr);
                        receiveVoiceData = null;

                        if (VRlist.Count > 0)
                        {
                            VoiceRec.Instance().VoiceMethod(VRlist[0].Object, VRlist[0].Intent);
                            textLog.text = VRlist[0].Object + "       " + VRlist[0].Intent;
                            VRlist.RemoveAt(0);
                        }
                    }
                    Debug.Log("receive Voice Dat=" + receiveVoiceData);
				} 


         }
		catch (System.Exception err)
		{
			Log("ReceiveData error " + err.Message);
		}
        }


		
		// 开始语音识别
		public void onStartBtnClick()
		{
			{
				IPAddress[] ips = Dns.GetHostAddresses("app.example");
				if (ips.Length < 1) return;
				int port = 9005;
				remoteEndPoint = new IPEndPoint(ips[0], port);

			 	int[] userid = {0};
				userid[0] = int.Parse(GlobalControl.userID);

				
				sendbuf = new short[SamplesPer5Frame + 4]; // short[1604] = 2+2( seq & validframenum, 1604*2 bytes in total), +1600( voice val)
				sendbytebuf = new byte[sendbuf.Length * 2];

				frameseq = 0;

				// The user ID fills bytes 0-3 of every packet; later copies start at byte 4, so
				// this header stays in place.
				Buffer.BlockCopy (userid, 0, sendbytebuf, 0, userid.Length * 4);
				if (client != null) client.Close();
				client = new UdpClient();	

                CancelInvoke("ReceiveData");
                InvokeRepeating("ReceiveData", 0.1f, 0.5f);

				StartRecord();

				vbuf = new Voice.VoiceBuffer(MicrophoneInput.SamplesPerFrame, MicrophoneInput.SamplesPerSecond, true);
			}
		}

        private void FixedUpdate()
        {
            if (recording)
            {
                ProcessRecording();
            }
        }

        private void ProcessRecording()
        {
            if (!recording || audioClip == null) return;

            // 读取audioClip里新的采样数据
            int pos = Microphone.GetPosition(null);
            // The clip loops, so adding its length before the modulo counts samples written since
            // _pos across a wrap: with 160000 samples, _pos 159000 and pos 680, (160000 + 680 -
            // 159000) % 160000 = 1680, cut to 1600 whole frames.
            int len = (audioClip.samples + pos - _pos) % audioClip.samples;

            len -= len % MicrophoneInput.SamplesPerFrame;

            if (len < MicrophoneInput.SamplesPerFrame) return;

            float[] fsamples = new float[len + MicrophoneInput.SamplesPerFrame];
            audioClip.GetData(fsamples, _pos);
            // _pos advances by whole frames only, so leftover samples are read again next call.
            _pos = (_pos + len) % audioClip.samples;


            // 写入缓冲区，并发送

            bool isSilent = false;
            for (int i = 0; i < len; i += MicrophoneInput.SamplesPerFrame)
            {
                vbuf.write_float(fsamples, i, MicrophoneInput.SamplesPerFrame, out isSilent);

                while (vbuf.Length >= MicrophoneInput.SamplesPer5Frame)
                {
                    // Audio lands at short index 4, which becomes byte 8 of the packet; shorts 2
                    // and 3 carry the frame count and sequence number.
                    if (vbuf.Read(sendbuf, 4, MicrophoneInput.SamplesPer5Frame))
                    {
                        sendbuf[2] = 5;
                        sendbuf[3] = frameseq++;

                        // Byte offset 4 of sendbuf is short index 2, so the packet is 4 bytes of
                        // ID, 4 bytes of count and sequence, then 3200 bytes of audio: 3208 bytes
                        // in all.
                        System.Buffer.BlockCopy(sendbuf, 4, sendbytebuf, 4/*offset*/, 4  /*seq & validframe*/ + MicrophoneInput.BytesPer5Frame);

                        SendToNetwork(sendbytebuf, MicrophoneInput.BytesPer5Frame + 8);
                    }
                }
                // On a silent frame a partial packet is flushed with its real frame count; with
                // nothing buffered, a header-only packet with count 0 is sent only while
                // silent_count is below 2, and speech resets the count.
                if (isSilent)
                {
                    silent_count++;
                    int buffered = vbuf.Length;
                    if (buffered > 0)
                    {
                        if (vbuf.Read(sendbuf, 4, buffered))
                        {
                            sendbuf[2] = (short)(buffered / MicrophoneInput.SamplesPerFrame);
                            sendbuf[3] = frameseq++;
                            System.Buffer.BlockCopy(sendbuf, 4, sendbytebuf, 4, 4 + buffered * 2);

                            SendToNetwork(sendbytebuf, buffered * 2 + 8);

                        }
                    }
                    else if (silent_count < 2)
                    {
                        sendbuf[2] = 0;
                        sendbuf[3] = frameseq++;

                        System.Buffer.BlockCopy(sendbuf, 4, sendbytebuf, 4, 4);

                        SendToNetwork(sendbytebuf, 8);

                    }
                }
                else
                {
                    silent_count = 0;
                }
            }
        }

        private void SendToNetwork(byte[] data, int len)
        {
            try
            {
                client.Send(data, len, remoteEndPoint);
            }
            catch (System.Exception err)
            {
                Debug.Log("----SendToNetwork error " + err.Message);
            }

        }

        private void StartRecord()
        {
            if (!Microphone.IsRecording(null))
            {
                Debug.Log("--StartRecord");
                recording = true;
               audioClip = Microphone.Start(null, true, 10, MicrophoneInput.SamplesPerSecond);
               
                // Busy-waits until the microphone has written its first sample, so _pos starts at
                // the live write position.
                while ((_pos = Microphone.GetPosition(null)) < 1) 
                    Debug.Log("_pos="+_pos);

                Debug.Log("-Microphone " + MicrophoneInput.SamplesPerSecond + " frequency:" + audioClip.frequency);
            }
        }
        private void StopRecord()
        {
            Microphone.End(null);
            recording = false;

            CancelInvoke("ReceiveData"); 
        }

        // Clean up when this component is destroyed or disabled
        private void OnDisable()
        {
            StopRecord();
        }

        private void OnDestroy()
        {
            if (client != null) client.Close();
        }

        private void Log(string s) {
            Debug.Log(s);
        }
	   
   } 
