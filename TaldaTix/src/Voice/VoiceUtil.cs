/*
 * Small audio helpers: the nearest supported encoder sampling rate, index-mapping resampling,
 * wrap-around gaps between sequence bytes and a short debug string of an array.
 */
using System;

namespace Voice
{
    public static class VoiceUtil
    {
        public enum SamplingRate
        {
            Sampling08000 = 8000,
            Sampling12000 = 12000,
            Sampling16000 = 16000,
            Sampling24000 = 24000,
            Sampling48000 = 48000
        }
        internal static byte byteDiff(byte latest, byte last)
        {
            // Counts values skipped between two byte counters, wrapping at 256: last 3 and latest
            // 5 gives 1, last 254 and latest 1 gives 2, consecutive values give 0.
            return (byte)(latest - (last + 1));
        }

        internal static void Resample(float[] src, float[] dst, int channels)
        {
            for (int i = 0; i < dst.Length; i += channels)
            {
                // Each output frame copies the source frame at a proportional index, with no
                // interpolation; mono 480 to 160 samples takes src[3i].
                int j = i / channels * src.Length / dst.Length * channels;
                for (int c = 0; c < channels; ++c)
                {
                    dst[i + c] = src[j + c];
                }
            }
        }

        internal static string tostr<T>(T[] x, int lim = 10)
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            for (int i = 0; i < (x.Length < lim ? x.Length : lim); ++i)
            {
                builder.Append("-");
                builder.Append(x[i]);
            }
            return builder.ToString();
        }

        internal static int bestEncoderSampleRate(int f)
        {
            int diff = int.MaxValue;
            int result = (int)SamplingRate.Sampling48000;
            foreach (int fs in Enum.GetValues(typeof(SamplingRate)))
            {
                int newDiff = Math.Abs(fs - f);
                // Strict less-than keeps the lower rate on a tie: 10000 gives 8000, and 44100
                // gives 48000.
                if (newDiff < diff)
                {
                    diff = newDiff;
                    result = fs;
                }
            }
            return result;
        }
    }
}
