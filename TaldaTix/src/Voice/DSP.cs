/*
 * Filters and measures float sample buffers over the range start to start+count. BiquadFilter
 * works out normalized coefficients in Setup, at construction and on each Q change, and each
 * subclass gives only the numerator terms; Process then filters in place. LevelMeter and
 * VoiceDetector only read samples, counting interleaved channels together. Every class keeps its
 * state between calls, so consecutive buffers act as one stream.
 */
using System;

namespace Voice.DSP
{
    /// <summary>
    /// Second-order IIR section (direct form I) on mono samples, processed in place. The
    /// coefficients follow the audio-EQ cookbook forms for the corner/centre frequency and Q.
    /// </summary>
    public abstract class BiquadFilter
    {
        readonly int sampleRate;
        readonly double freq;
        /// <summary>
        /// Default Q is 1/√2.
        /// </summary>
        double q = 0.70710678;
        double b0, b1, b2, a1, a2;
        double x1, x2, y1, y2;

        /// <summary>
        /// Setup runs from here, so a Numerator override runs before the subclass constructor body
        /// and must use only its arguments.
        /// </summary>
        protected BiquadFilter(int sampleRate, double freq)
        {
            this.sampleRate = sampleRate;
            this.freq = freq;
            Setup();
        }

        public double Q
        {
            get { return q; }
            set { q = value; Setup(); }
        }

        protected abstract void Numerator(double cosW0, double alpha, out double nb0, out double nb1, out double nb2);

        void Setup()
        {
            // Example: 1000 Hz at 48000 Hz gives w0 ≈ 0.1309 rad, cosW0 ≈ 0.9914 and, with the
            // default Q, alpha ≈ 0.0923.
            double w0 = 2 * Math.PI * freq / sampleRate;
            double cosW0 = Math.Cos(w0);
            double alpha = Math.Sin(w0) / (2 * q);
            double a0 = 1 + alpha;
            double nb0, nb1, nb2;
            Numerator(cosW0, alpha, out nb0, out nb1, out nb2);
            // Dividing by a0 makes the leading feedback coefficient 1, so it is not stored.
            b0 = nb0 / a0;
            b1 = nb1 / a0;
            b2 = nb2 / a0;
            a1 = -2 * cosW0 / a0;
            a2 = (1 - alpha) / a0;
        }

        public void Process(float[] data, int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                double x = data[i];
                // Feedback terms are subtracted, so a1 and a2 keep the cookbook signs; x1, x2, y1
                // and y2 carry over from the previous call.
                double y = b0 * x + b1 * x1 + b2 * x2 - a1 * y1 - a2 * y2;
                x2 = x1;
                x1 = x;
                y2 = y1;
                y1 = y;
                data[i] = (float)y;
            }
        }
    }

    public class LowpassFilter : BiquadFilter
    {
        public LowpassFilter(int sampleRate, double freq) : base(sampleRate, freq) { }

        protected override void Numerator(double cosW0, double alpha, out double nb0, out double nb1, out double nb2)
        {
            // The numerator sums to 2(1 − cosW0), the same as the denominator sum, so the gain at
            // 0 Hz is 1.
            nb1 = 1 - cosW0;
            nb0 = nb2 = nb1 / 2;
        }
    }

    public class HighpassFilter : BiquadFilter
    {
        public HighpassFilter(int sampleRate, double freq) : base(sampleRate, freq) { }

        protected override void Numerator(double cosW0, double alpha, out double nb0, out double nb1, out double nb2)
        {
            // The numerator terms sum to 0, so constant (0 Hz) input is removed.
            nb1 = -(1 + cosW0);
            nb0 = nb2 = (1 + cosW0) / 2;
        }
    }

    /// <summary>
    /// Band-pass with 0 dB gain at the centre frequency; a smaller Q widens the band.
    /// </summary>
    public class BandpassFilter : BiquadFilter
    {
        public BandpassFilter(int sampleRate, double freq) : base(sampleRate, freq) { }

        protected override void Numerator(double cosW0, double alpha, out double nb0, out double nb1, out double nb2)
        {
            nb0 = alpha;
            nb1 = 0;
            nb2 = -alpha;
        }
    }

    /// <summary>
    /// Takes the peak amplitude of every 10 ms window (all channels) and averages those peaks
    /// since the last reset.
    /// </summary>
    public class LevelMeter
    {
        readonly int windowSamples;
        int windowCount;
        float windowPeak;
        double peakSum;
        int peakCount;

        public LevelMeter(int sampleRate, int channels)
        {
            // Example: 48000 Hz stereo gives 960 interleaved samples per window; Max keeps the
            // window at least 1 sample.
            windowSamples = Math.Max(1, sampleRate * channels / 100);
        }

        public float AccumAvgPeakAmp
        {
            // 0 until the first full window ends.
            get { return peakCount == 0 ? 0 : (float)(peakSum / peakCount); }
        }

        public void ResetAccumAvgPeakAmp()
        {
            // The window in progress is kept, so its peak still counts after the reset.
            peakSum = 0;
            peakCount = 0;
        }

        public void process(float[] data, int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                float amp = Math.Abs(data[i]);
                if (amp > windowPeak)
                {
                    windowPeak = amp;
                }
                if (++windowCount == windowSamples)
                {
                    peakSum += windowPeak;
                    peakCount++;
                    windowPeak = 0;
                    windowCount = 0;
                }
            }
        }
    }

    /// <summary>
    /// Voice is detected while a sample exceeds Threshold, and stays detected for a hold time of
    /// 500 ms after the last such sample.
    /// </summary>
    public class VoiceDetector
    {
        readonly int holdSamples;
        int holdLeft;

        public bool On;
        public float Threshold = 0.01f;

        public VoiceDetector(int sampleRate, int channels)
        {
            // Example: 48000 Hz stereo holds for 48000 interleaved samples.
            holdSamples = sampleRate * channels / 2;
        }

        public bool Detected { get; private set; }

        public void process(float[] data, int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                if (Math.Abs(data[i]) > Threshold)
                {
                    Detected = true;
                    holdLeft = holdSamples;
                }
                else if (holdLeft > 0 && --holdLeft == 0)
                {
                    Detected = false;
                }
            }
        }
    }
}
