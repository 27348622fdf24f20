using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using launchpadunity.Assets.Scripts.Model;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.ResManager;
using UnityEngine;
using Xunit;

/// <summary>
/// stubs/preset_server.py on a folder with the default presets as preset_list.json and the sample
/// clips, reached through the proxy setting.
/// </summary>
public class PresetServer : IDisposable
{
    readonly Process server;
    readonly string folder = Path.Combine(Path.GetTempPath(), "launchpad-server-" + Guid.NewGuid());
    public readonly IWebProxy Proxy;

    public PresetServer()
    {
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        Directory.CreateDirectory(Path.Combine(folder, "samples"));
        File.Copy(Path.Combine(resources, "DefaultPresets.json"), Path.Combine(folder, "preset_list.json"));
        foreach (string clip in Directory.GetFiles(resources, "*.wav"))
        {
            File.Copy(clip, Path.Combine(folder, "samples", Path.GetFileName(clip)));
        }
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "stubs", "preset_server.py")))
        {
            root = Path.GetDirectoryName(root);
        }
        ProcessStartInfo start = new ProcessStartInfo("python3") { RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(root, "stubs", "preset_server.py"));
        start.ArgumentList.Add(folder);
        start.ArgumentList.Add("0");
        server = Process.Start(start);
        Proxy = new WebProxy("http://127.0.0.1:" + server.StandardOutput.ReadLine().Split(' ').Last());
        WebRequest.DefaultWebProxy = Proxy;
    }

    public void Dispose()
    {
        server.Kill();
        Directory.Delete(folder, true);
    }
}

public class PresetServerTests : SceneTest, IClassFixture<PresetServer>
{
    readonly ResourceManager resources = new ResourceManager();

    public PresetServerTests(PresetServer server)
    {
        WebRequest.DefaultWebProxy = server.Proxy;
        resources.UpdatePresetsList();
    }

    [Fact]
    public void CheckSceneDownloadsTheFirstPresetsSamplesAndLoadsIt()
    {
        Launchpad.Open(Launchpad.CheckScene);

        string log = Log.ToString();
        Assert.Contains("House: 13", log);
        Assert.Contains("preset available: False", log.Substring(0, log.IndexOf("Loading took")));
        Assert.Contains("preset available: True", log.Substring(log.IndexOf("Loading took")));
        Assert.DoesNotContain("Error", log);
        Assert.Equal(8, Directory.GetFiles(Path.Combine(Application.persistentDataPath, "samples")).Length);
    }

    [Fact]
    public void MissingSampleFailsTheDownloadAndLeavesNoFile()
    {
        Preset preset = resources.PresetsList[1];
        Sample missing = new Sample("http://launchpad.presets.example/samples/missing.wav");
        preset.Pads.Add(new OneshotPad { Sample = missing });

        Assert.Equal(ResourceManager.RESULT_ERR, resources.DownloadSamplesForPreset(preset));
        Assert.False(File.Exists(missing.GetFullFilename()));
        Assert.True(File.Exists(((SoundPad)preset.Pads[0]).Sample.GetFullFilename()));
    }

    [Fact]
    public void ServerListReadsWithItsPadKindsAndIsNullWithoutServer()
    {
        List<Preset> served = resources.LoadPresetsListFromServer();
        Assert.Equal(new[] { "House", "Techno" }, served.Select(p => p.PresetName));
        Assert.IsType<StutterPad>(served[1].Pads[8]);

        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");
        Assert.Null(resources.LoadPresetsListFromServer());
    }

    [Fact]
    public void AvailablePresetsAreThoseWithEverySampleOnTheDevice()
    {
        resources.DownloadSamplesForPreset(resources.PresetsList[1]);

        Assert.Equal(new[] { "Techno" }, resources.GetAvailablePresets().Select(p => p.PresetName));
    }
}
