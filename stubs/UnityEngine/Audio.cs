// Stand-in for the Unity engine's audio and the phone's microphone (a device): clips hold samples,
// a source's play position advances with the frames, and the microphone hears a WAV file that the
// host names.
using FftSharp;
using NAudio.Wave;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float[] data;
        public int frequency;
        public float length => (float)data.Length / frequency;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, data = new float[lengthSamples], frequency = frequency };
    }

    /// <summary>The windows that src/ names.</summary>
    public enum FFTWindow { BlackmanHarris }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool playOnAwake = true;
        bool playing, paused;
        float position;

        public bool isPlaying => playing && !paused;
        public void Play() { playing = clip != null; paused = false; position = 0; }
        public void Stop() { playing = false; paused = false; position = 0; }
        public void Pause() => paused = playing;
        public void UnPause() => paused = false;

        /// <summary>Playback ends at the clip's end unless the source loops.</summary>
        void Update()
        {
            if (!isPlaying) return;
            position += Time.deltaTime;
            if (position < clip.length) return;
            if (loop) position %= clip.length; else Stop();
        }

        /// <summary>The magnitude spectrum, under the window, of the 2n samples that play from the play position on.</summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            var buffer = new double[samples.Length * 2];
            int start = (int)(position * clip.frequency);
            for (int i = 0; i < buffer.Length; i++)
                buffer[i] = clip.data[(start + i) % clip.data.Length] * volume;
            // FftSharp's Blackman is its Blackman-Harris window (FFTWindow names no other).
            new FftSharp.Windows.Blackman().ApplyInPlace(buffer);
            double[] magnitude = FFT.Magnitude(FFT.Forward(buffer));
            for (int i = 0; i < samples.Length; i++) samples[i] = (float)magnitude[i];
        }
    }

    public static class Microphone
    {
        /// <summary>The WAV file that the microphone hears, named by the host; without one it hears silence.</summary>
        public static string file;
        public static string[] devices => new[] { "Microphone" };

        /// <summary>0 and 0: any frequency.</summary>
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }

        /// <summary>A clip of lengthSec seconds holding what the microphone hears (the file's first channel).</summary>
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            AudioClip clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            if (file == null) return clip;
            using (var reader = new WaveFileReader(file))
            {
                int channels = reader.WaveFormat.Channels;
                var heard = new float[clip.data.Length * channels];
                int read = reader.ToSampleProvider().Read(heard);
                for (int i = 0; i < read / channels; i++) clip.data[i] = heard[i * channels];
            }
            return clip;
        }

        /// <summary>The whole clip is heard at Start, so there is nothing left to stop.</summary>
        public static void End(string deviceName) { }
    }
}
