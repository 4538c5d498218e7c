// Stand-in for Unity's Microphone: one device, whose sound comes from the WAV file named by the
// environment variable UNITY_MICROPHONE_WAV (silence without it, and after its end). The recording
// clip fills as Time passes, in 10 ms device blocks, the first one at Start; a looping recording
// wraps around its clip, a plain one ends when the clip is full.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Microphone
    {
        static AudioClip clip;
        static float[] source;
        static bool loop, recording;
        static float startTime;
        static long written;

        public static string[] devices { get { return new[] { "Microphone" }; } }

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            End(deviceName);
            clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            clip.beforeRead = Fill;
            source = ReadSource(frequency);
            Microphone.loop = loop;
            recording = true;
            startTime = Time.time;
            written = 0;
            Fill();
            return clip;
        }

        public static void End(string deviceName)
        {
            Fill();
            recording = false;
        }

        public static bool IsRecording(string deviceName)
        {
            Fill();
            return recording;
        }

        public static int GetPosition(string deviceName)
        {
            Fill();
            return recording ? (int)(written % clip.samples) : 0;
        }

        // Writes what the device has delivered up to now into the clip.
        static void Fill()
        {
            if (!recording) return;
            int block = Math.Max(1, clip.frequency / 100);
            long due = (long)((Time.time - startTime) * clip.frequency) / block * block + block;
            if (!loop && due >= clip.samples)
            {
                due = clip.samples;
                recording = false;
            }
            if (due <= written) return;
            var samples = new float[due - written];
            for (long n = written; n < due; n++) samples[n - written] = n < source.Length ? source[n] : 0f;
            clip.SetData(samples, (int)(written % clip.samples));
            written = due;
        }

        // The WAV file's sound as one channel at the given frequency.
        static float[] ReadSource(int frequency)
        {
            string path = Environment.GetEnvironmentVariable("UNITY_MICROPHONE_WAV");
            if (string.IsNullOrEmpty(path)) return new float[0];
            if (!File.Exists(path))
            {
                Debug.LogWarning("Microphone file not found: " + path);
                return new float[0];
            }
            AudioClip wav = AudioClip.FromWav(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path));
            if (wav == null) return new float[0];
            var frames = new float[wav.samples * wav.channels];
            wav.GetData(frames, 0);
            var mono = new float[(long)wav.samples * frequency / wav.frequency];
            for (int i = 0; i < mono.Length; i++)
            {
                double at = (double)i * wav.frequency / frequency;
                int k = (int)at;
                float a = Frame(frames, wav.channels, k), b = k + 1 < wav.samples ? Frame(frames, wav.channels, k + 1) : a;
                mono[i] = a + (b - a) * (float)(at - k);
            }
            return mono;
        }

        static float Frame(float[] frames, int channels, int k)
        {
            float sum = 0f;
            for (int c = 0; c < channels; c++) sum += frames[k * channels + c];
            return sum / channels;
        }
    }
}
