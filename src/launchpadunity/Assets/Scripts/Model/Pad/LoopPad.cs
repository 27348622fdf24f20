/*
 * Sound pad tied to a loop group id, with playing and stopped state constants 0 and 1.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class LoopPad : SoundPad
    {
        public const int STATE_PLAYING = 0;
        public const int STATE_STOPPED = 1;

        public int LoopGroupId { get; set; }
    }
}
