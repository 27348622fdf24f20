/*
 * Effect pad holding a low-pass filter frequency and a sweep flag.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class FilterPad : FxPad
    {
        public float LpfFreq { get; set; }

        public bool Sweep { get; set; }
        
    }
}
