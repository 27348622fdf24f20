/*
 * Channel-mode codes with explicit unsigned values; value 1 is not defined.
 */
namespace NAudio.Lame.DLL
{
    public enum MPEGMode : uint
    {
        Stereo = 0,
        DualChannel = 2,
        Mono = 3,
        NotSet = 4,
    }
}
