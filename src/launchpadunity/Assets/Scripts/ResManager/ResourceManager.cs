/*
 * Manages presets and their samples on the device. UpdatePresetsList writes the bundled default
 * list to the preset file under persistentDataPath and reads it back into PresetsList.
 * GetAvailablePresets then keeps only the presets whose SoundPad samples are all on disk.
 * DownloadSamplesForPreset fetches missing samples through PresetsLoader.DownloadFile into the
 * paths that Sample.GetFullFilename gives.
 */
using System.Collections.Generic;
using System.IO;
using launchpadunity.Assets.Scripts.Model;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.Settings;
using UnityEngine;

namespace launchpadunity.Assets.Scripts.ResManager
{
  public class ResourceManager
  {
    /// <summary>
    /// Result codes of the downloads, PresetsLoader.DownloadFile's among them.
    /// </summary>
    public const int RESULT_ERR = 1;
    public const int RESULT_OK = 0;

    public List<Preset> PresetsList { get; set; }

    /// <summary>
    /// Returns null when the download or the parse fails.
    /// </summary>
    public List<Preset> LoadPresetsListFromServer()
    {
      return PresetsLoader.LoadPresetsListFromServer(DefaultSettings.PRESET_LIST_URL);
    }

    public List<Preset> LoadDefaultPresets()
    {
      // The as cast yields null if the resource is missing or is not a TextAsset, and the next
      // line then throws NullReferenceException.
      TextAsset jsonTextFile = Resources.Load(DefaultSettings.DEFAULT_PRESET_LIST_RES_NAME) as TextAsset;

      return PresetsLoader.GetPresetsFromJSON(jsonTextFile.text);
    }

    private void SavePresetsList(List<Preset> presetsList)
    {
      string path = Path.Combine(Application.persistentDataPath, DefaultSettings.PRESET_LIST_DEST_FILE);
      // The false argument truncates any existing file instead of appending to it.
      StreamWriter file = new StreamWriter(path, false);
      file.Write(PresetsLoader.GetJSONStringOfPresetsList(presetsList));
      file.Close();
    }

    private List<Preset> LoadPresetsListFromDevice()
    {
      Debug.Log("LoadPresetsListFromDevice()");
      string path = Path.Combine(Application.persistentDataPath, DefaultSettings.PRESET_LIST_DEST_FILE);
      StreamReader file = new StreamReader(path);

      string jsonStr = file.ReadToEnd();
      file.Close();
      Debug.Log("ok");
      return PresetsLoader.GetPresetsFromJSON(jsonStr);
    }

    private bool IsFirstLaunch()
    {
      return !File.Exists(Path.Combine(Application.persistentDataPath, DefaultSettings.PRESET_LIST_DEST_FILE));
    }

    /// <summary>
    /// Always overwrites the device copy with the defaults, whatever it held before. Since res is
    /// never reassigned, RESULT_OK is returned unless an exception escapes.
    /// </summary>
    public int UpdatePresetsList()
    {
      int res = RESULT_OK;

      Debug.Log("ResourceManager()");

      Debug.Log("First launch");
      SavePresetsList(LoadDefaultPresets());
      PresetsList = LoadPresetsListFromDevice();

      return res;
    }

    public List<Preset> GetAvailablePresets()
    {
      List<Preset> l = new List<Preset>();
      // PresetsList must be set first, for example by UpdatePresetsList; if it is null, the
      // foreach throws.
      foreach (var preset in PresetsList) {
        if (IsPresetAvailable(preset)) {
          l.Add(preset);
        }
      }
      return l;
    }

    /// <summary>
    /// Only SoundPads need a file, so a preset with no SoundPads counts as available.
    /// </summary>
    public bool IsPresetAvailable(Preset preset)
    {
      foreach (var pad in preset.Pads) {
        if (pad is SoundPad) {
          SoundPad soundPad = (SoundPad) pad;
          if (!SampleExists(soundPad.Sample)) {
            return false;
          }
        }
      }
      return true;
    }

    public bool SampleExists(Sample sample)
    {
      return File.Exists(sample.GetFullFilename());
    }

    public int DownloadSamplesForPreset(Preset preset)
    {
      int result = RESULT_OK;

      Debug.Log("$$$ starting loading samples for preset " + preset.PresetName);
      // Does not stop at the first failure: every missing sample is attempted, and a single
      // failure is enough to return RESULT_ERR.
      foreach (var pad in preset.Pads) {
        if (pad is SoundPad) {
          SoundPad soundPad = (SoundPad)pad;
          if (!SampleExists(soundPad.Sample)) {
            int res = DownloadSample(soundPad.Sample);
            if (res != RESULT_OK) {
              result = RESULT_ERR;
            }
          }
        }
      }
      Debug.Log("$$$ preset loaded: " + ((result == RESULT_OK) ? "ok" : "neok"));

      return result;
    }

    public int DownloadSample(Sample sample)
    {
      Debug.Log("starting DOWNLOADING " + sample.GetShortFilename());
      // загрузка файла
      int res = PresetsLoader.DownloadFile(sample.Url, sample.GetFullFilename());
      
      Debug.Log((res == RESULT_OK) ? "ok" : "neok");
      return res;
    }

  }
}
