/*
 * Delay effect pad. A press sends the attached DelayPad's time, feedback and mix to StartDelay and
 * keeps the returned id. A release calls StopDelay with that id, which clears the delay only if no
 * newer delay has started.
 */
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using UnityEngine.EventSystems;

namespace launchpadunity.Assets.Scripts.View.Fx {
    public class DelayPadView : FxPadView {
        DelayPad delayPad;
        int id;

        public override void AttachPad(BasePad attachedPad)
        {
            base.AttachPad(attachedPad);
            delayPad = (DelayPad)attachedPad;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            id = context.soundEngine.StartDelay(delayPad.Time, delayPad.Feedback, delayPad.Mix);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            context.soundEngine.StopDelay(id);
        }

    }
}
