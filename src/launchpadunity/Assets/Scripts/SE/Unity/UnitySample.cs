/*
 * Holds one loaded Unity AudioClip in a settable Clip property.
 */
using UnityEngine;

namespace launchpadunity.Assets.Scripts.SE.Unity
{
  public class UnitySample
  {
    public AudioClip Clip { get; set; }

    public UnitySample(AudioClip clip)
    {
      this.Clip = clip;
    }

  }
}
