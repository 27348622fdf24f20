namespace launchpadunity.Assets.Scripts.Settings
{
  /// <summary>
  /// Все константы, используемые в приложении.
  /// </summary>
  public class DefaultSettings
  {
    /// <summary>
    /// Used only by LoadPresetsListFromServer.
    /// </summary>
    public const string PRESET_LIST_URL = "http://launchpad.presets.example/preset_list.json";
    public const string DEFAULT_PRESET_LIST_RES_NAME = "DefaultPresets";
    public const string PRESET_LIST_DEST_FILE = "presets.json";

    public const string FLURRY_ID = "YOUR_FLURRY_API_KEY";
    public const string APPODEAL_ID = "YOUR_APPODEAL_APP_KEY";

    /// <summary>
    /// The folder under persistentDataPath that Sample.GetFullFilename keeps the samples in.
    /// </summary>
    public const string SAMPLES_DIR = "samples";

    public const bool ONLINE_VERSION = false;

    // запись
    public const int MAX_REC_LEN_S = 240;
  }
}
