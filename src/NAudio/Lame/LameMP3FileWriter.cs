/*
 * Encodes PCM audio to MP3 as a write-only stream that passes written bytes through a native LAME
 * encoder and writes the compressed frames to an inner stream. A constructor validates the wave
 * format, picks one of four encode routines by encoding and channel count, and configures the
 * encoder from either a quality preset or a bit rate. Write copies bytes into a one-second staging
 * buffer and calls Encode each time it fills; Encode hands the staged samples to the chosen
 * routine and writes whatever MP3 bytes come back. Flush encodes any remainder, drains the encoder
 * and detaches the output, so it ends the stream; Dispose runs it and releases the encoder.
 */
using System;
using System.Text;
using NAudio.Lame.DLL;
using NAudio.Wave;
using System.IO;
using System.Runtime.InteropServices;

namespace NAudio.Lame
{
    public class LameMP3FileWriter : Stream
    {
        /// <summary>
        /// Chosen once in the constructor; each target reads the staging buffer through the array
        /// view that matches the input sample type.
        /// </summary>
        private delEncode _encode;
        private LibMp3Lame _lame;
        private readonly WaveFormat inputFormat;
        private Stream outStream;
        private bool disposeOutput;
        /// <summary>
        /// Staging buffer sized to one second of input, viewed as bytes by Write and as shorts or
        /// floats by the encode routines.
        /// </summary>
        private ArrayUnion inBuffer;
        /// <summary>
        /// Count of bytes currently staged in inBuffer; it returns to zero only after Encode has
        /// passed them on.
        /// </summary>
        private int inPosition;
        protected byte[] outBuffer;
        /// <summary>
        /// Running totals of bytes consumed and produced by Encode; the bytes Flush drains from the
        /// encoder are not added to the output total.
        /// </summary>
        private long InputByteCount;
        private long OutputByteCount;
        /// <summary>
        /// This constructor creates the file itself, so after the chained constructor has set
        /// disposeOutput to false, it sets it back to true and the file is closed when output ends.
        /// </summary>
        public LameMP3FileWriter(string outFileName, WaveFormat format, LAMEPreset quality) : this(File.Create(outFileName), format, quality)
        {
            this.disposeOutput = true;
        }

        /// <summary>
        /// Accepts only 1 or 2 channels of 16-bit PCM or 32-bit float at 8000 to 48000 Hz; anything
        /// else throws ArgumentException, and a null stream or format throws ArgumentNullException.
        /// The caller keeps ownership of outStream.
        /// </summary>
        public LameMP3FileWriter(Stream outStream, WaveFormat format, LAMEPreset quality)
        {
            if (outStream == null)
            {
                throw new ArgumentNullException("outStream");
            }
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }
            if ((format.Channels != 1) && (format.Channels != 2))
            {
                throw new ArgumentException(string.Format("Unsupported number of channels {0}", format.Channels), "format");
            }
            if ((format.Encoding != WaveFormatEncoding.Pcm) && (format.Encoding != WaveFormatEncoding.IeeeFloat))
            {
                throw new ArgumentException(string.Format("Unsupported encoding format {0}", format.Encoding.ToString()), "format");
            }
            if ((format.Encoding == WaveFormatEncoding.Pcm) && (format.BitsPerSample != 16))
            {
                throw new ArgumentException(string.Format("Unsupported PCM sample size {0}", format.BitsPerSample), "format");
            }
            if ((format.Encoding == WaveFormatEncoding.IeeeFloat) && (format.BitsPerSample != 32))
            {
                throw new ArgumentException(string.Format("Unsupported Float sample size {0}", format.BitsPerSample), "format");
            }
            if ((format.SampleRate < 8000) || (format.SampleRate > 48000))
            {
                throw new ArgumentException(string.Format("Unsupported Sample Rate {0}", format.SampleRate), "format");
            }
            // Two-by-two choice between 16-bit PCM mono or stereo and float mono or stereo, float
            // being the only encoding left after validation.
            if (format.Encoding == WaveFormatEncoding.Pcm)
            {
                if (format.Channels == 1)
                {
                    this._encode = this.encode_pcm_16_mono;
                }
                else
                {
                    this._encode = this.encode_pcm_16_stereo;
                }
            }
            else if (format.Channels == 1)
            {
                this._encode = this.encode_float_mono;
            }
            else
            {
                this._encode = this.encode_float_stereo;
            }
            this.inputFormat = format;
            this.outStream = outStream;
            this.disposeOutput = false;
            // AverageBytesPerSecond gives one second of audio; for example, 44100 Hz stereo 16-bit
            // is 176400 bytes.
            this.inBuffer = new ArrayUnion(format.AverageBytesPerSecond);
            // Room for 1.25 bytes per frame of one second plus 7200; for example, 44100 Hz gives
            // 55125 + 7200 = 62325 bytes.
            this.outBuffer = new byte[(format.SampleRate * 5) / 4 + 7200];
            this._lame = new LibMp3Lame();
            this._lame.InputSampleRate = format.SampleRate;
            this._lame.NumChannels = format.Channels;
            // Settings are assigned before InitParams, which is the last configuration step in
            // both constructors.
            this._lame.SetPreset(quality);
            this._lame.InitParams();
        }

