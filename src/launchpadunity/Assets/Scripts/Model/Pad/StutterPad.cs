/*
 * Effect pad holding a single float stutter time value.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class StutterPad : FxPad
    {
        public float Time { get; set; }
    }
}
