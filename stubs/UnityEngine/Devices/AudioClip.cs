// Stand-in for Unity's AudioClip: sample frames held as floats (-1..1, channels interleaved).
// FromWav (the stand-in's own, used by Resources and AssetBundle) reads a PCM 16-bit WAV file.
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data = new float[0];
        internal Action beforeRead;

        AudioClip() { }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                data = new float[lengthSamples * channels]
            };
        }

        // Reads from sample frame offsetSamples on, wrapping to the start past the end.
        public bool GetData(float[] data, int offsetSamples)
        {
            if (beforeRead != null) beforeRead();
            if (this.data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) data[i] = this.data[(start + i) % this.data.Length];
            return true;
        }

        // Writes from sample frame offsetSamples on, wrapping to the start past the end.
        public bool SetData(float[] data, int offsetSamples)
        {
            if (this.data.Length == 0) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) this.data[(start + i) % this.data.Length] = data[i];
            return true;
        }

        public static AudioClip FromWav(string name, byte[] wavBytes)
        {
            if (wavBytes.Length < 12 || Encoding.ASCII.GetString(wavBytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(wavBytes, 8, 4) != "WAVE")
            {
                Debug.LogError("Not a WAV file: " + name);
                return null;
            }
            int channels = 0, frequency = 0, bits = 0, format = 0;
            int pos = 12;
            while (pos + 8 <= wavBytes.Length)
            {
                string id = Encoding.ASCII.GetString(wavBytes, pos, 4);
                int size = BitConverter.ToInt32(wavBytes, pos + 4);
                int body = pos + 8;
                if (id == "fmt ")
                {
                    format = BitConverter.ToInt16(wavBytes, body);
                    channels = BitConverter.ToInt16(wavBytes, body + 2);
                    frequency = BitConverter.ToInt32(wavBytes, body + 4);
                    bits = BitConverter.ToInt16(wavBytes, body + 14);
                }
                else if (id == "data")
                {
                    if (format != 1 || bits != 16 || channels < 1)
                    {
                        Debug.LogError("Only PCM 16-bit WAV is read: " + name);
                        return null;
                    }
                    size = Math.Min(size, wavBytes.Length - body);
                    AudioClip clip = Create(name, size / 2 / channels, channels, frequency, false);
                    for (int i = 0; i < clip.data.Length; i++)
                        clip.data[i] = BitConverter.ToInt16(wavBytes, body + i * 2) / 32768f;
                    return clip;
                }
                pos = body + size + (size & 1);
            }
            Debug.LogError("WAV file without data: " + name);
            return null;
        }
    }
}
