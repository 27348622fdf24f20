/*
 * Base view for effect pads. It keeps the attached pad as an FxPad, labels the button on Start,
 * and each Update colors the pad image by isActive. Pointer down sets isActive and pointer up
 * clears it. Subclasses call these handlers first, then start or stop their effect.
 */
using launchpadunity.Assets.Scripts.Model.Pad;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace launchpadunity.Assets.Scripts.View.Fx {
    public class FxPadView : PadView {
        public FxPad pad;
        protected bool isActive;

        public override void AttachPad(BasePad attachedPad)
        {
            base.AttachPad(attachedPad);
            // The cast throws InvalidCastException if the attached pad is not an FxPad.
            pad = (FxPad)attachedPad;
        }
        void Start()
        {
            GetComponentInChildren<Text>().text = pad.Text;
            // Hides the slider by making its background and fill fully transparent.
            sliderBack.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
            sliderFill.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            isActive = true;
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            isActive = false;
        }
        void Update()
        {
            if (isActive)
            {
                GetComponent<Image>().color = activeColor;
            }
            else
            {
                GetComponent<Image>().color = inactiveColor;
            }
        }
    }
}
