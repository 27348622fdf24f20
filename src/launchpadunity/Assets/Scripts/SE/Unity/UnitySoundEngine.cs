/*
 * Plays a preset's loop and one-shot pads through Unity AudioSources routed into one mixer group,
 * applies live effects by writing exposed parameters on that group's mixer, and records the mixed
 * output to a file. LoadPreset must run first. It builds one looping source per loop group and one
 * source per one-shot pad, and the play, state, level and stutter methods look those up by group
 * id or sample Url. Each effect Start returns the frame number as an id, and the matching Stop
 * acts only while that id is still the latest. Tick advances pitch and filter sweeps. Recording
 * goes StartRecord, OnAudioBufferRead, then StopRecord, which normalizes, trims and saves.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using launchpadunity.Assets.Scripts.ResManager;
using launchpadunity.Assets.Scripts.Model;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.Settings;
using UnityEngine;
using UnityEngine.Audio;

namespace launchpadunity.Assets.Scripts.SE.Unity
{
    public class UnitySoundEngine : SoundEngine
    {

        /// <summary>
        /// One source per one-shot sample Url. A later pad with the same Url replaces the entry,
        /// while the earlier source stays in its channel list.
        /// </summary>
        Dictionary<string, AudioSource> oneshots = new Dictionary<string, AudioSource>();
        /// <summary>
        /// One looping source per loop group. Every pad in a group shares it, so only one of the
        /// group's clips plays at a time.
        /// </summary>
        Dictionary<int, AudioSource> loops = new Dictionary<int, AudioSource>();
        /// <summary>
        /// The clip each group was last given by PlayLoop. StopStutter uses it to restore the full
        /// loop after SetLoopStutter swapped in a short slice.
        /// </summary>
        Dictionary<int, AudioClip> originalClipsOnLoopGroups = new Dictionary<int, AudioClip>();
        /// <summary>
        /// Sources per channel id, averaged by GetChannelOutputLevel.
        /// </summary>
        Dictionary<int, List<AudioSource>> channels = new Dictionary<int, List<AudioSource>>();
        List<LoopPad> loopPads;
        /// <summary>
        /// Loop clips by sample Url. GetState and OnPadDown compare a group's current clip with
        /// these to tell which pad of the shared group is the one playing.
        /// </summary>
        Dictionary<string, AudioClip> loopClips = new Dictionary<string, AudioClip>();
        AudioMixerGroup masterGroup;

        /// <summary>
        /// Id of the latest StartDelay. The pitch, filter, flanger and stutter ids below work the
        /// same way, and a Stop with an older id is ignored.
        /// </summary>
        int lastDelayId;
        int lastPitchId;
        bool lastPitchSweep;
        /// <summary>
        /// Share of the remaining gap to pitchGoal closed on each Tick.
        /// </summary>
        float pitchSweepSpeed = 0.08f;
        float pitchGoal;
        float currentPitch;
        int lastLpfId;
        bool lastLpfSweep;
        /// <summary>
        /// Share of the remaining gap to lpfGoal closed on each Tick.
        /// </summary>
        float lpfSweepSpeed = 0.05f;
        float lpfGoal;
        float currentLpf;
        int lastFlangerId;
        int lastStutterId;
        float stutterTime;

        List<float[]> rec = new List<float[]>();
        const int bufsize = 2048;
        private float[] buff_L = new float[bufsize];
        private float[] buff_R = new float[bufsize];
        /// <summary>
        /// Interleaved stereo recording buffer. StartRecord replaces it with one sized for the
        /// maximum recording length, and TrimSilence2CH shrinks it to the sounding part.
        /// </summary>
        float[] recSamples = new float[300000];
        int recSampleCount;
        DateTime recordTimeStart;
        TimeSpan recordTime;

        string mm, ss, ms;
        bool isRecording;
        AudioClip recClip;
        Thread recThread;
        int recStatus = REC_SAVING_STATUS_NOPE;
        string savedRecName;
        string savedRecNameFull;
        public int position;

        public UnitySoundEngine(MonoBehaviour context) : base(context)
        {
            // Every source created later routes to this group, and all effects write exposed
            // parameters on its mixer.
            masterGroup = context.GetComponent<AudioSource>().outputAudioMixerGroup;
        }

        public override void LoadPreset(Preset preset)
        {
            // The type test is exact, so only pads whose runtime type is exactly LoopPad or
            // OneshotPad get sources. Any other pad, subclasses included, is skipped.
            loopPads = new List<LoopPad>();
            foreach(BasePad pad in preset.Pads)
            {
                Type t = pad.GetType();
                if(t == typeof(LoopPad))
                {
                    LoopPad loopPad = (LoopPad)pad;
                    LoadLoop(loopPad);
                    loopPads.Add(loopPad);
                }
                else if(t == typeof(OneshotPad))
                {
                    OneshotPad oneshotPad = (OneshotPad) pad;
                    LoadOneshot(oneshotPad);
                }
            }
        }

        private AudioClip LoadAudioClip(Sample sample)
        {
            // Drops the last four characters of the short file name, so "kick.wav" becomes "kick",
            // and loads that path from a Resources folder. The as-cast gives null if nothing is
            // found or the asset is not an AudioClip.
            return Resources.Load(sample.GetShortFilename().Substring(0, sample.GetShortFilename().Length -4)) as AudioClip;
        }

        private void LoadLoop(LoopPad loopPad)
        {
            loopClips[loopPad.Sample.Url] = LoadAudioClip(loopPad.Sample);
            Debug.Log("LENGTH: " + loopClips[loopPad.Sample.Url].length);
            // The first pad seen for a group creates its source, and later pads of that group only
            // add their clip. The source joins the channel of that first pad only.
            if (!loops.ContainsKey(loopPad.LoopGroupId)) {
                GameObject tempGo = new GameObject("loop_group_AudioSource_Container");
                tempGo.AddComponent(typeof(AudioSource));
                AudioSource tempAudioSource = tempGo.GetComponent<AudioSource>();
                tempAudioSource.outputAudioMixerGroup = masterGroup;

                tempAudioSource.loop = true;
                loops[loopPad.LoopGroupId] = tempAudioSource;
                if(!channels.ContainsKey(loopPad.ChannelId) || channels[loopPad.ChannelId] == null)
                {
                    channels[loopPad.ChannelId] = new List<AudioSource>();
                } 
                channels[loopPad.ChannelId].Add(tempAudioSource);
            }
        }

        private void LoadOneshot(OneshotPad oneshotPad)
        {
            if (!channels.ContainsKey(oneshotPad.ChannelId) || channels[oneshotPad.ChannelId] == null)
            {
                channels[oneshotPad.ChannelId] = new List<AudioSource>();
            }
            GameObject tempGo = new GameObject("oneshot_AudioSource_Container");
            tempGo.AddComponent(typeof(AudioSource));
            AudioSource tempAudioSource = tempGo.GetComponent<AudioSource>();
            tempAudioSource.outputAudioMixerGroup = masterGroup;

            oneshots[oneshotPad.Sample.Url] = tempAudioSource;
            tempAudioSource.clip = LoadAudioClip(oneshotPad.Sample);
            Debug.Log("LENGTH: " + tempAudioSource.clip.length);
            channels[oneshotPad.ChannelId].Add(tempAudioSource);
        }

        public override void SetChannelVolume(int channelId, float volume)
        {
            
        }


        public override void PlayLoop(LoopPad loopPad)
        {
            // Takes the sample position of the first playing loop source, if any, so the new loop
            // starts in step with what is already playing. With nothing playing it starts at 0.
            int currTimeSample = 0;
            foreach (AudioSource source in loops.Values)
            {
                if (source.isPlaying)
                {
                    currTimeSample = source.timeSamples;
                    break;
                }
            }

            AudioSource audioSource = loops[loopPad.LoopGroupId];
            audioSource.Stop();
            audioSource.clip = loopClips[loopPad.Sample.Url];
            // Remembered so StopStutter can put this clip back after a stutter slice replaced it.
            originalClipsOnLoopGroups[loopPad.LoopGroupId] = audioSource.clip;
            audioSource.Play();
            // Wraps the borrowed position into this clip. For example, 100000 from a playing loop
            // in an 88200-sample clip starts this one at 11800.
            audioSource.timeSamples= currTimeSample % audioSource.clip.samples;
        }

        public override void StopLoop(LoopPad loopPad)
        {
            loops[loopPad.LoopGroupId].Stop();
        }

        public override void PlayOneshot(OneshotPad oneshotPad)
        {
            oneshots[oneshotPad.Sample.Url].Play();
        }

        public override int GetState(BasePad pad)
        {
            if(pad is LoopPad)
            {
                LoopPad loopPad = (LoopPad)pad;
                // A pad counts as playing only when its group's shared source is playing and
                // currently holds this pad's clip. A sibling pad playing the same group reads as
                // stopped.
                if(loops[loopPad.LoopGroupId].isPlaying && loops[loopPad.LoopGroupId].clip == loopClips[loopPad.Sample.Url])
                {
                    return LoopPad.STATE_PLAYING;
                }
                else
                {
                    return LoopPad.STATE_STOPPED;
                }
            }
            else if(pad is OneshotPad)
            {
                
            }
            // One-shot pads and any other pad type fall through to STATE_PLAYING.
            return LoopPad.STATE_PLAYING;
        }


        public override void OnPadDown(BasePad pad)
        {
            if(pad is LoopPad)
            {
                LoopPad loopPad = (LoopPad)pad;
                // Pressing the pad that is playing stops its group. Pressing any other pad of the
                // group switches the shared source to its clip through PlayLoop.
                if (loops[loopPad.LoopGroupId].isPlaying && loops[loopPad.LoopGroupId].clip == loopClips[loopPad.Sample.Url])
                {
                    StopLoop(loopPad);
                }
                else
                {
                    PlayLoop(loopPad);
                }
            }
            else if(pad is OneshotPad)
            {
                OneshotPad oneshotPad = (OneshotPad) pad;
                oneshots[oneshotPad.Sample.Url].Play();
            }
        }

        public override float GetVolume(BasePad pad)
        {
            if(pad is LoopPad)
            {
                LoopPad loopPad = (LoopPad) pad;
                // A loop pad reports its group's source, so every pad in a group reads the same
                // level.
                return GetRMS(loops[loopPad.LoopGroupId]);
            }
            else if(pad is OneshotPad)
            {
                OneshotPad oneshotPad = (OneshotPad) pad;
                return GetRMS(oneshots[oneshotPad.Sample.Url]);
            }
            return 0.0f;
            
        }

        /// <summary>
        /// Sums absolute sample values from the latest 1024 samples of channel 0 and channel 1,
        /// divides by 1024 and takes the square root. For example, a constant 0.5 on both channels
        /// gives 1024 / 1024 = 1, and the result is 1.
        /// </summary>
        public static float GetRMS(AudioSource auSrc)
        {

            float[] data = new float[1024];

            auSrc.GetOutputData(data, 0);
            float rms = 0.0f;
            foreach (float s in data)
            {
                rms += Math.Abs(s);
            }
            auSrc.GetOutputData(data, 1);
            foreach (float s in data)
            {
                rms += Math.Abs(s);
            }
            return Mathf.Sqrt(rms / (1024.0f));
        }

        public override float GetPosition(BasePad pad)
        {
            if(pad is LoopPad)
            {
                LoopPad p = (LoopPad)pad;
                // Fraction of the clip played, from 0 at the start toward 1 at the end. During a
                // stutter this is relative to the short slice clip.
                return loops[p.LoopGroupId].time / loops[p.LoopGroupId].clip.length;
            }
            else if(pad is OneshotPad)
            {
                OneshotPad p = (OneshotPad)pad;
                return oneshots[p.Sample.Url].time / oneshots[p.Sample.Url].clip.length;
            }
            return 0.0f;
        }

        public override float GetChannelOutputLevel(int channelId)
        {
            float level = 0;
            // Average of GetRMS over the channel's sources. An unknown channel id throws
            // KeyNotFoundException, and an empty list gives 0 divided by 0, which is NaN.
            foreach (AudioSource audioSource in channels[channelId])
            {
                level += GetRMS(audioSource);
            }
            level /= channels[channelId].Count;
            return level;
        }


        public override int StartDelay(float delay, float feedback, float mix)
        {
            Debug.Log("DELAY: " + delay + ", " + feedback + ", " + mix);
            masterGroup.audioMixer.SetFloat("delayDelay", delay);
            masterGroup.audioMixer.SetFloat("delayDecay", feedback);
            masterGroup.audioMixer.SetFloat("delayMix", mix);
            // The frame number serves as the id, so two Starts in the same frame share one id.
            lastDelayId = Time.frameCount;
            return lastDelayId;
        }

        public override void StopDelay(int id)
        {
            // Only the most recent delay is cleared, so releasing an older pad leaves a newer
            // delay running.
            if(id == lastDelayId)
            {
                masterGroup.audioMixer.SetFloat("delayDelay", 0);
                masterGroup.audioMixer.SetFloat("delayDecay", 0);
                masterGroup.audioMixer.SetFloat("delayMix", 0);
            }
        }

        public override int StartPitch(float pitch, bool sweep)
        {
            // The mixer's current pitch becomes the sweep's start point for Tick.
            masterGroup.audioMixer.GetFloat("masterPitch", out currentPitch);
            if (sweep)
            {
                // time to sweep
                pitchGoal = pitch;
            }else
            {
                masterGroup.audioMixer.SetFloat("masterPitch", pitch);
            }
            lastPitchId = Time.frameCount;
            // Tick sweeps only while this flag is set. StopPitch keeps it, so a swept pitch also
            // glides back to 1.0.
            lastPitchSweep = sweep;
            return lastPitchId;
        }


        public override void StopPitch(int id)
        {
            if (id == lastPitchId)
            {
                masterGroup.audioMixer.GetFloat("masterPitch", out currentPitch);
                if (lastPitchSweep)
                {
                    pitchGoal = 1.0f;
                }
                else
                {
                    masterGroup.audioMixer.SetFloat("masterPitch", 1.0f);
                }
            }
        }

        public override int StartFilter(float lpfFreq, bool sweep)
        {
            // The mixer's current cutoff becomes the sweep's start point for Tick.
            masterGroup.audioMixer.GetFloat("masterLpfFrequency", out currentLpf);
            if (sweep)
            {
                // time to sweep
                lpfGoal = lpfFreq;
            }
            else
            {
                masterGroup.audioMixer.SetFloat("masterLpfFrequency", lpfFreq);
            }
            lastLpfId = Time.frameCount;
            lastLpfSweep = sweep;
            return lastLpfId;
        }


        public override void StopFilter(int id)
        {
            if (id == lastLpfId)
            {
                masterGroup.audioMixer.GetFloat("masterLpfFrequency", out currentLpf);
                if (lastLpfSweep)
                {
                    // Whether swept or set directly, the stop target is 22000 Hz.
                    lpfGoal = 22000.0f;
                }
                else
                {
                    masterGroup.audioMixer.SetFloat("masterLpfFrequency", 22000.0f);
                }
            }
        }

        public override int StartFlanger(float dry, float wet, float depth, float rate)
        {
            masterGroup.audioMixer.SetFloat("flangerDry", dry);
            masterGroup.audioMixer.SetFloat("flangerWet", wet);
            masterGroup.audioMixer.SetFloat("flangerRate", rate);
            masterGroup.audioMixer.SetFloat("flangerDepth", depth);
            lastFlangerId = Time.frameCount;
            return lastFlangerId;
        }

        public override void StopFlanger(int id)
        {
            if (id == lastFlangerId)
            {
                // Only wet and dry are reset. Depth and rate keep the values from the last
                // StartFlanger.
                masterGroup.audioMixer.SetFloat("flangerWet", 0f);
                masterGroup.audioMixer.SetFloat("flangerDry", 100f);
            }
        }


        private void SetLoopStutter(AudioSource asrc, float time, float pos)
        {
            // Reads the whole interleaved clip, then builds a stereo clip holding only its first
            // `time` seconds and plays it looping on the same source, which repeats that slice.
            float[] src = new float[asrc.clip.samples * asrc.clip.channels];
            asrc.clip.GetData(src, 0);
            // Frames covering `time` seconds, rounded up to an even count. For example, a 4 s clip
            // of 176400 frames with time 0.25 gives ceil(11025) = 11025, and then 11026.
            int len = (int)Math.Ceiling(asrc.clip.samples * time / asrc.clip.length);
            len += len%2;
            float[] dst = new float[2 * len];
            // Copies 2 * len floats, which is len interleaved stereo frames from the start of the
            // clip.
            Array.Copy(src, dst, 2*len);
            AudioClip audioClip = AudioClip.Create("clip", len, 2, asrc.clip.frequency, false, false);
            audioClip.SetData(dst, 0);
            asrc.clip = audioClip;
            // Keeps the playhead at the matching point inside the slice. For example, pos 1.3 s
            // with time 0.25 s starts at 0.05 s.
            asrc.time = pos % time;
            asrc.Play();
        }

        public override int StartStutter(float time)
        {
            // Time arrives in milliseconds and is used in seconds, so 250 becomes 0.25.
            stutterTime = time / 1000;
            lastStutterId = Time.frameCount;

            foreach (AudioSource source in loops.Values)
            {
                // pos is reset for each source, so every playing group is sliced at its own
                // current time.
                float pos = -1.0f;
                if (source.isPlaying)
                {
                    if(pos == -1.0f)
                    {
                        pos = source.time;
                    }
                    SetLoopStutter(source, time / 1000, pos);
                }
            }
            return lastStutterId;
        }

        public override void StopStutter(int id)
        {
            if (id == lastStutterId)
            {
                stutterTime = 0.0f;
                // The position comes from the first playing source and is measured in samples of
                // its stutter slice. Every playing group then restarts at that sample offset in
                // its original clip.
                int pos = -1;
                foreach (int loopGroupId in loops.Keys)
                {
                    AudioSource source = loops[loopGroupId];
                    if (!source.isPlaying)
                    {
                        continue;
                    }
                    if(pos == -1)
                    {
                        pos = source.timeSamples;
                    }
                    source.Stop();
                    // The lookup needs the group to have gone through PlayLoop. Otherwise it
                    // throws KeyNotFoundException.
                    source.clip = originalClipsOnLoopGroups[loopGroupId];
                    source.Play();
                    source.timeSamples = pos;
                }
            }
        }


        public override void Tick()
        {
            // Each call moves the value by a fixed share of the remaining gap. For example, pitch
            // 1.0 toward 2.0 at 0.08 gives 1.08, then 1.1536.
            if(lastPitchSweep && currentPitch != pitchGoal)
            {
                currentPitch = Mathf.Lerp(currentPitch, pitchGoal, pitchSweepSpeed);
                masterGroup.audioMixer.SetFloat("masterPitch", currentPitch);
            }
            if (lastLpfSweep && currentLpf != lpfGoal)
            {
                currentLpf = Mathf.Lerp(currentLpf, lpfGoal, lpfSweepSpeed);
                masterGroup.audioMixer.SetFloat("masterLpfFrequency", currentLpf);
            }
        }

        public override void SetMasterVolume(float v)
        {
            // Maps v linearly onto the mixer value: 0 gives -40, 0.5 gives -17.5 and 1 gives 5.
            masterGroup.audioMixer.SetFloat("masterVolume", 45 * v - 40);
        }

        public override void StartRecord()
        {
            recordTimeStart = DateTime.Now;
            recSampleCount = 0;
            // Two floats per frame for interleaved stereo. If MAX_REC_LEN_S were 60 at 48000 Hz,
            // this would be 5,760,000 floats.
            recSamples = new float[2 * AudioSettings.outputSampleRate * DefaultSettings.MAX_REC_LEN_S];
            for(int i=0; i< recSamples.Length; i++)
            {
                recSamples[i] = 0.0f;
            }
            isRecording = true;
        }

        public override void StopRecord()
        {
            // SaveRec runs synchronously below and sets the status to saved before this method
            // returns.
            recStatus = REC_SAVING_STATUS_INPROGRESS;
            isRecording = false;

            float max = 0.0f;
            // Peaks of either sign are scanned. A silent recording gives max 0 and is left as it is.
            for(int i=0; i<recSamples.Length;i++)
            {
                if(max < Math.Abs(recSamples[i]))
                {
                    max = Math.Abs(recSamples[i]);
                }
            }
            
            Debug.Log("MAX VALUE: " + max);
            // Scales the loudest sample to 0.98. For example, a peak of 0.49 gives a factor of 2.
            float v = max > 0 ? 0.98f / max : 1.0f;
            
            for(int i=0; i<recSamples.Length;i++)
            {
                recSamples[i] *= v;
            }

            // A clip of the full buffer length is built first. TrimSilence2CH then replaces it
            // with the trimmed one.
            recClip = AudioClip.Create("rec", AudioSettings.outputSampleRate*DefaultSettings.MAX_REC_LEN_S, 2, AudioSettings.outputSampleRate, false, false);
            recClip.SetData(recSamples, 0);

            // Must run after SetData, because it overwrites recClip and recSamples with the trimmed
            // samples that SaveRec then writes.
            TrimSilence2CH();
            Debug.Log("recClip: " + recClip.samples);

            string dir;
            // SaveRec writes MP3 on Android and WAV elsewhere, so the name follows the platform.
            string ext;
            if (Application.platform == RuntimePlatform.Android)
            {
                dir = "/storage/emulated/0/Music/";
                ext = ".mp3";
            }else
            {
                dir = Application.persistentDataPath;
                ext = ".wav";
            }
            // The name carries month and day, then hour, minute and second, so recordings in the
            // same second share a name.
            string timeAsString = DateTime.Now.ToString("MMdd-HHmmss");
            savedRecName = "djLoopPads_" + timeAsString + ext;
            savedRecNameFull = Path.Combine(dir, savedRecName);
            SaveRec(savedRecNameFull);
            // Gives the trimmed clip to the AudioSource on the context's RecPlayBtn child.
            // Transform.Find returns null if that child is missing.
            context.gameObject.transform.Find("RecPlayBtn").GetComponent<AudioSource>().clip = recClip;

        }


        public void SaveRec(String path)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                // Passes the trimmed interleaved samples, the path, 192, the output sample rate
                // and 2 channels to the encoder.
                EncodeMP3.convert(recSamples, path, 192, AudioSettings.outputSampleRate, 2);
                recStatus = REC_SAVING_STATUS_SAVED;
            }
            else
            {
                SaveWav.Save(path, recClip, recSamples);
                recStatus = REC_SAVING_STATUS_SAVED;
            }
        }


        public override String GetRecordTime()
        {
            recordTime = DateTime.Now - recordTimeStart;
            // Only TimeSpan.Minutes is shown, so it wraps after 59. Milliseconds divided by 10
            // gives hundredths. For example, 75.34 s shows as 01:15:34.
            return String.Format("{0:D2}:{1:D2}:{2:D2}", recordTime.Minutes, recordTime.Seconds, recordTime.Milliseconds / 10);
        }


        public override void OnAudioBufferRead(float[] data, int channels)
        {
            if (isRecording)
            {
                // Appends interleaved samples until the buffer is full. Anything beyond that is
                // dropped.
                for (int i = 0; i < data.Length && recSampleCount < recSamples.Length; i++)
                {
                    recSamples[recSampleCount] = data[i];
                    recSampleCount++;
                }
            }
        }

        public void TrimSilence2CH()
        {
            // Cuts the leading and trailing silent stereo frames, including the unused zero tail
            // after recSampleCount. It then rebuilds recClip and recSamples from what is left.
            float[] samples = recSamples;
            int begin = 0;
            int end = samples.Length - 1;

            Debug.Log("BEGIN END " + begin + " " + end);

            // begin ends at the first frame where either channel is nonzero and not NaN. For
            // [0,0,0,0,0.1,0,0.2,0.3,0,0] it stops at 4.
            for(int i = 0; i < samples.Length - 1; i+=2)
            {

                if (((samples[i+0] != 0.0f && !float.IsNaN(samples[i+0]))) || ((samples[i+1] != 0.0f && !float.IsNaN(samples[i+1]))))
                {
                    Debug.Log("v1: " + samples[i + 0] + " " + samples[i + 1]);
                    Debug.Log("break1;");
                    break;
                }
                begin = i + 2;
            }
            // Walks frames back from the end. end is an exclusive index one past the last sounding
            // frame, so the same example gives 8 and keeps [0.1,0,0.2,0.3].
            for (int i = samples.Length - 1; i > 1; i-=2)
            {
                end = i + 1;
                if (((samples[i + 0] != 0.0f && !float.IsNaN(samples[i + 0]))) || ((samples[i-1] != 0.0f && !float.IsNaN(samples[i - 1]))))
                {
                    Debug.Log("v2: " + samples[i + 0] + " " + samples[i - 1]);
                    Debug.Log("break2;");
                    break;
                }
            }
            Debug.Log("BEGIN END " + begin + " " + end);


            // An all-silent buffer leaves begin past end. In that case, or if nothing was
            // captured, two silent frames (four floats) are kept so the clip is never empty.
            if(end < begin || recSampleCount == 0)
            {
                begin = 0;
                end = 4;
            }

            Debug.Log("LEN " + samples.Length);
            Debug.Log("BEGIN END " + begin + " " + end);
            float[] newSamples = new float[end - begin];
            Array.Copy(samples, begin, newSamples, 0, end - begin);
            // Two floats per frame, so the clip length is half the array length.
            recClip = AudioClip.Create("rec", newSamples.Length / 2, 2, AudioSettings.outputSampleRate, false, false);
            recClip.SetData(newSamples, 0);
            recSamples = newSamples;
            Debug.Log("LEN2 " + newSamples.Length);

        }

        public override int RecordSavingStatus()
        {
            return recStatus;
        }

        public override string GetRecordFilename()
        {
            // Stays null until the first StopRecord.
            return savedRecNameFull;
        }

        public override void StopAll()
        {
            // Only playback stops. Mixer effect settings stay as they are.
            foreach (AudioSource source in loops.Values)
            {
                source.Stop();
            }
            foreach (AudioSource source in oneshots.Values)
            {
                source.Stop();
            }
        }
    }
}
