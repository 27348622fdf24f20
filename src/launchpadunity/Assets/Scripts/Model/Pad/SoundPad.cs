/*
 * Abstract base for pads that carry a Sample and an integer channel id.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public abstract class SoundPad : BasePad
    {
        public Sample Sample { get; set; }

        public int ChannelId { get; set; }
    }
}
