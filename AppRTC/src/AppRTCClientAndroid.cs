using UnityEngine;


namespace net.galdarel.apprtc
{
    /// <summary>
    /// Wraps one Java-side CallActivity instance; every call forwards by method name, so the Java
    /// method names and argument types must match exactly.
    /// </summary>
    public class AppRTCClientAndroid : IAppRTCClient
    {
        const string Examples_CLASS = "net.galdarel.apprtc.CallActivity";



        AndroidJavaObject _main = null;

        public AppRTCClientAndroid()
        {
            init();
        }

        void init()
        {
            // Returns early so repeated calls reuse the same Java object instead of creating a
            // second call component.
            if (this._main != null) {
                return;
            }

            // The Java object is built with the current Unity activity as its only constructor
            // argument.
            AndroidJavaClass Unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

            AndroidJavaObject currentActivity = Unity.GetStatic<AndroidJavaObject>("currentActivity");

            this._main = new AndroidJavaObject(Examples_CLASS, currentActivity);

        }

        public bool AllPermissionGrant()
        {
            init();

            bool result = this._main.Call<bool>("AllPermissionGrant");

            return result;
        }

        public bool IsCallHangup()
        {
            // With no Java object there is no call, so this reports hung up rather than creating a
            // component just to ask.
            if (this._main == null) {
                return true;
            }

            return this._main.Call<bool>("IsCallHangup");


        }

        public void Close()
        {
            if (this._main == null) {
                return;
            }

            this._main.Call("Close");

            // Clearing the field lets a later init() create a fresh component after a close.
            this._main = null;
        }

        public void connect(string option, string roomOpt)
        {
            this.init();

            this._main.Call("connect", option, roomOpt);


        }

        public void createOffer()
        {

            this.init();

            this._main.Call("createOffer");

        }


        public void createAnswer()
        {
            this.init();

            this._main.Call("createAnswer");
        }

        /// <summary>
        /// These calls do not run init(), so after Close() they throw until a method that does run
        /// it is called.
        /// </summary>
        public void setRemoteDescription(string type, string sdp)
        {
            this._main.Call("setRemoteDescription", type, sdp);
        }

        public void addRemoteIceCandidate(string sdpMid, int sdpMLineIndex, string sdp)
        {
            this._main.Call("addRemoteIceCandidate", sdpMid, sdpMLineIndex, sdp);

        }

        public void removeRemoteIceCandidates(string candidates)
        {
            this._main.Call("removeRemoteIceCandidates", candidates);
        }

        public string getLocalDescription()
        {
            return this._main.Call<string>("getLocalDescription");
        }

        public string getLocalIceCandidates()
        {
            return this._main.Call<string>("getLocalIceCandidates");
        }

        public string getLocalRemoveIceCandidates()
        {
            return this._main.Call<string>("getLocalRemoveIceCandidates");
        }

        public void onCallHangUp()
        {
            if (this._main != null)
            {
                this._main.Call("onCallHangUp");
            }
        }

    }

}
