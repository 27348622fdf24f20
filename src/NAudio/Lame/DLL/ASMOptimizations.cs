namespace NAudio.Lame.DLL
{
    /// <summary>
    /// CPU instruction-set optimisations for the LAME encoder. The values are passed to the native
    /// library as uint.
    /// </summary>
    public enum ASMOptimizations : uint
    {
        /// <summary>
        /// Use MMX optimized code
        /// </summary>
        MMX = 1,
        /// <summary>
        /// Use 3DNow! optimized code
        /// </summary>
        AMD_3DNow = 2,
        /// <summary>
        /// Use SSE optimized code
        /// </summary>
        SSE = 3
    }
}
