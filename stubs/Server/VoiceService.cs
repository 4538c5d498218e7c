// Stand-in backend (not the real one): the voice-recognition UDP service. It cannot recognise speech; it answers
// each utterance with the command it was given (--voice INTENT:OBJECT) as [[["OBJECT"],"INTENT"],UID].
// A packet from MicrophoneInput is: int user id, short frame count, short sequence, then 16-bit samples;
// 5 frames while speaking, fewer (or 0) when silence flushes the buffer, which ends the utterance.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Server
{
    public class VoiceService
    {
        readonly UdpClient udp;
        readonly string intent;
        readonly string target;
        readonly Dictionary<string, bool> heard = new Dictionary<string, bool>();

        public VoiceService(int port, string command)
        {
            udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
            if (!string.IsNullOrEmpty(command))
            {
                string[] parts = command.Split(new[] { ':' }, 2);
                intent = parts[0];
                target = parts.Length > 1 ? parts[1] : string.Empty;
            }
        }

        public void Start()
        {
            new Thread(Run) { IsBackground = true }.Start();
        }

        void Run()
        {
            while (true)
            {
                IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                byte[] packet = udp.Receive(ref from);
                if (packet.Length < 8)
                {
                    continue;
                }
                int uid = BitConverter.ToInt32(packet, 0);
                short frames = BitConverter.ToInt16(packet, 4);
                string key = from.ToString();
                bool voice = frames > 0 || heard.ContainsKey(key) && heard[key];
                heard[key] = frames >= 5 && voice;
                if (frames >= 5 || !voice || intent == null)
                {
                    continue;
                }
                string reply = JsonConvert.SerializeObject(new object[] { new object[] { new[] { target }, intent }, uid });
                Console.WriteLine("voice: utterance from " + uid + " -> " + reply);
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                udp.Send(bytes, bytes.Length, from);
            }
        }
    }
}
