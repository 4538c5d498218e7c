/*
 * Tests AppRTCClient against an in-process WebSocket server on a free loopback port. Each test's
 * constructor clears the shared Room state, starts the server, connects the client and ticks until
 * the socket is open and Ello has fired. The client raises events and hands back messages only
 * from Tick, so TickUntil polls it every 10 ms for up to five seconds. NextSent takes what Room
 * received from its static queue, waiting up to five seconds.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using net.galdarel.apprtc;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;
using Xunit;

namespace AppRTC.Tests
{
    // The room on the signalling server: keeps the last client socket and what it sent.
    public class Room : WebSocketBehavior
    {
        /// <summary>
        /// These fields are static because the server creates the behaviour itself, and the test
        /// constructor resets both so nothing carries over between tests.
        /// </summary>
        public static Room Current;
        public static readonly BlockingCollection<string> Received = new BlockingCollection<string>();

        protected override void OnOpen() { Current = this; }
        protected override void OnMessage(MessageEventArgs e) { Received.Add(e.Data); }
        public void Push(string data) { Send(data); }
    }

    public class AppRTCClientTests : IDisposable
    {
        readonly WebSocketServer server;
        readonly AppRTCClient client;
        int ellos, byes;

        public AppRTCClientTests()
        {
            // Binding port 0 makes the system pick a free port, which is read and then released so
            // the WebSocket server can take it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            while (Room.Received.TryTake(out _)) { }
            Room.Current = null;
            server = new WebSocketServer(IPAddress.Loopback, port, false);
            server.AddWebSocketService<Room>("/api/rtc");
            server.Start();
            client = new AppRTCClient { SignalingUri = "ws://127.0.0.1:" + port + "/api/rtc" };
            client.Ello += s => ellos++;
            client.Byebye += s => byes++;
            client.ConnectRoom();
            Assert.True(TickUntil(() => ellos > 0 && Room.Current != null), "socket never opened");
        }

        public void Dispose()
        {
            client.Dispose();
            server.Stop();
        }

        bool TickUntil(Func<bool> done, List<string> passedOn = null)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000)
            {
                // Tick returns the messages the client does not handle itself, or null, and these
                // are collected only when the caller passes a list.
                Queue<string> got = client.Tick();
                if (got != null && passedOn != null) passedOn.AddRange(got);
                if (done()) return true;
                Thread.Sleep(10);
            }
            return false;
        }

        static JObject NextSent()
        {
            Assert.True(Room.Received.TryTake(out string data, 5000), "nothing reached the server");
            return JObject.Parse(data);
        }

        [Fact]
        public void ConnectRoomRaisesElloOnceOpen()
        {
            Assert.Equal(1, ellos);
        }

        [Fact]
        public void SayElloReachesServerWithNameAndUid()
        {
            client.SayEllo("Ann", 42);
            client.Tick();
            JObject sent = NextSent();
            Assert.Equal("ello", (string)sent["type"]);
            Assert.Equal("Ann", (string)sent["sdp"]);
            Assert.Equal(42, (int)sent["sdpMLineIndex"]);
        }

        [Fact]
        public void ReceivedElloRaisesSomebodyIn()
        {
            string got = null;
            client.SomebodyIn += (s, name, id, type, avatar) => got = name + "|" + id + "|" + type + "|" + avatar;
            // The ello fields carry the name in sdp, the id in sdpMLineIndex, the type in sdpMid
            // and the avatar in candidate, which the handler joins into the expected string.
            Room.Current.Push("{\"type\":\"ello\",\"sdp\":\"Bob\",\"sdpMLineIndex\":7,\"sdpMid\":\"saler\",\"candidate\":\"a.png\"}");
            Assert.True(TickUntil(() => got != null));
            Assert.Equal("Bob|7|saler|a.png", got);
        }

        [Fact]
        public void UnlistedTypeComesBackUnchanged()
        {
            const string msg = "{\"type\":\"control\",\"colorid\":\"3\"}";
            var passedOn = new List<string>();
            Room.Current.Push(msg);
            Assert.True(TickUntil(() => passedOn.Count > 0, passedOn));
            Assert.Equal(new[] { msg }, passedOn);
        }

        [Fact]
        public void ReceivedByeSendsOwnByeThenRaisesByebye()
        {
            Room.Current.Push("{\"type\":\"bye\"}");
            Assert.True(TickUntil(() => byes > 0));
            // The bye the client sends back is the next message the server gets.
            Assert.Equal("bye", (string)NextSent()["type"]);
        }

        [Fact]
        public void MalformedMessageIsDroppedAndHandlingGoesOn()
        {
            var passedOn = new List<string>();
            // The broken message comes first, so only the arrival of the note proves the client
            // went on after dropping it.
            Room.Current.Push("{not json");
            Room.Current.Push("{\"type\":\"note\"}");
            Assert.True(TickUntil(() => passedOn.Count > 0, passedOn));
            Assert.Equal(new[] { "{\"type\":\"note\"}" }, passedOn);
        }

        [Fact]
        public void RemoveCandidatesWithEmptyListSendsNothing()
        {
            // The empty list is followed by an ello, so if the removal sent anything it would be
            // read first and the type check would fail.
            client.sendLocalIceCandidateRemovals("[]");
            client.SayEllo("after", 1);
            client.Tick();
            Assert.Equal("ello", (string)NextSent()["type"]);
        }
    }
}
