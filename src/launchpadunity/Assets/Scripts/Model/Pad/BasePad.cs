/*
 * Serializable base for every pad, holding its display text and color as strings.
 */
using System;

namespace launchpadunity.Assets.Scripts.Model.Pad
{
    [Serializable]
    public abstract class BasePad
    {
        public string Text { get; set; }

        public string Color { get; set; }
    }
}
