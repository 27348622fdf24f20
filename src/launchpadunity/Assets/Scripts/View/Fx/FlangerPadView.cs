/*
 * Flanger pad. A press sends the attached FlangerPad's dry, wet, depth and rate to StartFlanger
 * and stores the returned id. A release calls StopFlanger with it, which resets wet and dry only
 * while this is still the latest flanger.
 */
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using UnityEngine.EventSystems;

namespace launchpadunity.Assets.Scripts.View.Fx {
    public class FlangerPadView : FxPadView {
        FlangerPad flangerPad;
        int id;

        public override void AttachPad(BasePad attachedPad)
        {
            base.AttachPad(attachedPad);
            flangerPad = (FlangerPad)attachedPad;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            id = context.soundEngine.StartFlanger(flangerPad.Dry, flangerPad.Wet, flangerPad.Depth, flangerPad.Rate);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            context.soundEngine.StopFlanger(id);
        }
    }
}
