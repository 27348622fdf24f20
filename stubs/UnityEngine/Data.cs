// Stand-in for the Unity engine: the application's folder and platform, PlayerPrefs and Resources,
// with the members this project, its example and its tests call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAudio.Wave;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        static string dataPath = Environment.GetEnvironmentVariable("LAUNCHPAD_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "launchpad");

        /// <summary>
        /// A folder of this machine: the setting LAUNCHPAD_DATA_PATH moves it, and tests set their own.
        /// </summary>
        public static string persistentDataPath
        {
            // Reading the path creates the folder, and the path can be set, unlike Unity, whose
            // persistentDataPath is read-only.
            get { return Directory.CreateDirectory(dataPath).FullName; }
            set { dataPath = value; }
        }

        public static RuntimePlatform platform
        {
            // Always LinuxPlayer here, unlike Unity, which reports the platform the player runs
            // on.
            get { return RuntimePlatform.LinuxPlayer; }
        }
    }

    /// <summary>
    /// Kept in a file in persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = !File.Exists(FilePath) ? new Dictionary<string, int>()
                        : File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            // Values reach the file only here, whereas Unity also saves them on quit.
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>
    /// Reads the Resources folder beside the build: .json and .txt as TextAsset, .wav as AudioClip.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            Object asset;
            if (!loaded.TryGetValue(path, out asset) && (asset = Read(path)) != null)
            {
                loaded[path] = asset;
            }
            return asset;
        }

        static Object Read(string path)
        {
            // Reads only .json, .txt and .wav files beside the build, whereas Unity loads many
            // more asset types.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (string extension in new[] { ".json", ".txt" })
            {
                if (File.Exists(file + extension))
                {
                    return new TextAsset(File.ReadAllText(file + extension)) { name = path };
                }
            }
            if (!File.Exists(file + ".wav"))
            {
                return null;
            }
            using (WaveFileReader reader = new WaveFileReader(file + ".wav"))
            {
                float[] data = new float[reader.SampleCount * reader.WaveFormat.Channels];
                reader.ToSampleProvider().Read(data, 0, data.Length);
                AudioClip clip = AudioClip.Create(path, (int)reader.SampleCount, reader.WaveFormat.Channels, reader.WaveFormat.SampleRate, false, false);
                clip.SetData(data, 0);
                return clip;
            }
        }
    }
}
