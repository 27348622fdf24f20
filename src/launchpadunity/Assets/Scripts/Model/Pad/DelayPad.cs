/*
 * Effect pad holding delay time, feedback and mix values as floats.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class DelayPad : FxPad
    {
        public float Time { get; set; }

        public float Feedback { get; set; }

        public float Mix { get; set; }
    }
}
