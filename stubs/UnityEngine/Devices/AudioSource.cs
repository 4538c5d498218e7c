// Stand-in for Unity's AudioSource: nothing is heard; playing is a timer on Time, so a clip plays
// for its length (forever when looping). Play starts it over, Pause keeps the place for UnPause,
// and Stop ends it.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        bool playing, paused;
        float startTime, pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }

        public void Play()
        {
            playing = clip != null;
            paused = false;
            startTime = Time.time;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            playing = false;
            paused = true;
            pausedAt = Time.time - startTime;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startTime = Time.time - pausedAt;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }
    }
}