        /// <summary>
        /// Same ownership rule as the preset file constructor: the created file is disposed along
        /// with the writer.
        /// </summary>
        public LameMP3FileWriter(string outFileName, WaveFormat format, int bitRate) : this(File.Create(outFileName), format, bitRate)
        {
            this.disposeOutput = true;
        }

        /// <summary>
        /// Same validation and buffer setup as the preset constructor, except that the encoder gets
        /// a fixed bit rate instead of a quality preset.
        /// </summary>
        public LameMP3FileWriter(Stream outStream, WaveFormat format, int bitRate)
        {
            if (outStream == null)
            {
                throw new ArgumentNullException("outStream");
            }
            if (format == null)
            {
                throw new ArgumentNullException("format");
            }
            if ((format.Channels != 1) && (format.Channels != 2))
            {
                throw new ArgumentException(string.Format("Unsupported number of channels {0}", format.Channels), "format");
            }
            if ((format.Encoding != WaveFormatEncoding.Pcm) && (format.Encoding != WaveFormatEncoding.IeeeFloat))
            {
                throw new ArgumentException(string.Format("Unsupported encoding format {0}", format.Encoding.ToString()), "format");
            }
            if ((format.Encoding == WaveFormatEncoding.Pcm) && (format.BitsPerSample != 16))
            {
                throw new ArgumentException(string.Format("Unsupported PCM sample size {0}", format.BitsPerSample), "format");
            }
            if ((format.Encoding == WaveFormatEncoding.IeeeFloat) && (format.BitsPerSample != 32))
            {
                throw new ArgumentException(string.Format("Unsupported Float sample size {0}", format.BitsPerSample), "format");
            }
            if ((format.SampleRate < 8000) || (format.SampleRate > 48000))
            {
                throw new ArgumentException(string.Format("Unsupported Sample Rate {0}", format.SampleRate), "format");
            }
            if (format.Encoding == WaveFormatEncoding.Pcm)
            {
                if (format.Channels == 1)
                {
                    this._encode = this.encode_pcm_16_mono;
                }
                else
                {
                    this._encode = this.encode_pcm_16_stereo;
                }
            }
            else if (format.Channels == 1)
            {
                this._encode = this.encode_float_mono;
            }
            else
            {
                this._encode = this.encode_float_stereo;
            }
            this.inputFormat = format;
            this.outStream = outStream;
            this.disposeOutput = false;
            this.inBuffer = new ArrayUnion(format.AverageBytesPerSecond);
            this.outBuffer = new byte[(format.SampleRate * 5) / 4 + 7200];
            this._lame = new LibMp3Lame();
            this._lame.InputSampleRate = format.SampleRate;
            this._lame.NumChannels = format.Channels;
            this._lame.BitRate = bitRate;
            this._lame.InitParams();
        }

        /// <summary>
        /// Flush runs only while both encoder and output are present, so a repeated Dispose skips
        /// it. Flush already disposes an owned output and sets outStream to null, so the final
        /// check usually finds nothing left to close.
        /// </summary>
        protected override void Dispose(bool final)
        {
            if ((this._lame != null) && (this.outStream != null))
            {
                this.Flush();
            }
            if (this._lame != null)
            {
                this._lame.Dispose();
                this._lame = null;
            }
            if ((this.outStream != null) && this.disposeOutput)
            {
                this.outStream.Dispose();
                this.outStream = null;
            }
            base.Dispose(final);
        }

        public LibMp3Lame GetLameInstance()
        {
            return this._lame;
        }

        /// <summary>
        /// The sample count is inPosition / 2 because each short is 2 bytes; for stereo, this
        /// counts both channels' samples together. The last argument is true only in the
        /// one-channel routines.
        /// </summary>
        private int encode_pcm_16_mono()
        {
            return this._lame.Write(this.inBuffer.shorts, this.inPosition / 2, this.outBuffer, this.outBuffer.Length, true);
        }

        private int encode_pcm_16_stereo()
        {
            return this._lame.Write(this.inBuffer.shorts, this.inPosition / 2, this.outBuffer, this.outBuffer.Length, false);
        }

        /// <summary>
        /// Float variants divide by 4, the size of a float; for example, 4096 staged bytes are
        /// passed as 1024 samples.
        /// </summary>
        private int encode_float_mono()
        {
            return this._lame.Write(this.inBuffer.floats, this.inPosition / 4, this.outBuffer, this.outBuffer.Length, true);
        }

