/*
 * Base view for one launchpad pad. The static AddComponent inspects the model's runtime type and
 * adds the matching view subclass. It then sets that view's context, pad, slider objects and
 * colours, all derived from the pad's hex colour. Every setup step runs before Unity calls the new
 * component's Start, so subclasses can read these fields there.
 */
using UnityEngine;
using UnityEngine.UI;
using launchpadunity.Assets.Scripts.Model.Pad;
using System.Globalization;
using UnityEngine.EventSystems;

namespace launchpadunity.Assets.Scripts.View
{
    public abstract class PadView : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public ViewController context;
        public Color activeColor = Color.blue;
        public Color inactiveColor = Color.grey;
        public Color sliderFillColor = new Color(1f, 1f, 1f, 1f);
        public Color sliderInactiveColor = Color.cyan;
        public Color sliderBackColor;
        public BasePad attachedPad;

        public GameObject sliderBack;
        public GameObject sliderFill;

        /// <summary>
        /// Precondition: where must have a child "Slider" that contains "Background" and "Fill".
        /// Otherwise Find returns null and the gameObject access throws.
        /// </summary>
        public static void AddComponent(GameObject where, ViewController context, BasePad attachedPad)
        {
            PadView componentTarget;

            // Order matters if a pad type derives from another, because the first matching
            // is-check wins.
            if (attachedPad is LoopPad)
            {
                componentTarget = where.AddComponent<LoopPadView>();
            }
            else if (attachedPad is OneshotPad)
            {
                componentTarget = where.AddComponent<OneshotPadView>();
            }
            else if (attachedPad is DelayPad)
            {
                componentTarget = where.AddComponent<Fx.DelayPadView>();
            }
            else if (attachedPad is FlangerPad)
            {
                componentTarget = where.AddComponent<Fx.FlangerPadView>();
            }
            else if (attachedPad is StutterPad)
            {
                componentTarget = where.AddComponent<Fx.StutterPadView>();
            }
            else if (attachedPad is FilterPad)
            {
                componentTarget = where.AddComponent<Fx.FilterPadView>();
            }
            else if (attachedPad is PitchPad)
            {
                componentTarget = where.AddComponent<Fx.PitchPadView>();
            }
            else
            {
                // An unrecognised pad type gets no view component, and the method returns before
                // any colour setup.
                Debug.LogError("pad type not implemented");
                return;
            }

            componentTarget.context = context;
            componentTarget.AttachPad(attachedPad);

            componentTarget.sliderBack = componentTarget.transform.Find("Slider").Find("Background").gameObject;
            componentTarget.sliderFill = componentTarget.transform.Find("Slider").Find("Fill").gameObject;

            // Active colour is the base colour moved 20% toward white. For example, base (0.5, 0,
            // 0) becomes (0.6, 0.2, 0.2).
            componentTarget.activeColor = Color.Lerp(hexToColor(attachedPad.Color), Color.white, 0.2f);
            componentTarget.inactiveColor = hexToColor(attachedPad.Color);
            // Both slider colours are the base colour moved 20% toward black. For example, 0.5 in
            // a channel becomes 0.4.
            componentTarget.sliderInactiveColor = Color.Lerp(componentTarget.inactiveColor, Color.black, 0.2f);
            componentTarget.sliderBackColor = Color.Lerp(componentTarget.inactiveColor, Color.black, 0.2f);
        }

        /// <summary>
        /// Virtual so subclasses can react when a model is attached; here it only stores it.
        /// </summary>
        public virtual void AttachPad(BasePad attachedPad)
        {
            this.attachedPad = attachedPad;
        }

        /// <summary>
        /// Expects "RRGGBB" or "RRGGBBAA" without a prefix. For example, "FF8000" gives bytes (255,
        /// 128, 0) with alpha 255, and the Color32 converts to floats 0 to 1. A string shorter than
        /// six characters makes Substring throw, and non-hex digits make byte.Parse throw.
        /// </summary>
        public static Color hexToColor(string hex)
        {
            byte r, g, b, a = 255;
            r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
            g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
            b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
            // Any length other than 8 leaves alpha at 255, so a 7-character string ignores its
            // last character.
            if (hex.Length == 8)
            {
                a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
            }

            return new Color32(r, g, b, a);
        }

        public abstract void OnPointerDown(PointerEventData eventData);
        public abstract void OnPointerUp(PointerEventData eventData);
    }
}
