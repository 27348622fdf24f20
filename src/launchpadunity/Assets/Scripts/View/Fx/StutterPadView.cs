/*
 * Stutter pad. A press passes the attached StutterPad's Time, in milliseconds, to StartStutter,
 * which loops a short slice of each playing loop. A release calls StopStutter with the stored id
 * to restore the full loops if no newer stutter started.
 */
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using UnityEngine.EventSystems;

namespace launchpadunity.Assets.Scripts.View.Fx {
    public class StutterPadView : FxPadView {
        StutterPad stutterPad;
        int id;



        public override void AttachPad(BasePad attachedPad)
        {
            base.AttachPad(attachedPad);
            stutterPad = (StutterPad)attachedPad;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            id = context.soundEngine.StartStutter(stutterPad.Time);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            context.soundEngine.StopStutter(id);
            
        }
    }
}
