/*
 * Declares the call operations a platform client provides: creating offers and answers, reading
 * local descriptions and candidates as strings, applying remote ones, and lifecycle and permission
 * queries.
 */
using UnityEngine;


namespace net.galdarel.apprtc
{
    public interface IAppRTCClient
    {

        void createOffer();

        void createAnswer();

        string getLocalDescription();

        string getLocalIceCandidates();

        string getLocalRemoveIceCandidates();

        void setRemoteDescription(string type, string sdp);

        /// <summary>
        /// The candidate is identified by media id and m-line index, as in WebRTC ICE.
        /// </summary>
        void addRemoteIceCandidate(string sdpMid, int sdpMLineIndex, string sdp);

        void removeRemoteIceCandidates(string candidates);

        void onCallHangUp();

        bool IsCallHangup();

        void Close();

        bool AllPermissionGrant();

        void connect(string option, string roomOpt);

    }

}
