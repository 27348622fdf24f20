// Stand-in for the NAudio.Lame package, which is not served here: the members that the project's
// LameMP3FileWriter calls, over Debian's libmp3lame0 with the calls that lame.h declares.
using System;
using System.Runtime.InteropServices;

namespace NAudio.Lame
{
    /// <summary>
    /// lame.h's preset numbers (preset_mode).
    /// </summary>
    public enum LAMEPreset
    {
        /// <summary>
        /// NAudio.Lame names every ABR step between these two; lame takes any value from 8 to 320
        /// as an ABR rate in kbps.
        /// </summary>
        ABR_8 = 8,
        ABR_320 = 320,
        V9 = 410,
        V8 = 420,
        V7 = 430,
        V6 = 440,
        V5 = 450,
        V4 = 460,
        V3 = 470,
        V2 = 480,
        V1 = 490,
        V0 = 500,
        R3MIX = 1000,
        STANDARD = 1001,
        EXTREME = 1002,
        INSANE = 1003,
        STANDARD_FAST = 1004,
        EXTREME_FAST = 1005,
        MEDIUM = 1006,
        MEDIUM_FAST = 1007
    }
}

namespace NAudio.Lame.DLL
{
    public class LibMp3Lame : IDisposable
    {
        const string Library = "libmp3lame.so.0";
        IntPtr context = lame_init();

        public int InputSampleRate
        {
            set { lame_set_in_samplerate(context, value); }
        }

        public int NumChannels
        {
            set { lame_set_num_channels(context, value); }
        }

        public int BitRate
        {
            set { lame_set_brate(context, value); }
        }

        public void SetPreset(LAMEPreset preset)
        {
            lame_set_preset(context, (int)preset);
        }

        public void InitParams()
        {
            if (lame_init_params(context) < 0)
            {
                throw new InvalidOperationException("LAME refused the encoder settings.");
            }
        }

        /// <summary>
        /// count is of values, all channels together; returns the MP3 bytes written to output.
        /// </summary>
        public int Write(short[] samples, int count, byte[] output, int outputSize, bool mono)
        {
            return mono ? lame_encode_buffer(context, samples, samples, count, output, outputSize)
                : lame_encode_buffer_interleaved(context, samples, count / 2, output, outputSize);
        }

        public int Write(float[] samples, int count, byte[] output, int outputSize, bool mono)
        {
            return mono ? lame_encode_buffer_ieee_float(context, samples, samples, count, output, outputSize)
                : lame_encode_buffer_interleaved_ieee_float(context, samples, count / 2, output, outputSize);
        }

        public int Flush(byte[] output, int outputSize)
        {
            return lame_encode_flush(context, output, outputSize);
        }

        public void Dispose()
        {
            if (context != IntPtr.Zero)
            {
                lame_close(context);
                context = IntPtr.Zero;
            }
        }

        [DllImport(Library)] static extern IntPtr lame_init();
        [DllImport(Library)] static extern int lame_set_in_samplerate(IntPtr context, int rate);
        [DllImport(Library)] static extern int lame_set_num_channels(IntPtr context, int channels);
        [DllImport(Library)] static extern int lame_set_brate(IntPtr context, int bitRate);
        [DllImport(Library)] static extern int lame_set_preset(IntPtr context, int preset);
        [DllImport(Library)] static extern int lame_init_params(IntPtr context);
        [DllImport(Library)] static extern int lame_encode_buffer(IntPtr context, short[] left, short[] right, int samplesPerChannel, byte[] mp3, int mp3Size);
        [DllImport(Library)] static extern int lame_encode_buffer_interleaved(IntPtr context, short[] pcm, int samplesPerChannel, byte[] mp3, int mp3Size);
        [DllImport(Library)] static extern int lame_encode_buffer_ieee_float(IntPtr context, float[] left, float[] right, int samplesPerChannel, byte[] mp3, int mp3Size);
        [DllImport(Library)] static extern int lame_encode_buffer_interleaved_ieee_float(IntPtr context, float[] pcm, int samplesPerChannel, byte[] mp3, int mp3Size);
        [DllImport(Library)] static extern int lame_encode_flush(IntPtr context, byte[] mp3, int mp3Size);
        [DllImport(Library)] static extern int lame_close(IntPtr context);
    }
}
