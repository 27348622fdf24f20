/*
 * Pad view that plays a one-shot sound. It lights up while the pointer is held and returns to its
 * base colour on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using launchpadunity.Assets.Scripts.Model.Pad;

namespace launchpadunity.Assets.Scripts.View
{
    public class OneshotPadView : PadView
    {
        protected bool isActive = false;
        OneshotPad pad;

        protected void Start()
        {
            // The cast expects PadView.AddComponent to have attached a OneshotPad; that call
            // finishes before Unity runs Start.
            pad = (OneshotPad)this.attachedPad;

            // Alpha zero hides the slider, which this pad type does not use.
            sliderBack.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            sliderFill.GetComponent<Image>().color = new Color(0, 0, 0, 0);

            GetComponentInChildren<Text>().text = this.pad.Text;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            context.soundEngine.PlayOneshot(this.pad);
            // Update applies the highlight on the next frame, and OnPointerUp clears it.
            this.isActive = true;
        }

        protected void Update()
        {
            if (this.isActive)
            {
                GetComponent<Image>().color = this.activeColor;
            }
            else
            {
                GetComponent<Image>().color = this.inactiveColor;
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            this.isActive = false;
        }
    }
}
