/*
 * Holds one preset loaded from JSON: its name, tempo, grid counts and pad list, where GetPad
 * returns the pad at list index i.
 */
using System;
using System.Collections.Generic;
using launchpadunity.Assets.Scripts.Model.Pad;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace launchpadunity.Assets.Scripts.Model
{
  [Serializable]
  public class Preset
  {
    public int Id { get; set; }
    public string PresetName { get; set; }
    public int Bpm { get; set; }
    public int XCount { get; set; }
    public int YCount { get; set; }

    public List<BasePad> Pads { get; set; }

    public BasePad GetPad(int i) {
      return Pads[i];
    }
  }
}
