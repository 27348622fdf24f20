using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

namespace NAudio.Wave
{
    /// <summary>
    /// Represents a Wave file format with extra data for format chunk
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 2)]
    public class WaveFormatExtraData : WaveFormat
    {
        /// <summary>
        /// The array is a fixed 100 bytes so the marshalled layout has a constant size. Only the
        /// first extraSize bytes carry data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        private byte[] extraData = new byte[100];

        /// <summary>
        /// parameterless constructor for marshalling
        /// </summary>
        internal WaveFormatExtraData()
        {
        }

        /// <summary>
        /// Reads a new WaveFormatExtraData from a BinaryReader
        /// </summary>
        public WaveFormatExtraData(BinaryReader reader) : base(reader)
        {
            ReadExtraData(reader);
        }

        /// <summary>
        /// Gets the extra data associated with this WaveFormat
        /// </summary>        
        public byte[] ExtraData
        {
            get { return extraData; }
        }

        /// <summary>
        /// Reads extraSize bytes that follow the base format fields, which the base constructor has
        /// already consumed.
        /// </summary>
        internal void ReadExtraData(BinaryReader reader)
        {
            if (this.extraSize > 0)
            {
                reader.Read(extraData, 0, (int)extraSize);
            }
        }

        /// <summary>
        /// Serialize this structure to a BinaryWriter
        /// </summary>
        public override void Serialize(BinaryWriter writer)
        {
            base.Serialize(writer);
            // The extra bytes are written after the base fields, in the order ReadExtraData
            // expects.
            if (this.extraSize > 0)
            {
                writer.Write(extraData, 0, (int)extraSize);
            }
        }
    }
}
