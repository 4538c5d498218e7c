/*
 * Filters incoming audio, optionally drops frames that the voice detector judges silent, and
 * stores the rest as 16-bit samples in a fixed-size ring buffer that overwrites its oldest samples
 * when full. Writers and readers update _begin, _end and Length under a lock on the instance, and
 * Read removes samples from the oldest end.
 */
using Voice.DSP;

namespace Voice
{
    public class VoiceBuffer
    {
        short[] myBuffer;
        int _begin, _end;
        public readonly int samplesPerFrame, sampleRate;
        BandpassFilter bandpf;
        LowpassFilter lpf;
        HighpassFilter hpf;
        LevelMeter LevelMeter;
        VoiceDetector VoiceDetector;
        int voiceDetectorCalibrateCount=0;
        public VoiceBuffer(int samplesPerFrame, int sampleRate, bool vad)
        {
            // Capacity is a thousand frames; at 480 samples per frame that is 480000 samples.
            myBuffer = new short[samplesPerFrame * 1000];
            _end = _begin = Length = 0;
            this.samplesPerFrame = samplesPerFrame;
            this.sampleRate = sampleRate;
            bandpf = new Voice.DSP.BandpassFilter(sampleRate, 1009.95);
            bandpf.Q = 0.32579;
            lpf = new LowpassFilter(sampleRate, 2500);
            hpf = new HighpassFilter(sampleRate, 500);
            LevelMeter = new LevelMeter(sampleRate, 1);
            VoiceDetector = new VoiceDetector(sampleRate, 1);
            VoiceDetector.On = vad;
        }
        public int Length
        {
            get;
            internal set;
        }

        public bool moreFrames()
        {
            return Length >= samplesPerFrame;
        }
        
        public void VoiceDetectorCalibrate(int durationMs)
        {
            // Calibration length in samples: 16000 Hz for 500 ms gives 8000, and write_float
            // counts it down by each write's sample count.
            voiceDetectorCalibrateCount = sampleRate * durationMs / 1000;
            LevelMeter.ResetAccumAvgPeakAmp();
        }

        public void write_float(float[] fdata, int start, int nwrite, out bool silentFrame)
        {
            // The three filters work in place on the caller's array, so the level meter, detector
            // and stored samples all see filtered audio.
            bandpf.Process(fdata, start, nwrite);
            lpf.Process(fdata, start, nwrite);
            hpf.Process(fdata, start, nwrite);

            LevelMeter.process(fdata, start, nwrite);

            if (voiceDetectorCalibrateCount!=0)
            {
                voiceDetectorCalibrateCount -= nwrite;
                if (voiceDetectorCalibrateCount <= 0)
                {
                    voiceDetectorCalibrateCount = 0;
                    // Once the countdown reaches zero, the detector threshold becomes twice the
                    // average peak amplitude accumulated since calibration began.
                    VoiceDetector.Threshold = LevelMeter.AccumAvgPeakAmp * 2.0f;
                }
            }

            if (VoiceDetector.On)
            {
                VoiceDetector.process(fdata, start, nwrite);
                if (!VoiceDetector.Detected)
                {
                    silentFrame = true;
                    return;
                }
            }
            silentFrame = false;
            lock (this)
            {
                int mybufferlen = myBuffer.Length;
                int wPos = _end;
                int step = 1;
                for (int i = 0; i < nwrite; i += step)
                {
                    // Samples scale by 32767 and clamp to the short range: 0.5 becomes 16383,
                    // while 1.2 gives 39320 and clamps to 32767.
                    myBuffer[wPos] = (short)VoiceBuffer.Clamp((int)(fdata[i + start] * 32767), -32768, 32767);
                    ++wPos;
                    wPos %= mybufferlen;
                }
                _end = wPos;
                if (Length + nwrite >= mybufferlen)
                {
                    Length = mybufferlen;
                }
                else
                {
                    Length += nwrite;
                }
                // When a write overflows, Length caps at capacity and _begin moves up to _end,
                // dropping the oldest samples; capacity 1000, Length 900 and 200 written gives
                // Length 1000 and _begin equal to _end.
                _begin = (mybufferlen + _end - Length) % mybufferlen;
            }
        }

        public void write(short[] data, int start, int nwrite, out bool silentFrame)
        {
            float[] fdata = new float[nwrite];
            ToFloatArray(data, fdata, start, fdata.Length);
            write_float(fdata, 0, nwrite, out silentFrame);
        }

        public bool Read(short[] data, int start, int rlen)
        {
            // An rlen below 1 means read everything buffered; a request larger than Length returns
            // false and leaves the buffer untouched.
            if (rlen < 1) rlen = Length;
            if (Length < rlen)
            {
                return false;
            }
            lock (this)
            {
                int mybufferlen = myBuffer.Length;
                int rPos = _begin;
                if (rPos >= mybufferlen)
                    rPos = 0;
                for (int i = 0; i < rlen; i ++)
                {
                    data[i + start] = myBuffer[rPos];
                    ++rPos;
                    rPos %= mybufferlen;
                }
                _begin = rPos;
                Length -= rlen;
            }
            return true;

        }

        public static int Clamp(int value, int min, int max)
        {
            return (value < min)
                ? min
                : (value > max)
                ? max
                : value;
        }
        public static void ToShortArray(float[] input, short[] output, int start, int length)
        {
            // The output is filled from index 0 while the input is read from start.
            if (output.Length < length || input.Length - start < length)
            {
                throw new System.ArgumentException("in: " + input.Length + ", out: " + output.Length);
            }
            for (var index = 0; index < length; index++)
            {
                output[index] = (short)VoiceBuffer.Clamp((int)(input[index + start] * 32767), -32768, 32767);
            }
        }
        public static void ToFloatArray(short[] input, float[] output, int start, int length)
        {
            if (output.Length < length || input.Length - start < length)
            {
                throw new System.ArgumentException();
            }
            for (var index = 0; index < length; index++)
            {
                // Dividing by 32767 maps -32768 to slightly below -1.0.
                output[index] = input[index + start] / 32767f;
            }
        }
    }
}
