/*
 * Exercises the in-game dealer panel end to end through the shared game driver: paging the dealer
 * list, a list that fails to load, calls to a dealer, voice messages and voice commands. Calls run
 * against a salesperson client that joins the dealer's room over a WebSocket, so the test can both
 * read what the game sends and push replies that drive the game. Voice input comes from a WAV file
 * that SpeakFromWav writes and names in an environment variable before the microphone is used.
 * Voice messages are checked by reading the files the server fixture stores. Every test gets
 * network reachability set in the constructor, and Dispose clears it and removes the WAV file and
 * its variable.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using WebSocketSharp;
using Xunit;

namespace TaldaTix.Tests
{
    /// <summary>
    /// Being in the "game" collection gives the class the shared ServerFixture, and xUnit runs it
    /// serially with the other classes of that collection.
    /// </summary>
    [Collection("game")]
    public class DealerTests : IDisposable
    {
        const string Dealers = "MainCanvas/AgencyCanvas/";
        const string Record = Dealers + "RecordVoice/";
        readonly ServerFixture server;
        /// <summary>
        /// xUnit builds a new instance for every test, so every test has its own WAV path.
        /// File.Delete in Dispose does not throw when the file was never written.
        /// </summary>
        readonly string wav = Path.Combine(Path.GetTempPath(), "taldatix-voice-" + Guid.NewGuid().ToString("N") + ".wav");

        public DealerTests(ServerFixture server)
        {
            this.server = server;
            Engine.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public void Dispose()
        {
            Engine.Reachability = null;
            // The variable would otherwise carry the file into later tests in the same process.
            Environment.SetEnvironmentVariable("UNITY_MICROPHONE_WAV", null);
            File.Delete(wav);
        }

        // Opens the dealer list from the main menu and waits for its first page.
        static void OpenDealers()
        {
            Game.Gaze("MainCanvas/MainMenuCanvas/btnAgency");
            Assert.True(Game.RunUntil(() => Game.Shown(Bar(0))));
        }

        // Slot 0..9 of the page: two rows of five bars.
        static string Bar(int slot)
        {
            // Slots 0 to 4 fall in Row_1 and 5 to 9 in Row_2. For example, slot 7 gives
            // Row_2/item_2.
            return Dealers + "Agency/middle/Row_" + (slot / 5 + 1) + "/item_" + slot % 5;
        }

        // A 1 kHz tone of one second after the given silence, then silence.
        void SpeakFromWav(float silence)
        {
            const int rate = 16000;
            // The buffer holds the silence, then one second of tone, then 1.5 seconds of silence.
            // For example, silence 6 gives (6 + 2.5) * 16000 = 136000 samples, with the tone at
            // indices 96000 to 111999.
            short[] samples = new short[(int)((silence + 2.5f) * rate)];
            for (int i = 0; i < rate; i++)
                samples[(int)(silence * rate) + i] = (short)(16000 * Math.Sin(2 * Math.PI * 1000 * i / rate));
            using (var w = new BinaryWriter(File.Create(wav)))
            {
                // The RIFF size is the 36 header bytes after it plus two bytes per sample.
                w.Write("RIFF".ToCharArray()); w.Write(36 + samples.Length * 2); w.Write("WAVEfmt ".ToCharArray());
                // This is a 16-byte PCM format chunk: format 1, one channel, 16000 samples a
                // second, 32000 bytes a second, 2-byte blocks and 16 bits a sample.
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
                w.Write("data".ToCharArray()); w.Write(samples.Length * 2);
                foreach (short s in samples) w.Write(s);
            }
            Environment.SetEnvironmentVariable("UNITY_MICROPHONE_WAV", wav);
        }

        // The salesperson's side of a dealer's RTC room.
        sealed class Saler : IDisposable
        {
            readonly WebSocket ws;
            public readonly ConcurrentQueue<JObject> Heard = new ConcurrentQueue<JObject>();

            public Saler(string dealer)
            {
                ws = new WebSocket("ws://app.example/api/rtc?role=saler&dealer=" + dealer);
                // Every message is parsed as JSON and queued as it arrives, possibly off the test
                // thread, so the queue is a concurrent one.
                ws.OnMessage += (s, e) => Heard.Enqueue(JObject.Parse(e.Data));
                ws.Connect();
            }

            public JObject Got(string type)
            {
                // This scans without removing anything, so an old message of the same type still
                // matches until the queue is drained.
                return Heard.FirstOrDefault(m => (string)m["type"] == type);
            }

            public void Say(object message)
            {
                ws.Send(JObject.FromObject(message).ToString());
            }

            public void Dispose()
            {
                ws.Close();
            }
        }

        // Calls the nearest online dealer (101, the second) and lets its salesperson answer.
        static void Call(Saler saler)
        {
            Game.Gaze(Bar(1) + "/OnlineState/Online");
            Assert.True(Game.Shown(Dealers + "ReminderAndWaitting/Waitting"));
            // The game's offer reaches the salesperson as an "ello" message. The wait uses a
            // longer bound of 50.
            Assert.True(Game.RunUntil(() => saler.Got("ello") != null, 50));
            // The offer carries the logged-in user's ID as an integer in its sdpMLineIndex field.
            Assert.Equal(int.Parse(GlobalControl.userID), (int)saler.Got("ello")["sdpMLineIndex"]);
            // An "ello" from the salesperson answers the call, and the game then swaps the waiting
            // panel for the chat panel.
            saler.Say(new { type = "ello", sdp = "王经理", sdpMLineIndex = 7, sdpMid = "saler" });
            Assert.True(Game.RunUntil(() => Game.Shown(Dealers + "Chatting")));
            Assert.False(Game.Shown(Dealers + "ReminderAndWaitting"));
        }

        [Fact]
        public void DealerListPagesShowOnlineStateAndShortNames()
        {
            Game.EnterVR();
            OpenDealers();
            Assert.False(Game.Shown("MainCanvas/MainMenuCanvas"));
            // Ten dealers fill the first page and two the second, which makes two pages.
            Assert.Equal("1/2", Game.Text(Dealers + "Agency/bottom/PageNum"));
            Assert.True(Enumerable.Range(0, 10).All(i => Game.Shown(Bar(i))));
            Assert.Equal("北京海淀塔尔达4S店", Game.Text(Bar(0) + "/ShopName"));
            // An offline dealer shows only its Offline mark.
            Assert.False(Game.Shown(Bar(0) + "/OnlineState/Online"));
            Assert.True(Game.Shown(Bar(0) + "/OnlineState/Offline"));
            Assert.True(Game.Shown(Bar(1) + "/OnlineState/Online"));
            // A name too long for the bar is cut and ends with the ··· marker.
            Assert.Equal("保定塔尔达汽车销售服务有限公司莲···", Game.Text(Bar(7) + "/ShopName"));

            Game.Gaze(Dealers + "Agency/bottom/Next");
            Assert.Equal("2/2", Game.Text(Dealers + "Agency/bottom/PageNum"));
            Assert.Equal("石家庄裕华塔尔达4S店", Game.Text(Bar(0) + "/ShopName"));
            // The second page shows two bars, and the rest are hidden.
            Assert.Equal(new[] { true, true, false }, new[] { 0, 1, 2 }.Select(i => Game.Shown(Bar(i))));
            // The indicator of the current page turns red.
            Assert.Equal(Color.red, Game.Find(Dealers + "Agency/bottom/Pages/Page_2").GetComponent<Image>().color);
            Game.Gaze(Dealers + "Agency/bottom/Next");
            // Next on the last page stays put.
            Assert.Equal("2/2", Game.Text(Dealers + "Agency/bottom/PageNum"));
            // A shorter list loaded on the second page starts again at its first.
            AgencyCanvas canvas = Game.Find("MainCanvas/AgencyCanvas").GetComponent<AgencyCanvas>();
            // Loading three dealers while on page 2 resets the list to a single page, shown from
            // its start.
            canvas.InitData(canvas.AgencyBarDataList.GetRange(0, 3));
            Assert.Equal("1/1", Game.Text(Dealers + "Agency/bottom/PageNum"));
            Assert.Equal(new[] { true, true, true, false }, new[] { 0, 1, 2, 3 }.Select(i => Game.Shown(Bar(i))));
            Game.Gaze(Dealers + "Agency/bottom/Last");
            Assert.Equal("北京海淀塔尔达4S店", Game.Text(Bar(0) + "/ShopName"));

            Game.Gaze(Dealers + "Agency/Close");
            Assert.False(Game.Shown(Dealers + "Agency"));
            Assert.True(Game.Shown("MainCanvas/MainMenuCanvas"));
        }

        [Fact]
        public void DealerListThatFailsToLoadLeavesThePanelEmpty()
        {
            Game.EnterVR();
            // Points the list request at a path the server does not serve. The two-second wait
            // gives the request time to fail.
            GlobalControl.ssssInfoURL_VR = "api/dealer/missing";
            Game.Gaze("MainCanvas/MainMenuCanvas/btnAgency");
            Game.Do("wait 2");
            Assert.True(Game.Shown(Dealers + "Agency"));
            // The panel opens, but no bar is filled.
            Assert.False(Enumerable.Range(0, 10).Any(i => Game.Shown(Bar(i))));
            Game.Gaze(Dealers + "Agency/Close");
            Assert.True(Game.Shown("MainCanvas/MainMenuCanvas"));
        }

        [Fact]
        public void CallIsDrivenByTheSalespersonUntilHangUp()
        {
            using (var saler = new Saler("101"))
            {
                Game.EnterVR();
                OpenDealers();
                Call(saler);

                // Plain messages from the salesperson, without a type, set the car colour, enter
                // the car and change the seat.
                saler.Say(new { colorid = "red" });
                Assert.True(Game.RunUntil(() => Game.Find("MainCanvas/ModifyCanvas/ModifyColor/red/Checkmark").activeSelf));
                saler.Say(new { action = "1" });
                Assert.True(Game.RunUntil(() => GlobalControl.InCar));
                saler.Say(new { transforminout = "RF" });
                var seats = Game.Car.GetComponent<CarInOutChangeSeatComponent>();
                // The "RF" message is expected to move the view to the seat named "second".
                Assert.True(Game.RunUntil(() => seats.CurrentSeat == "second"));

                Game.Gaze(Dealers + "Chatting/Close");
                // Closing the chat sends "bye" to the salesperson.
                Assert.True(Game.RunUntil(() => saler.Got("bye") != null));
                Assert.False(Game.Shown(Dealers + "Chatting"));
                Assert.True(Game.Shown(Dealers + "ReminderAndWaitting/Over"));
                // After hang-up the voice connection no longer holds its RTC room.
                Assert.Null(NetInteractionManager.Instance().GetComponent<BackstageAgency_VR>().voiceConnect.Apprtc);
            }
        }

        [Fact]
        public void SalespersonWhoHangsUpAndLeavesEndsTheCall()
        {
            using (var saler = new Saler("101"))
            {
                Game.EnterVR();
                OpenDealers();
                Call(saler);
                saler.Say(new { type = "bye" });
                // Closing the socket after "bye" leaves the game to end the call on its own.
                saler.Dispose();
                Assert.True(Game.RunUntil(() => Game.Shown(Dealers + "ReminderAndWaitting/Over")));
                Assert.False(Game.Shown(Dealers + "Chatting"));
                Assert.Null(NetInteractionManager.Instance().GetComponent<BackstageAgency_VR>().voiceConnect.Apprtc);
            }
        }

        [Fact]
        public void CallClosedWhileWaitingIsHungUp()
        {
            using (var saler = new Saler("101"))
            {
                Game.EnterVR();
                OpenDealers();
                Game.Gaze(Bar(1) + "/OnlineState/Online");
                // The offer is sent as soon as the call starts, before anyone answers.
                Assert.True(Game.RunUntil(() => saler.Got("ello") != null, 50));
                Game.Gaze(Dealers + "ReminderAndWaitting/Close");
                Assert.True(Game.RunUntil(() => saler.Got("bye") != null));
                Assert.Null(NetInteractionManager.Instance().GetComponent<BackstageAgency_VR>().voiceConnect.Apprtc);
                // A call that nobody answers within the minute is hung up too, and the recorder opens.
                while (saler.Heard.TryDequeue(out _)) { }
                OpenDealers();
                Game.Gaze(Bar(1) + "/OnlineState/Online");
                Assert.True(Game.RunUntil(() => saler.Got("ello") != null, 50));
                // The bound of 62 waits past the one-minute ring time for the game's own hang-up.
                Assert.True(Game.RunUntil(() => saler.Got("bye") != null, 62));
                Assert.True(Game.Shown(Record + "Start"));
            }
        }

        [Fact]
        public void VoiceMessageToAnOfflineDealerIsStoredForIt()
        {
            Game.EnterVR();
            SpeakFromWav(0);
            OpenDealers();
            // The dealer in the first slot of the second page is offline, so gazing at it opens
            // the recorder.
            Game.Gaze(Dealers + "Agency/bottom/Next");
            Assert.Equal("石家庄裕华塔尔达4S店", Game.Text(Bar(0) + "/ShopName"));
            Game.Gaze(Bar(0) + "/OnlineState/Offline");
            Assert.True(Game.Shown(Record + "Text"));
            Game.Gaze(Record + "Start");
            Assert.True(Game.Shown(Record + "Send"));
            Game.Gaze(Record + "Send");
            // The server stores the messages for a dealer under voicemsg/<dealer ID>.
            string dir = Path.Combine(server.Store, "voicemsg", "204");
            // Exactly one file is expected once the upload arrives.
            Assert.True(Game.RunUntil(() => Directory.Exists(dir) && Directory.GetFiles(dir).Length == 1));
            byte[] voice = File.ReadAllBytes(Directory.GetFiles(dir)[0]);
            // The stored size must fall between 32000 and 48000 bytes.
            Assert.InRange(voice.Length, 2 * 8000 * 2, 2 * 8000 * 3);
            // A non-zero byte shows that the tone was recorded, not only silence.
            Assert.Contains(voice, b => b != 0);
            // Recorded up to the limit, then recorded again and sent: the new recording is stored.
            Game.Gaze(Record + "Start");
            // Sixty-one seconds runs past the recording limit, after which ReStart is offered.
            Game.Do("wait 61");
            Game.Gaze(Record + "ReStart");
            Game.Gaze(Record + "Send");
            Assert.True(Game.RunUntil(() => Directory.GetFiles(dir).Length == 2));
            // Both stored files keep the short size, so the second upload holds the restarted
            // recording and not the one that ran to the limit.
            Assert.All(Directory.GetFiles(dir), f => Assert.InRange(new FileInfo(f).Length, 2 * 8000 * 2, 2 * 8000 * 3));
        }

        // The recorder's upload while the microphone still records, and its stop after the recording ended by itself.
        [Fact]
        public void VoiceMessageStillRecordingOrEndedByItselfIsUploaded()
        {
            Game.EnterVR();
            SpeakFromWav(0);
            // The recorder is taken from the VR environment's control object and driven directly,
            // without the panel.
            VoiceManager recorder = ENV_VR.Instance().Control.Find("VoiceManager").GetComponent<VoiceManager>();
            recorder.StartRecord();
            Game.Do("wait 1");
            // The upload starts a second into recording, while the microphone is still on.
            recorder.StartCoroutine(recorder.UploadVoice("205"));
            string dir = Path.Combine(server.Store, "voicemsg", "205");
            Assert.True(Game.RunUntil(() => Directory.Exists(dir) && Directory.GetFiles(dir).Length == 1));
            // The stored file must hold between 16000 and 32000 bytes.
            Assert.InRange(File.ReadAllBytes(Directory.GetFiles(dir)[0]).Length, 2 * 8000, 2 * 8000 * 2);
            recorder.StartRecord();
            Game.Do("wait 61");
            // StopRecord is called after the recording already ended at its limit.
            recorder.StopRecord();
            recorder.StartCoroutine(recorder.UploadVoice("206"));
            dir = Path.Combine(server.Store, "voicemsg", "206");
            Assert.True(Game.RunUntil(() => Directory.Exists(dir) && Directory.GetFiles(dir).Length == 1));
            // The stored size is exactly 960000 bytes, which at two bytes a sample and 8000
            // samples a second is sixty seconds.
            Assert.Equal(2 * 8000 * 60, File.ReadAllBytes(Directory.GetFiles(dir)[0]).Length);
        }

        [Fact]
        public void VoiceCommandPressesTheMenuButton()
        {
            // Six seconds of silence come before the tone, and the file is named before entering
            // VR so that voice recognition hears it from the start.
            SpeakFromWav(6);
            Game.EnterVR();
            Transform price = ENV_VR.Instance().PriceCanvas;
            // A scale of 0 means the price canvas is hidden, and 1 that it is shown.
            Assert.Equal(0, price.localScale.x);
            Assert.True(Game.RunUntil(() => price.localScale.x == 1, 15));
            // A reply of the plain shape, the command alone, closes it again.
            MicrophoneInput mic = Game.Find("Environment_Exhi/Control/VoiceRecognition").GetComponent<MicrophoneInput>();
            // The private UDP client is read by reflection only to learn the local port on which
            // it waits for recognition replies.
            var client = (UdpClient)typeof(MicrophoneInput).GetField("client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mic);
            byte[] reply = Encoding.UTF8.GetBytes("[[[\"OtherStyles\"],\"open\"]]");
            using (var service = new UdpClient())
                service.Send(reply, reply.Length, new IPEndPoint(IPAddress.Loopback, ((IPEndPoint)client.Client.LocalEndPoint).Port));
            Assert.True(Game.RunUntil(() => price.localScale.x == 0, 2));
        }
    }
}
