/*
 * Defines the abstract contract that an audio backend implements. It covers loading a preset,
 * playing, stopping and querying pads, channel and master volume, effects, a Tick call and
 * recording. Each Start effect method returns an int, and its matching Stop method takes an int
 * id. The constructor stores the given MonoBehaviour in the protected context field for
 * subclasses.
 */
using System;
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using launchpadunity.Assets.Scripts.Model;

namespace launchpadunity.Assets.Scripts.SE
{
  public abstract class SoundEngine
  {
    /// <summary>
    /// Status codes for RecordSavingStatus; the four values are distinct.
    /// </summary>
    public static int REC_SAVING_STATUS_NOPE = 100500;
    public static int REC_SAVING_STATUS_INPROGRESS = 1;
    public static int REC_SAVING_STATUS_SAVED = 0;
    public static int REC_SAVING_STATUS_ERR = 2;

    // задает фокус для приложения
    protected MonoBehaviour context;

    public SoundEngine(MonoBehaviour context)
    {
      this.context = context;
    }

    public abstract void LoadPreset(Preset preset);
    public abstract void SetChannelVolume(int channelId, float volume);
    public abstract float GetChannelOutputLevel(int channelId);

    public abstract void PlayLoop(LoopPad loopPad);
    public abstract void StopLoop(LoopPad loopPad);
    public abstract void StopAll();
    public abstract void PlayOneshot(OneshotPad oneshotPad);
    public abstract int GetState(BasePad pad);
    public abstract void OnPadDown(BasePad pad);
    public abstract float GetPosition(BasePad pad);
    public abstract float GetVolume(BasePad pad);

    public abstract int StartDelay(float delay, float feedback, float mix);
    public abstract int StartFlanger(float dry, float wet, float depth, float rate);
    public abstract int StartStutter(float time);
    public abstract int StartFilter(float lpfFreq, bool sweep);
    public abstract int StartPitch(float pitch, bool sweep);

    public abstract void StopDelay(int id);
    public abstract void StopFlanger(int id);
    public abstract void StopStutter(int id);
    public abstract void StopFilter(int id);
    public abstract void StopPitch(int id);

    public abstract void Tick();

    public abstract void SetMasterVolume(float v);

    // запись
    public abstract void StartRecord();
    public abstract void StopRecord();
    public abstract String GetRecordTime();
    /// <summary>
    /// Its parameters match Unity's OnAudioFilterRead, which passes an interleaved sample buffer
    /// and the channel count.
    /// </summary>
    public abstract void OnAudioBufferRead(float[] data, int channels);
    public abstract int RecordSavingStatus();
    public abstract String GetRecordFilename();

  }
}
