/*
 * Bridges the call interface to a Java object on Android through Unity's JNI wrappers, forwarding
 * each method to a same-named Java method on one held instance. That instance is built lazily from
 * Unity's current activity. AllPermissionGrant, connect, createOffer and createAnswer create it
 * when absent. Close releases it, so a later call to one of those builds a fresh one. Description
 * and candidate data cross the bridge as strings.
 */
using UnityEngine;


namespace net.galdarel.apprtc
{
    public class AppRTCClientAndroid : IAppRTCClient
    {
        const string CALL_ACTIVITY_CLASS = "net.galdarel.apprtc.CallActivity";



        /// <summary>
        /// Java-side call object; null before init and after Close, a state IsCallHangup reports as
        /// hung up.
        /// </summary>
        AndroidJavaObject _callActivity = null;

        public AppRTCClientAndroid()
        {
            init();
        }

        /// <summary>
        /// Returns early when the object already exists; otherwise it builds one, passing the Unity
        /// player's static currentActivity to the Java constructor.
        /// </summary>
        void init()
        {
            if (this._callActivity != null) {
                return;
            }

            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

            this._callActivity = new AndroidJavaObject(CALL_ACTIVITY_CLASS, currentActivity);

        }

        public bool AllPermissionGrant()
        {
            init();

            return this._callActivity.Call<bool>("AllPermissionGrant");
        }

        /// <summary>
        /// When no Java object exists (never created, or closed), this reports hung up without
        /// calling into Java.
        /// </summary>
        public bool IsCallHangup()
        {
            if (this._callActivity == null) {
                return true;
            }

            return this._callActivity.Call<bool>("IsCallHangup");


        }

        /// <summary>
        /// Closes on the Java side, then drops the reference, so a repeated Close does nothing.
        /// </summary>
        public void Close()
        {
            if (this._callActivity == null) {
                return;
            }

            this._callActivity.Call("Close");

            this._callActivity = null;
        }

        public void connect(string option, string roomOpt)
        {
            this.init();

            this._callActivity.Call("connect", option, roomOpt);


        }

        public void createOffer()
        {

            this.init();

            this._callActivity.Call("createOffer");

        }


        public void createAnswer()
        {
            this.init();

            this._callActivity.Call("createAnswer");
        }

        /// <summary>
        /// Unlike connect, createOffer and createAnswer, this does not call init, so a Java object
        /// must already exist.
        /// </summary>
        public void setRemoteDescription(string type, string sdp)
        {
            this._callActivity.Call("setRemoteDescription", type, sdp);
        }

        public void addRemoteIceCandidate(string sdpMid, int sdpMLineIndex, string sdp)
        {
            this._callActivity.Call("addRemoteIceCandidate", sdpMid, sdpMLineIndex, sdp);

        }

        public void removeRemoteIceCandidates(string candidates)
        {
            this._callActivity.Call("removeRemoteIceCandidates", candidates);
        }

        public string getLocalDescription()
        {
            return this._callActivity.Call<string>("getLocalDescription");
        }

        public string getLocalIceCandidates()
        {
            return this._callActivity.Call<string>("getLocalIceCandidates");
        }

        public string getLocalRemoveIceCandidates()
        {
            return this._callActivity.Call<string>("getLocalRemoveIceCandidates");
        }

        /// <summary>
        /// Does nothing when no Java object exists.
        /// </summary>
        public void onCallHangUp()
        {
            if (this._callActivity != null)
            {
                this._callActivity.Call("onCallHangUp");
            }
        }

    }

}
