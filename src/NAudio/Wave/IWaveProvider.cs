namespace NAudio.Wave
{
    /// <summary>
    /// Represents an abstract source of wave data
    /// </summary>
    public interface IWaveProvider
    {
        /// <summary>
        /// Gets the WaveFormat of this Wave provider.
        /// </summary>
        /// <value>The wave format.</value>
        WaveFormat WaveFormat { get; }

        /// <summary>
        /// Fill the specified buffer with wave data
        /// </summary>
        /// <param name="buffer">The buffer to fill with wave data.</param>
        /// <param name="offset">Offset into buffer</param>
        /// <param name="count">The number of bytes to read</param>
        /// <returns>The number of bytes read</returns>
        int Read(byte[] buffer, int offset, int count);
    }
}
