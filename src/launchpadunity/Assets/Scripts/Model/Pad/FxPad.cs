/*
 * Base for effect pads, adding integer properties i and j to BasePad.
 */
namespace launchpadunity.Assets.Scripts.Model.Pad
{
    public class FxPad : BasePad
    {
        public int i { get; set; }

        public int j { get; set; }
    }
}
