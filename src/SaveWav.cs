using NAudio.Wave;
using UnityEngine;
using launchpadunity.Assets.Scripts.Utils.Dsp;

/// <summary>
/// Writes a recording as a 16-bit PCM WAV file with the clip's frequency and channels.
/// </summary>
public class SaveWav
{
    public static void Save(string path, AudioClip clip, float[] samples)
    {
        byte[] pcm = PcmConverter.ToPcm16(samples);
        using (WaveFileWriter writer = new WaveFileWriter(path, new WaveFormat(clip.frequency, 16, clip.channels)))
        {
            writer.Write(pcm, 0, pcm.Length);
        }
    }
}
