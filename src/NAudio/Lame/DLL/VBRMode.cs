namespace NAudio.Lame.DLL
{
    /// <summary>
    /// LAME VBR modes. Default is an alias that equals MTRH (4), so both values compare equal.
    /// </summary>
    public enum VBRMode : uint
    {
        /// <summary>
        /// CBR
        /// </summary>
        Off = 0,
        MT = 1,
        /// <summary>
        /// VBR
        /// </summary>
        RH = 2,
        /// <summary>
        /// ABR
        /// </summary>
        ABR = 3,
        MTRH = 4,
        /// <summary>
        /// VBR
        /// </summary>
        Default = MTRH
    }
}
