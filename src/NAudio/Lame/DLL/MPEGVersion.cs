/*
 * MPEG version codes with explicit values, where MPEG2 is zero.
 */
namespace NAudio.Lame.DLL
{
    public enum MPEGVersion
    {
        MPEG2=0,
        MPEG1 = 1,
        MPEG2_5 = 2
    }
}