        private int encode_float_stereo()
        {
            return this._lame.Write(this.inBuffer.floats, this.inPosition / 4, this.outBuffer, this.outBuffer.Length, false);
        }

        /// <summary>
        /// Throws InvalidOperationException once Flush or Dispose has detached the output or
        /// released the encoder, so writing after Flush fails the next time the buffer fills.
        /// </summary>
        private void Encode()
        {
            if ((this.outStream == null) || (this._lame == null))
            {
                throw new InvalidOperationException("Output Stream closed.");
            }
            // Below Channels * 2 staged bytes nothing is encoded, and inPosition is kept so those
            // bytes stay staged for the next call.
            if (this.inPosition >= (this.inputFormat.Channels * 2))
            {
                int num = this._encode();
                if (num > 0)
                {
                    this.outStream.Write(this.outBuffer, 0, num);
                    this.OutputByteCount += num;
                }
                // Staged bytes count as consumed whether or not the call returned MP3 bytes, and
                // staging restarts at offset 0.
                this.InputByteCount += this.inPosition;
                this.inPosition = 0;
            }
        }

        /// <summary>
        /// Write-only stream: reading and seeking are never available, and CanWrite turns false
        /// once the output or the encoder is gone.
        /// </summary>
        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return ((this.outStream != null) && (this._lame != null));
            }
        }

        /// <summary>
        /// Position and Length always report 0 because the writer keeps no byte position; setting
        /// Position throws NotImplementedException.
        /// </summary>
        public override long Position
        {
            get
            {
                return 0L;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override long Length
        {
            get
            {
                return 0L;
            }
        }

        /// <summary>
        /// Copies in chunks that fit the space left in inBuffer, encoding each time it fills. For
        /// example, with a 176400-byte buffer already holding 176000 bytes, a 1000-byte write
        /// copies 400, encodes, then stages the remaining 600. Partial data stays staged until a
        /// later Write or Flush.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int length = Math.Min(this.inBuffer.nBytes - this.inPosition, count);
                Buffer.BlockCopy(buffer, offset, this.inBuffer.bytes, this.inPosition, length);
                this.inPosition += length;
                count -= length;
                offset += length;
                if (this.inPosition >= this.inBuffer.nBytes)
                {
                    this.Encode();
                }
            }
        }

        /// <summary>
        /// Ends output rather than flushing mid-stream: it encodes what is staged, asks the encoder
        /// for its remaining frames, writes them, closes an owned output and detaches outStream, so
        /// any later encoding throws.
        /// </summary>
        public override void Flush()
        {
            if (this.inPosition > 0)
            {
                this.Encode();
            }
            int num = this._lame.Flush(this.outBuffer, this.outBuffer.Length);
            if (num > 0)
            {
                this.outStream.Write(this.outBuffer, 0, num);
            }
            if (this.disposeOutput)
            {
                this.outStream.Dispose();
            }
            this.outStream = null;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Explicit layout puts every array field at the same offset, so all of them refer to the
        /// single double array made in the constructor. The same memory can then be read as bytes,
        /// shorts or floats without copying.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private class ArrayUnion
        {
            [FieldOffset(0x10)]
            public readonly byte[] bytes;
            [FieldOffset(0x10)]
            public readonly double[] doubles;
            [FieldOffset(0x10)]
            public readonly float[] floats;
            [FieldOffset(0x10)]
            public readonly int[] ints;
            [FieldOffset(0x10)]
            public readonly long[] longs;
            /// <summary>
            /// nBytes sits apart at offset 0; the count properties derive from it rather than from
            /// the arrays' own lengths.
            /// </summary>
            [FieldOffset(0)]
            public readonly int nBytes;
            [FieldOffset(0x10)]
            public readonly short[] shorts;

            /// <summary>
            /// Rounds the request up to whole doubles; for example, 10 bytes becomes 2 doubles and
            /// nBytes 16, while a multiple of 8 such as 176400 is kept as is.
            /// </summary>
            public ArrayUnion(int reqBytes)
            {
                int num = (reqBytes + 7) / 8;
                this.doubles = new double[num];
                this.nBytes = num * 8;
            }

            public int nShorts
            {
                get
                {
                    return (this.nBytes / 2);
                }
            }

            public int nInts
            {
                get
                {
                    return (this.nBytes / 4);
                }
            }

            public int nLongs
            {
                get
                {
                    return (this.nBytes / 8);
                }
            }

            public int nFloats
            {
                get
                {
                    return (this.nBytes / 4);
                }
            }

            public int nDoubles
            {
                get
                {
                    return (this.nBytes / 8);
                }
            }
        }

        private delegate int delEncode();
    }
}
