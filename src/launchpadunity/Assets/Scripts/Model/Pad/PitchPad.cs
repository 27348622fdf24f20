/*
 * Effect pad holding a float pitch value and a sweep flag.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class PitchPad : FxPad
    {
        public float Pitch { get; set; }

        public bool Sweep { get; set; }
    }
}
