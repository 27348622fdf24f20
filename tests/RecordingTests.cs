extern alias NAudioCore;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.SE.Unity;
using NAudioCore::NAudio.Wave;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RecordingTests : SceneTest
{
    public RecordingTests()
    {
        Launchpad.Open(Launchpad.MainScene);
    }

    static float[] ReadWav(string path, out NAudioCore::NAudio.Wave.WaveFormat format)
    {
        using (WaveFileReader reader = new WaveFileReader(path))
        {
            format = reader.WaveFormat;
            float[] samples = new float[reader.SampleCount * format.Channels];
            reader.ToSampleProvider().Read(samples, 0, samples.Length);
            return samples;
        }
    }

    [Fact]
    public void RecordingSavesWhatWasPlayedAsTrimmedNormalisedWav()
    {
        Run("rec", "frames 10", "tap 0", "frames 20");
        Thread.Sleep(20);
        Run("frames 1");
        Assert.NotEqual("00:00:00", Launchpad.RecordTimeLabel.text);

        Launchpad.RecordButton.OnPointerDown(new PointerEventData());
        Assert.True(GameObject.Find("SavingMessage").activeSelf);
        Assert.Equal(LoopPad.STATE_STOPPED, Launchpad.Controller.soundEngine.GetState(PadModel(0)));
        Assert.Equal(Launchpad.RecordButton.activeColor, Launchpad.RecordButton.GetComponent<UnityEngine.UI.Image>().color);
        Run("frames 1");
        Assert.Equal(Launchpad.RecordButton.inactiveColor, Launchpad.RecordButton.GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal("00:00:00", Launchpad.RecordTimeLabel.text);
        Assert.Null(GameObject.Find("SavingMessage"));
        string path = Launchpad.RecordName.text;
        Assert.Equal(Application.persistentDataPath, Path.GetDirectoryName(path));

        NAudioCore::NAudio.Wave.WaveFormat format;
        float[] samples = ReadWav(path, out format);
        Assert.Equal((44100, 16, 2), (format.SampleRate, format.BitsPerSample, format.Channels));
        // 23 frames of 735 played, less the tone's first value, which is 0.
        Assert.Equal(2 * (23 * 735 - 1), samples.Length);
        Assert.Equal(0.98, samples.Max(), 3);
        float[] played = Mp3Tests.Tone(101, 2).Skip(2).Select(v => v * 0.98f / 0.5f).ToArray();
        Assert.All(Enumerable.Range(0, played.Length), i => Assert.Equal(played[i], samples[i], 0.001));
    }

    [Fact]
    public void PlayButtonPlaysTheRecording()
    {
        Run("rec", "tap 0", "frames 10", "rec", "frames 1", "play", "frames 1");

        AudioSource player = Launchpad.PlayButton.GetComponent<AudioSource>();
        float[] output = new float[512];
        player.GetOutputData(output, 0);
        Assert.True(player.isPlaying);
        Assert.Equal(12 * 735 - 1, player.clip.samples);
        Assert.Equal(0.98, output.Max(), 2);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(0)]
    public void StopRecordTrimsToTheSoundAndNormalisesItsPeak(int silentFramesBefore)
    {
        UnitySoundEngine engine = new UnitySoundEngine(Launchpad.Controller);
        engine.StartRecord();
        engine.OnAudioBufferRead(new float[2 * silentFramesBefore].Concat(new[] { 0.25f, -0.1f, 0, 0, 0.5f, 0.5f, 0, 0, 0, 0 }).ToArray(), 2);
        engine.StopRecord();

        using (WaveFileReader reader = new WaveFileReader(engine.GetRecordFilename()))
        {
            byte[] data = new byte[reader.Length];
            reader.Read(data, 0, data.Length);
            short[] values = Enumerable.Range(0, data.Length / 2).Select(i => BitConverter.ToInt16(data, 2 * i)).ToArray();
            Assert.Equal(new short[] { 16055, -6422, 0, 0, 32111, 32111 }, values);
        }
    }

    [Theory]
    [InlineData(new[] { 0f, 0f, 0.25f, -0.5f }, new[] { 0.49f, -0.98f })]
    [InlineData(new[] { 0f, 0f }, new[] { 0f, 0f, 0f, 0f })]
    public void StopRecordScalesTheLargerPeakOfEitherSignAndLeavesSilenceAsItIs(float[] sound, float[] expected)
    {
        UnitySoundEngine engine = new UnitySoundEngine(Launchpad.Controller);
        engine.StartRecord();
        engine.OnAudioBufferRead(sound, 2);
        engine.StopRecord();

        AudioClip clip = Launchpad.PlayButton.GetComponent<AudioSource>().clip;
        float[] data = new float[clip.samples * clip.channels];
        clip.GetData(data, 0);
        Assert.Equal(expected, data);
    }
}
