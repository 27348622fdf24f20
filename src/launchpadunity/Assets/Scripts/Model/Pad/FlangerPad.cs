/*
 * Effect pad holding dry, depth, wet and rate float values for a flanger.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class FlangerPad : FxPad
    {
        public float Dry { get; set; }

        public float Depth { get; set; }

        public float Wet { get; set; }

        public float Rate { get; set; }
    }
}
