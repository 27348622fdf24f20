using NAudio.Lame;
using NAudio.Wave;
using launchpadunity.Assets.Scripts.Utils.Dsp;

/// <summary>
/// Writes a recording as an MP3 file at the given bit rate through LameMP3FileWriter.
/// </summary>
public class EncodeMP3
{
    public static void convert(float[] samples, string path, int bitRate, int sampleRate, int channels)
    {
        byte[] pcm = PcmConverter.ToPcm16(samples);
        using (LameMP3FileWriter writer = new LameMP3FileWriter(path, new WaveFormat(sampleRate, 16, channels), bitRate))
        {
            writer.Write(pcm, 0, pcm.Length);
        }
    }
}
