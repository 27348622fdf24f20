/*
 * Loop pad view that toggles its LoopPad through the sound engine and mirrors the engine's state.
 * Start takes the pad from attachedPad, so a pad must be attached before Start runs. On pointer
 * down, the engine's current state decides whether to stop or play the loop. Update polls the
 * state every frame to color the pad and move the slider.
 */
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace launchpadunity.Assets.Scripts.View {
    public class LoopPadView : PadView {
        LoopPad pad;
        int state = LoopPad.STATE_STOPPED;

        void Start()
        {
            pad = (LoopPad)attachedPad;
            GetComponentInChildren<Text>().text = pad.Text;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            // The state is asked of the engine on each press rather than taken from the field.
            // Another pad in the same loop group can take over the shared source in the meantime.
            state = context.soundEngine.GetState(pad);
            switch(state)
            {
                case LoopPad.STATE_PLAYING:
                    context.soundEngine.StopLoop(pad);
                    break;
                case LoopPad.STATE_STOPPED:
                    context.soundEngine.PlayLoop(pad);
                    break;
                
            }
        }

        public void Update()
        {
            switch(context.soundEngine.GetState(attachedPad))
            {
                case LoopPad.STATE_PLAYING:
                    GetComponent<Image>().color = activeColor;
                    // While playing, the slider shows the fraction of the clip played.
                    GetComponentInChildren<Slider>().value = context.soundEngine.GetPosition(attachedPad);
                    sliderBack.GetComponent<Image>().color = sliderBackColor;
                    break;
                case LoopPad.STATE_STOPPED:
                    GetComponent<Image>().color = inactiveColor;
                    GetComponentInChildren<Slider>().value = 0;
                    sliderBack.GetComponent<Image>().color = sliderInactiveColor;
                    break;
            }
        }

        /// <summary>
        /// A release does nothing, because loops toggle on the press alone.
        /// </summary>
        public override void OnPointerUp(PointerEventData eventData)
        {

        }

    }
}
