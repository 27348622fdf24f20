/*
 * Low-pass filter pad. A press starts the filter at the attached FilterPad's frequency, set
 * directly or swept according to its Sweep flag. A release stops it by the stored id, and the
 * engine restores the cutoff only if no newer filter began.
 */
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using UnityEngine.EventSystems;

namespace launchpadunity.Assets.Scripts.View.Fx {
    public class FilterPadView : FxPadView {
        FilterPad filterPad;
        int id;

        public override void AttachPad(BasePad attachedPad)
        {
            base.AttachPad(attachedPad);
            filterPad = (FilterPad)attachedPad;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            id = context.soundEngine.StartFilter(filterPad.LpfFreq, filterPad.Sweep);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            context.soundEngine.StopFilter(id);
        }
    }
}
