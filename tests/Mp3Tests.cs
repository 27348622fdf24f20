extern alias NAudioCore;
using System;
using System.IO;
using NAudio.Lame;
using NAudio.Utils;
using NAudio.Wave;
using Xunit;
using WaveFormat = NAudioCore::NAudio.Wave.WaveFormat;

public class Mp3Tests
{
    static readonly int[] Mpeg1Layer3Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };

    public static float[] Tone(int frames, int channels)
    {
        float[] samples = new float[frames * channels];
        for (int i = 0; i < samples.Length; i++)
        {
            samples[i] = 0.5f * (float)Math.Sin(2 * Math.PI * 440 * (i / channels) / 44100.0);
        }
        return samples;
    }

    /// <summary>
    /// Walks the MPEG-1 layer III frames of a file: each must start with the sync bits, and the frames
    /// must fill the file. Returns the number of frames.
    /// </summary>
    public static int CountFrames(byte[] mp3)
    {
        int position = 0, frames = 0;
        while (position < mp3.Length)
        {
            Assert.True(mp3[position] == 0xFF && (mp3[position + 1] & 0xFE) == 0xFA, "no frame sync at " + position);
            position += 144000 * Mpeg1Layer3Kbps[mp3[position + 2] >> 4] / 44100 + ((mp3[position + 2] >> 1) & 1);
            frames++;
        }
        Assert.Equal(mp3.Length, position);
        return frames;
    }

    [Theory]
    [InlineData(2)]
    [InlineData(1)]
    public void ConvertWritesMp3FramesOfTheWholeTone(int channels)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mp3");
        EncodeMP3.convert(Tone(44100, channels), path, 192, 44100, channels);

        int frames = CountFrames(File.ReadAllBytes(path));
        File.Delete(path);
        // One second is 38.3 frames of 1152 samples; LAME adds its tag frame and the encoder's delay.
        Assert.InRange(frames, 39, 42);
    }

    [Theory]
    [InlineData(3, 16)]
    [InlineData(2, 24)]
    public void WriterRefusesFormatsLameCannotTake(int channels, int bits)
    {
        Assert.Throws<ArgumentException>(() => new LameMP3FileWriter(new MemoryStream(), new WaveFormat(44100, bits, channels), 128));
    }

    [Fact]
    public void DecibelsConvertBothWays()
    {
        Assert.Equal(-6.0206, Decibels.LinearToDecibels(0.5), 3);
        Assert.Equal(0.5, Decibels.DecibelsToLinear(-6.0206), 4);
    }

    [Fact]
    public void WaveFormatExtraDataReadsAndWritesItsExtraBytes()
    {
        MemoryStream chunk = new MemoryStream();
        BinaryWriter writer = new BinaryWriter(chunk);
        writer.Write(20);
        writer.Write((short)2);
        writer.Write((short)2);
        writer.Write(44100);
        writer.Write(44100 * 4);
        writer.Write((short)4);
        writer.Write((short)16);
        writer.Write((short)2);
        writer.Write(new byte[] { 7, 9 });
        chunk.Position = 0;

        WaveFormatExtraData format = new WaveFormatExtraData(new BinaryReader(chunk));
        MemoryStream written = new MemoryStream();
        format.Serialize(new BinaryWriter(written));

        Assert.Equal(new byte[] { 7, 9 }, format.ExtraData[..2]);
        Assert.Equal(chunk.ToArray(), written.ToArray());
    }
}
