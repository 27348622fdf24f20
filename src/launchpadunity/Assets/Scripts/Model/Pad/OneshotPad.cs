/*
 * Sound pad subtype that adds nothing to SoundPad's sample and channel id.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class OneshotPad : SoundPad
    {

    }
}
