/*
 * Bridges a platform WebRTC peer connection to a WebSocket signaling server for Unity, exchanging
 * JSON messages. WebSocket callbacks may run on another thread, so they only parse incoming text
 * and enqueue it under a lock. The application must call Tick repeatedly: it reconnects, raises
 * events, polls the platform client for local descriptions and ICE candidates, flushes queued
 * outgoing messages and dispatches queued signaling. Messages whose type is not a known signaling
 * type are handed back to the caller as Tick's result. On platforms other than Android a
 * do-nothing client is used, so signaling runs but no media session is ever produced.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using WebSocketSharp;
using System.Threading;
using Newtonsoft.Json;

namespace net.galdarel.apprtc {
	/// <summary>
	/// Holds one WebSocket at a time and the platform client chosen in the constructor; Dispose
	/// closes both.
	/// </summary>
	public class AppRTCClient: IDisposable {
		public string SignalingUri { get; set; }

		/// <summary>
		/// When true, Tick calls ConnectRoom once the socket has left the Connecting and Open
		/// states. A socket that was never created does not count as broken, so the caller must
		/// make the first ConnectRoom call.
		/// </summary>
		public bool auto_reconnect_ws = true;

		public delegate void ElloEventHandler(object sender);
		public event ElloEventHandler Ello;
		public delegate void ByebyeEventHandler(object sender);
		public event ByebyeEventHandler Byebye;
		public delegate void HangupEventHandler(object sender);
		public event HangupEventHandler Hangup;
		public delegate void AudioReadyEventHandler(object sender);
		public event AudioReadyEventHandler AudioReady;
		/// <summary>
		/// When raised for an "ello" message, the arguments are taken from reused fields: name from
		/// sdp, id from sdpMLineIndex, type from sdpMid and avatar from candidate.
		/// </summary>
		public delegate void SomebodyInEventHandler(object sender, string name, int id, string type, string avatar);
		public event SomebodyInEventHandler SomebodyIn;
		protected virtual void OnEllo() {
			if (Ello != null) {
				Ello(this);
			}
		}
		protected virtual void OnByebye() {
			if (Byebye != null) {
				Byebye(this);
			}
		}
		protected virtual void OnHangup() {
			if (Hangup != null) {
				Hangup(this);
			}
		}
		protected virtual void OnAudioReady() {
			if (AudioReady != null) {
				AudioReady(this);
			}
		}
		protected virtual void OnSomebodyIn(string name, int id, string type, string avatar) {
			if (SomebodyIn != null) {
				SomebodyIn(this, name, id, type, avatar);
			}
		}

		private WebSocket ws;
		/// <summary>
		/// Set when a local description has been requested. Tick keeps polling until the platform
		/// client returns a non-empty one.
		/// </summary>
		private bool wait_create_offer_done;
		private bool wait_create_answer_done;
		/// <summary>
		/// Once a description has been set or sent, Tick polls for local ICE candidates and
		/// removals on every call; a "bye" clears this.
		/// </summary>
		private bool need_check_ice;
		/// <summary>
		/// Once set, every later Tick raises Byebye and returns null without doing anything else;
		/// no code here clears it.
		/// </summary>
		private bool bye;

		/// <summary>
		/// Appended to the URI as "r" and incremented on each connection attempt, so the first
		/// attempt uses "&amp;r=0", the next "&amp;r=1", and so on.
		/// </summary>
		private int rId = 0;

		private readonly Queue<string> sendQueue;
		/// <summary>
		/// Incoming messages with one of these types are queued for internal dispatch; all other
		/// messages go to recvQueue.
		/// </summary>
		private readonly string[] signalTypes = new string[] { "offer", "answer", "candidate", "remove-candidates", "bye", "hangup", "webrtcup", "ello" };
		private readonly Queue<Signaling> signalQueue;
		private readonly Queue<string> recvQueue;

		private readonly IAppRTCClient client;

		public AppRTCClient()
		{
			bye = false;
			sendQueue = new Queue<string>();
			recvQueue = new Queue<string>();
			signalQueue = new Queue<Signaling>();

			if (isAndroid()) {
				client = new AppRTCClientAndroid();
			} else {
				client = new FakeAppRTCClient();
				Debug.Log ("no support the platform");
			}
		}

		/// <summary>
		/// Written by Ws_OnOpen on the socket thread and read and cleared in Tick, so Ello is
		/// raised on the thread that calls Tick.
		/// </summary>
		bool on_ws_open = false;

		// Process the queue and return the current result
		// Called by the application or the something.
		public Queue<string> Tick()
		{
			if (bye) {
				OnByebye ();
				return null;
			}

			// check the websocket and reconnect
			if (auto_reconnect_ws && IsWebsocketBroken ())
				ConnectRoom ();

			if (on_ws_open) {
				on_ws_open = false;
				OnEllo ();
			}

			// The native side produces candidates asynchronously, so they are polled here rather
			// than delivered by callback.
			if (need_check_ice) {
				checkLocalIceCandidates ();
				checkLocalRemoveIceCandidates ();
			}

			// Flushing runs before checkOffer and checkAnswer, so a description found on this tick
			// is queued now and actually sent on the next Tick.
			if (sendQueue.Count > 0)
				do_sendQueue ();

			if (wait_create_offer_done)
				checkOffer ();

			if (wait_create_answer_done)
				checkAnswer ();

			if (signalQueue.Count > 0)
				handleSignalingQueue ();

			// The queue is copied and cleared under the lock so the socket thread can keep
			// enqueueing. Tick returns null when there is nothing new.
			if (recvQueue.Count > 0) {
				Queue<string> ret = null;
				lock (recvQueue) {
					ret = new Queue<string> (recvQueue.ToArray ());
					recvQueue.Clear ();
				}
				return ret;
			}		

			return null;
		}

		/// <summary>
		/// Runs on the Tick thread while holding the signalQueue lock, so incoming socket messages
		/// wait until dispatch finishes. Handlers only touch sendQueue, never signalQueue, so the
		/// foreach is not disturbed.
		/// </summary>
		void handleSignalingQueue() {
			lock (signalQueue) {
				foreach (Signaling info in signalQueue) {
					if (info.type == "offer") {
						setRemoteDescription (info.type, info.sdp);
						// Marks an answer as awaited, so later ticks poll checkAnswer for it.
						wait_create_answer_done = true;
						need_check_ice = true;
					} else if (info.type == "answer") {
						setRemoteDescription (info.type, info.sdp);
						need_check_ice = true;
					} else if (info.type == "candidate") {
						addRemoteIceCandidate (info.sdpMid, info.sdpMLineIndex, info.candidate);
					} else if (info.type == "remove-candidates") {
						removeRemoteIceCandidates (info.candidates);
					} 
					else if (info.type == "bye") {
						// Replies with our own bye and flushes it before tearing down the platform
						// call.
						onCallHangUp ();
						need_check_ice = false;
						bye = true;
					} else if (info.type == "hangup") {
						hangup ();
						OnHangup ();
					} else if (info.type == "webrtcup") {
						OnAudioReady ();
					} else if (info.type == "ello") {
						OnSomebodyIn (info.sdp, info.sdpMLineIndex, info.sdpMid, info.candidate);
					}
				}
				signalQueue.Clear ();
			}
		}

		bool isAndroid() {
			return UnityEngine.Application.platform == RuntimePlatform.Android;
		}

		/// <summary>
		/// Expects a JSON array of Candidate objects; each one is sent as a separate "candidate"
		/// message.
		/// </summary>
		public void checkLocalIceCandidates() {
			string jsonCandidates = client.getLocalIceCandidates ();
			if (jsonCandidates == null || jsonCandidates.Length < 1)
				return;

			Debug.Log ("candidates " + jsonCandidates);
			Candidate[] candidates = JSON.parse<Candidate[]>(jsonCandidates);

			foreach (Candidate v in candidates) {
				sendLocalIceCandidate (v);
			}
		}

		public void checkLocalRemoveIceCandidates() {
			string jsonCandidates = client.getLocalRemoveIceCandidates ();
			if (jsonCandidates == null || jsonCandidates.Length < 1)
				return;

			sendLocalIceCandidateRemovals (jsonCandidates);
		}

		public void createOffer()
		{
			wait_create_offer_done = true;
			client.createOffer();
		}

		/// <summary>
		/// Returns early while the platform client has no description yet. On success it enables
		/// ICE polling and queues the returned JSON as-is, without wrapping it in a Signaling
		/// object.
		/// </summary>
		public void checkOffer() {
			if (!wait_create_offer_done)
				return;

			string jsonOffer = client.getLocalDescription ();

			if (jsonOffer == null || jsonOffer.Length < 1)
				return;

			wait_create_offer_done = false;
			need_check_ice = true;
			SendMessage (jsonOffer);

			Debug.Log ("local offer description " + jsonOffer);
		}

		public void createAnswer()
		{
			wait_create_answer_done = true;
			client.createAnswer();
		}

		public void checkAnswer() {
			if (!wait_create_answer_done)
				return;
			
			string jsonAnswer = client.getLocalDescription ();
			if (jsonAnswer == null || jsonAnswer.Length < 1)
				return;

			wait_create_answer_done = false;
			SendMessage (jsonAnswer);

			Debug.Log ("local answer description " + jsonAnswer);
		}

		public void setRemoteDescription(string type, string sdp) {
			client.setRemoteDescription (type, sdp);
		}

		public void addRemoteIceCandidate(string sdpMid, int sdpMLineIndex, string sdp) {
			client.addRemoteIceCandidate (sdpMid, sdpMLineIndex, sdp);
		}

		/// <summary>
		/// An empty array is ignored. Otherwise the candidates are re-serialized to a JSON string
		/// for the platform client.
		/// </summary>
		public void removeRemoteIceCandidates(Candidate[] candidates) {
			if (candidates.Length < 1)
				return;
			string values = JSON.stringify (candidates);
			client.removeRemoteIceCandidates (values);
		}

		/// <summary>
		/// Clears any pending offer or answer polling so Tick stops asking for descriptions after a
		/// hangup.
		/// </summary>
		private void hangup() {
			wait_create_offer_done = false;
			wait_create_answer_done = false;

			client.onCallHangUp ();
		}
		/// <summary>
		/// The order matters: the bye is queued and flushed at once, so it is sent while the socket
		/// is still open, before the platform call is torn down.
		/// </summary>
		public void onCallHangUp() {
			bye = true;
			sendBye ();
			do_sendQueue ();
			hangup ();
		}

		/// <summary>
		/// When the socket is not open, messages stay queued and go out on a later Tick after
		/// reconnecting.
		/// </summary>
		void do_sendQueue() {
			if (ws == null || ws.ReadyState != WebSocketState.Open)
				return;

			lock (sendQueue) {
				foreach (string msg in sendQueue)
					ws.Send (msg);
				
				sendQueue.Clear ();
			}
		}

		/// <summary>
		/// A null socket counts as not broken.
		/// </summary>
		public bool IsWebsocketBroken() {
			return ws != null && ws.ReadyState != WebSocketState.Connecting && ws.ReadyState != WebSocketState.Open;

		}

		/// <summary>
		/// Packs the name into sdp and the uid into sdpMLineIndex, the same fields a received
		/// "ello" is unpacked from.
		/// </summary>
		public void SayEllo(string name, int uid) {
			Signaling s = new Signaling ("ello") {
				sdp = name,
				sdpMLineIndex = uid
			};
			string data = JSON.stringify (s);
			SendMessage (data);
		}
		// messager interface
		public void sendOfferSdp(string sdp) {
			string data = JSON.stringify (new Signaling("offer") { sdp = sdp });
			SendMessage (data);
		}

		public void sendAnswerSdp(string sdp) {
			string data = JSON.stringify (new Signaling("answer") { sdp = sdp });
			SendMessage (data);
		}

		public void sendBye() {
			bye = true;
			Signaling info = new Signaling ("bye");
			string data = JSON.stringify (info);
			SendMessage (data);
		}

		public void sendLocalIceCandidate(Candidate c) {
			
			string data = JSON.stringify (new Signaling("candidate") {
				candidate = c.candidate,
				sdpMid = c.sdpMid,
				sdpMLineIndex = c.sdpMLineIndex
			});

			SendMessage (data);
		}

		/// <summary>
		/// Takes a JSON array of Candidate. An empty string or an empty parsed array sends nothing.
		/// </summary>
		public void sendLocalIceCandidateRemovals(string sdps) {
			if (sdps.Length < 1)
				return;
			
			Signaling info = new Signaling ("remove-candidates");
			info.candidates = JSON.parse<Candidate[]> (sdps);
			
			if (info.candidates.Length < 1)
				return;

			string data = JSON.stringify (info);
			SendMessage (data);
		}

		/// <summary>
		/// Only enqueues the message; it is sent when do_sendQueue runs during Tick.
		/// </summary>
		public void SendMessage(string msg) {
			lock (sendQueue) {
				sendQueue.Enqueue (msg);
			}
		}

		public void SendMessage(Signaling info) {
			string msg = JSON.stringify (info);
			SendMessage (msg);
		}

		public bool AllPermissionGrant()
		{
			return client.AllPermissionGrant ();
		}

		public bool IsCallHangup()
		{
			return client.IsCallHangup ();
		}

		public void Close()
		{
			if (client != null)
				client.Close ();
		}

		/// <summary>
		/// Does nothing unless the platform reports no active call. Both option objects are
		/// serialized to JSON for the platform client. An offerer starts polling for its local
		/// description without calling createOffer.
		/// </summary>
		public void Call(IceServer[] iceServers, bool isOffer, string useSpeakerphone)
		{
			if (!IsCallHangup ())
				return ;
			
			PeerConnectionParameters pcp = new PeerConnectionParameters (useSpeakerphone);
			string rtcOption = JSON.stringify (pcp);

			SignalingParameters sigOption = new SignalingParameters ();
			sigOption.iceServers = iceServers;
			sigOption.initiator = isOffer;

			string rtcSigOption = JSON.stringify (sigOption);

			client.connect (rtcOption, rtcSigOption);

			wait_create_offer_done = isOffer;
		}

		/// <summary>
		/// Does nothing while a socket is connecting or open. If the URI has no query, "?" is added
		/// first, so "/ws" becomes "/ws?&amp;r=0" while "/ws?a=1" becomes "/ws?a=1&amp;r=0".
		/// ConnectAsync returns at once, and the open is reported through Ws_OnOpen.
		/// </summary>
		public void ConnectRoom()
		{
			Debug.Log ("threadid "+ Thread.CurrentThread.ManagedThreadId);
			if (ws != null) {
				if (ws.ReadyState == WebSocketState.Connecting || ws.ReadyState == WebSocketState.Open) {
					return;
				}
			}

			string uri = SignalingUri;
			if (uri.IndexOf ("?") == -1)
				uri += "?";

			ws = new WebSocket (uri + "&r=" + rId);
			rId++;

			ws.OnMessage += Ws_OnMessage;
			ws.OnClose += Ws_OnClose;
			ws.OnOpen += Ws_OnOpen;
			ws.OnError += Ws_OnError;

			on_ws_open = false;
			ws.ConnectAsync ();
		}

		/// <summary>
		/// The message is parsed only to read its type; unknown types are queued as the original
		/// raw string. A parse failure throws and is caught in Ws_OnMessage.
		/// </summary>
		void handle_signaling_msg(string msg) {
			Signaling info = JSON.parse<Signaling>(msg);
			bool isSignaling = Array.Exists(signalTypes, (string element) => {
				return element == info.type;
			});

			if (isSignaling) {
				lock (signalQueue) {
					signalQueue.Enqueue(info);
				}
			} else {
				lock (recvQueue){
					recvQueue.Enqueue(msg);
				}
			}
		}



		#region websocket event handle

		// It may be called in another thread, 
		void Ws_OnMessage (object sender, WebSocketSharp.MessageEventArgs e)
		{
			// Binary frames are ignored; only text is treated as signaling.
			if (!e.IsText)
				return;
			try {
				handle_signaling_msg (e.Data);
			} catch (Exception ex) {
				Debug.Log ("handle signal msg fail " + e.Data + " err: " + ex);
			}
		}

		void Ws_OnOpen (object sender, EventArgs e)
		{
			on_ws_open = true;
		}

		void Ws_OnError (object sender, ErrorEventArgs e)
		{
			Debug.Log ("websocket error " + e.Message);
		}

		void Ws_OnClose (object sender, CloseEventArgs e)
		{
			Debug.Log("websocket closed code: "+ e.Code +" reason: "+ e.Reason);
		}

		#endregion

		#region IDisposable implementation

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		/// <summary>
		/// Closes the platform client first, then the socket, unless the socket is already closing
		/// or closed.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			Close ();
			if (ws != null && ws.ReadyState != WebSocketState.Closing && ws.ReadyState !=  WebSocketState.Closed) {
				ws.Close ();
				ws = null;
			}
		}
		#endregion
	}

	/// <summary>
	/// Returns no descriptions or candidates, so offer, answer and ICE polling never complete. It
	/// reports no active call, so Call always proceeds.
	/// </summary>
	class FakeAppRTCClient:IAppRTCClient {

		public bool AllPermissionGrant()
		{
			return true;
		}

		public bool IsCallHangup()
		{
			return true;
		}

		public void Close()
		{
		}

		public void connect(string option, string roomOpt) {}

		public void createOffer() {}
		public void createAnswer() {}
		public void setRemoteDescription(string type, string sdp) {}
		public void addRemoteIceCandidate(string sdpMid, int sdpMLineIndex, string sdp) {}
		public void removeRemoteIceCandidates(string candidates) {}

		public string getLocalDescription() { return null; }
		public string getLocalIceCandidates() { return null; }
		public string getLocalRemoveIceCandidates() { return null; }
		public void onCallHangUp() {}
	}

	public class IceServer {
	    public string uri;
	    public string username;
	    public string password;

		public IceServer(string uri, string username = "", string password = "") {
			this.uri = uri;  
			this.username = username;
			this.password = password;
		}
	}

	public class Candidate {
		public string sdpMid;

		public int sdpMLineIndex;

		public string candidate;
	}

	/// <summary>
	/// A single message shape for every signaling type. Unset strings and arrays are left out by
	/// JSON.stringify, but the int sdpMLineIndex is always written, as 0 when unset.
	/// </summary>
	public class Signaling  {
		public string type;

		public string sdp;

		public int sdpMLineIndex;

		public string sdpMid;

		public string candidate;

		public Candidate[] candidates;

		public Signaling() {}
		public Signaling(string type) {
			this.type = type;
		}
	}

	/// <summary>
	/// clientId is never set here, so it is left out of the serialized JSON.
	/// </summary>
	public class SignalingParameters {
		public IceServer[] iceServers;
		public bool initiator;
		public string clientId;
	}

	/// <summary>
	/// Its public readonly fields are serialized into the rtc options JSON. Call sets only
	/// useSpeakerphone, so video stays off and audio defaults to OPUS at 32.
	/// </summary>
	public class PeerConnectionParameters {
	    public readonly bool videoCallEnabled;
	    public readonly bool tracing;
	    public readonly bool useCamera2;
		public readonly int videoWidth;
	    public readonly int videoHeight;
	    public readonly int videoFps;
	    public readonly int videoStartBitrate;
	    public readonly string videoCodec;
	    public readonly bool videoCodecHwAcceleration;
	    public readonly bool captureToTexture;
	    public readonly int audioStartBitrate;
	    public readonly string audioCodec;
	    public readonly bool noAudioProcessing;
	    public readonly bool useOpenSLES;
	    public readonly bool disableBuiltInAEC;
	    public readonly bool disableBuiltInAGC;
	    public readonly bool disableBuiltInNS;
	    public readonly bool enableLevelControl;
		public readonly string useSpeakerphone;


		public PeerConnectionParameters(string useSpeakerphone = "auto",
            bool videoCallEnabled = false, bool tracing = false, bool useCamera2 = false/* camera2 for android */,
            int videoWidth = 0, int videoHeight = 0, int videoFps = 0, int videoStartBitrate = 0,
            string videoCodec = "VP8", bool videoCodecHwAcceleration = true, bool captureToTexture = true, /* for android */
            int audioStartBitrate = 32, 
            string audioCodec = "OPUS", 
            bool noAudioProcessing = false, /*for android */
            bool useOpenSLES = false,  /* for android */
            bool disableBuiltInAEC = false, /* for android */ 
            bool disableBuiltInAGC = false,  /* for android */
            bool disableBuiltInNS = false, /* for android */
            bool enableLevelControl = false) /* for android */
        {
            this.videoCallEnabled = videoCallEnabled;
            this.useCamera2 = useCamera2;
            this.tracing = tracing;
            this.videoWidth = videoWidth;
            this.videoHeight = videoHeight;
            this.videoFps = videoFps;
            this.videoStartBitrate = videoStartBitrate;
            this.videoCodec = videoCodec;
            this.videoCodecHwAcceleration = videoCodecHwAcceleration;
            this.captureToTexture = captureToTexture;
            this.audioStartBitrate = audioStartBitrate;
            this.audioCodec = audioCodec;
            this.noAudioProcessing = noAudioProcessing;
            this.useOpenSLES = useOpenSLES;
            this.disableBuiltInAEC = disableBuiltInAEC;
            this.disableBuiltInAGC = disableBuiltInAGC;
            this.disableBuiltInNS = disableBuiltInNS;
            this.enableLevelControl = enableLevelControl;
			this.useSpeakerphone = useSpeakerphone;
        }
	}


	/// <summary>
	/// Thin wrapper over Newtonsoft.Json; stringify writes compact JSON and omits null members.
	/// </summary>
	public static class JSON {
		public static T parse<T>(string jsonString) {
			return JsonConvert.DeserializeObject<T>(jsonString);
		}

		public static string stringify(object jsonObject) {
			return JsonConvert.SerializeObject(
				jsonObject,
				Formatting.None,
				new JsonSerializerSettings {
					NullValueHandling = NullValueHandling.Ignore
				}
			);
		}
	}
}
