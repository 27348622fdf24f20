// Stand-in for the Unity engine: clips, sources and the mixer, with the members this project, its
// example and its tests call. Sources render in PlayerLoop; mixer parameters are only stored.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class AudioSettings
    {
        public static int outputSampleRate
        {
            get { return 44100; }
        }
    }

    public sealed class AudioClip : Object
    {
        float[] data;

        /// <summary>
        /// Frames of the clip; data holds them interleaved, channels values a frame.
        /// </summary>
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return (float)samples / frequency; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            Array.Copy(this.data, offsetSamples * channels, data, 0, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
            return true;
        }

        internal float Read(int frame, int channel)
        {
            return data[frame * channels + Math.Min(channel, channels - 1)];
        }
    }

    public sealed class AudioSource : Component
    {
        const int OutputLength = 4096;
        readonly float[][] output = { new float[OutputLength], new float[OutputLength] };
        AudioClip currentClip;

        /// <summary>
        /// Setting a clip stops the source at position 0.
        /// </summary>
        public AudioClip clip
        {
            get { return currentClip; }
            set
            {
                currentClip = value;
                Stop();
            }
        }

        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public int timeSamples { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        public float time
        {
            get { return (float)timeSamples / currentClip.frequency; }
            set { timeSamples = (int)(value * currentClip.frequency); }
        }

        /// <summary>
        /// Plays from the current position, or from the start when already playing.
        /// </summary>
        public void Play()
        {
            if (isPlaying)
            {
                timeSamples = 0;
            }
            isPlaying = currentClip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            timeSamples = 0;
        }

        /// <summary>
        /// The latest output of one channel, as many values as samples holds.
        /// </summary>
        public void GetOutputData(float[] samples, int channel)
        {
            Array.Copy(output[channel], OutputLength - samples.Length, samples, 0, samples.Length);
        }

        /// <summary>
        /// Plays the next frames of the clip (a mono clip on both sides) and adds them to the stereo mix.
        /// </summary>
        internal void Render(float[] mix)
        {
            int frames = mix.Length / 2;
            for (int side = 0; side < 2; side++)
            {
                Array.Copy(output[side], frames, output[side], 0, OutputLength - frames);
                Array.Clear(output[side], OutputLength - frames, frames);
            }
            for (int i = 0; i < frames && isPlaying; i++)
            {
                for (int side = 0; side < 2; side++)
                {
                    float value = currentClip.Read(timeSamples, side);
                    output[side][OutputLength - frames + i] = value;
                    mix[2 * i + side] += value;
                }
                if (++timeSamples >= currentClip.samples)
                {
                    timeSamples = 0;
                    isPlaying = loop;
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> exposed;

        /// <summary>
        /// The scene gives the exposed parameters and their start values.
        /// </summary>
        public AudioMixer(Dictionary<string, float> exposedParameters)
        {
            exposed = new Dictionary<string, float>(exposedParameters);
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name))
            {
                return false;
            }
            exposed[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return exposed.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixerGroup(string name, AudioMixer audioMixer)
        {
            this.name = name;
            this.audioMixer = audioMixer;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
