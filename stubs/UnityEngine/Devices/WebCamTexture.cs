// Stand-in for Unity's WebCamTexture: there is no camera here, so no device is listed; a texture
// made for a named device only keeps its size and whether it is playing.
namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; set; }
    }

    public sealed class WebCamTexture : Texture
    {
        static readonly WebCamDevice[] none = new WebCamDevice[0];

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
        {
            this.deviceName = deviceName;
            width = requestedWidth;
            height = requestedHeight;
        }

        public static WebCamDevice[] devices { get { return none; } }

        public string deviceName { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }
    }
}
