/*
 * Converts preset JSON to Preset lists and back, and downloads files with WebClient. Reading goes
 * from LoadPresetsListFromServer to GetPresetsFromJSON to CheckTypeNames, which checks every $type
 * name before Json.NET deserializes with TypeNameHandling.Auto. Writing uses the same Auto
 * setting, so pads of derived types are written with a $type that the reader maps back.
 * DownloadFile reports ResourceManager's result codes.
 */
using System;
using System.Collections.Generic;
using launchpadunity.Assets.Scripts.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace launchpadunity.Assets.Scripts.ResManager
{
  public class PresetsLoader
  {

    public PresetsLoader()
    {
    }

    /// <summary>
    /// Blocks until the download finishes. Any exception is caught and null is returned, whether it
    /// comes from the network, from parsing or from a rejected type name.
    /// </summary>
    public static List<Preset> LoadPresetsListFromServer(String url)
    {
      try {
        using System.Net.WebClient wc = new System.Net.WebClient();
        string html = wc.DownloadString(url);
        Debug.Log(html);
        return GetPresetsFromJSON(html);
      } catch (Exception) {
      }

      return null;


    }

    public static List<Preset> GetPresetsFromJSON(String jsonString)
    {
      // This check runs on the parsed tree before deserializing, because Auto lets a $type in the
      // text pick which class is constructed.
      CheckTypeNames(JToken.Parse(jsonString));
      JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
      jsonSerializerSettings.TypeNameHandling = TypeNameHandling.Auto;
      return JsonConvert.DeserializeObject<List<Preset>>(jsonString, jsonSerializerSettings);
    }

    /// <summary>
    /// Walks objects and arrays depth first. A $type that is not a string, or that fails
    /// IsModelType, throws and aborts the whole list.
    /// </summary>
    private static void CheckTypeNames(JToken token)
    {
      if (token is JObject) {
        foreach (JProperty property in ((JObject)token).Properties()) {
          if (property.Name == "$type") {
            if (property.Value.Type != JTokenType.String || !IsModelType((string)property.Value)) {
              throw new JsonSerializationException("Unexpected type name in presets list.");
            }
          }
          CheckTypeNames(property.Value);
        }
      } else if (token is JArray) {
        foreach (JToken item in (JArray)token) {
          CheckTypeNames(item);
        }
      }
    }

    private static bool IsModelType(string typeName)
    {
      string[] parts = typeName.Split(',');
      // For "A.B.C, Asm, Culture=neutral", parts[0] "A.B.C" is looked up in Preset's own assembly,
      // and only parts[1] "Asm" is compared with that assembly's name. A name with no comma skips
      // the name check.
      Type type = typeof(Preset).Assembly.GetType(parts[0].Trim());
      if (type == null || type.Namespace == null || !type.Namespace.StartsWith(typeof(Preset).Namespace, StringComparison.Ordinal)) {
        return false;
      }
      if (parts.Length > 1 && parts[1].Trim() != typeof(Preset).Assembly.GetName().Name) {
        return false;
      }
      return true;
    }

    public static String GetJSONStringOfPresetsList(List<Preset> presetsList)
    {
      JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings();
      jsonSerializerSettings.TypeNameHandling = TypeNameHandling.Auto;
      return JsonConvert.SerializeObject(presetsList, jsonSerializerSettings);
    }

    /// <summary>
    /// Returns ResourceManager.RESULT_OK on success and RESULT_ERR on failure.
    /// </summary>
    public static int DownloadFile(string url, string filename)
    {
      Debug.Log("downloading to: " + filename);
      System.IO.Directory.CreateDirectory(System.IO.Directory.GetParent(filename).FullName);
      Debug.Log("dir created: "+System.IO.Directory.GetParent(filename).FullName);
      if (!System.IO.File.Exists(filename)) {
        System.IO.File.Create(filename).Close();
      }
      try {
        using System.Net.WebClient client = new System.Net.WebClient();
        client.DownloadFile(url, filename);
        return ResourceManager.RESULT_OK;
      } catch (Exception e) {
        Debug.Log(e.ToString());
      }

      // The file is deleted on failure, so SampleExists reports the sample as missing and a later
      // DownloadSamplesForPreset tries it again.
      System.IO.File.Delete(filename);
      return ResourceManager.RESULT_ERR;
    }
  }
}
