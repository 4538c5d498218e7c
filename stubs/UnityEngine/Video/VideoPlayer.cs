// Stand-in for Unity's VideoPlayer and VideoClip: nothing is shown or heard; playing a file is a timer
// on Time that runs for the video's length (the setting UNITY_VIDEO_SECONDS, default 5) or forever
// when looping, and only while the player is active and enabled.
using System;
using System.Collections.Generic;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object { }

    public sealed class VideoPlayer : Behaviour
    {
        static readonly float fileLength = Setting("UNITY_VIDEO_SECONDS", 5f);
        readonly Dictionary<ushort, AudioSource> audioTargets = new Dictionary<ushort, AudioSource>();
        bool playing;
        float startTime;

        public string url { get; set; }
        public bool isLooping { get; set; }
        public ushort controlledAudioTrackCount { get; set; }

        public bool isPlaying { get { return playing && isActiveAndEnabled && (isLooping || Time.time - startTime < fileLength); } }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { audioTargets[trackIndex] = source; }

        public void Play()
        {
            Debug.Log("VideoPlayer " + name + " plays " + url);
            playing = true;
            startTime = Time.time;
        }

        public void Stop() { playing = false; }

        static float Setting(string name, float fallback)
        {
            float v;
            return float.TryParse(Environment.GetEnvironmentVariable(name), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out v) && v > 0 ? v : fallback;
        }
    }
}
