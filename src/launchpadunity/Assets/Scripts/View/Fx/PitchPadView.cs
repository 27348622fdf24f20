/*
 * Pitch pad. A press calls StartPitch with the attached PitchPad's pitch and Sweep flag and keeps
 * the id. A release calls StopPitch, which returns the master pitch to 1.0, gliding if sweep was
 * on, only while that id is the latest.
 */
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using UnityEngine.EventSystems;

namespace launchpadunity.Assets.Scripts.View.Fx {
    public class PitchPadView : FxPadView {
        PitchPad pitchPad;
        int id;

        public override void AttachPad(BasePad attachedPad)
        {
            base.AttachPad(attachedPad);
            pitchPad = (PitchPad)attachedPad;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            id = context.soundEngine.StartPitch(pitchPad.Pitch, pitchPad.Sweep);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            context.soundEngine.StopPitch(id);
        }
    }
}
