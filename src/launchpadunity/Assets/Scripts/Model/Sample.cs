/*
 * Maps a sample's URL to its local file path.
 */
using System;
using System.IO;
using launchpadunity.Assets.Scripts.Settings;
using UnityEngine;

namespace launchpadunity.Assets.Scripts.Model
{
  public class Sample
  {
    public string Url { get; set; }

    public Sample(string url)
    {
      this.Url = url;
    }

    /// <summary>
    /// Takes the text after the last '/', so "a/b/kick.wav" gives "kick.wav"; a URL ending in '/'
    /// gives an empty name.
    /// </summary>
    public string GetShortFilename()
    {
      string[] f = Url.Split('/');
      return f[f.Length-1];
    }

    public string GetFullFilename()
    {
      string f = Application.persistentDataPath;
      f = Path.Combine(f, DefaultSettings.SAMPLES_DIR);
      f = Path.Combine(f, GetShortFilename());
      return f;
    }
  }
}
