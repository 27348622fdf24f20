using System;

namespace launchpadunity.Assets.Scripts.Utils.Dsp
{
    /// <summary>
    /// Turns float samples of -1 to 1 into 16-bit PCM, as the WAV and MP3 writers take it.
    /// </summary>
    public static class PcmConverter
    {
        /// <summary>
        /// Little-endian 16-bit values, two bytes a sample; values outside -1 to 1 are clipped.
        /// </summary>
        public static byte[] ToPcm16(float[] samples)
        {
            byte[] bytes = new byte[samples.Length * 2];
            for (int i = 0; i < samples.Length; i++)
            {
                short value = (short)(Math.Clamp(samples[i], -1f, 1f) * short.MaxValue);
                bytes[2 * i] = (byte)value;
                bytes[2 * i + 1] = (byte)(value >> 8);
            }
            return bytes;
        }
    }
}
