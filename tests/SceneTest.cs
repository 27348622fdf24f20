using System;
using System.IO;
using System.Linq;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.View;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A data folder of its own and the console caught, for a scene of the example. The clips of
/// the first two columns and the one-shot "clap" get tones; the others stay silent.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter consoleOut = Console.Out, consoleError = Console.Error;

    static SceneTest()
    {
        foreach (string name in new[] { "drums1", "drums2", "bass1", "bass2", "clap" })
        {
            AudioClip clip = (AudioClip)Resources.Load(name);
            clip.SetData(Mp3Tests.Tone(clip.samples, clip.channels), 0);
        }
    }

    protected SceneTest()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "launchpad-tests", Guid.NewGuid().ToString());
        Console.SetOut(Output);
        Console.SetError(Log);
    }

    protected string Run(params string[] commands)
    {
        StringWriter screen = new StringWriter();
        foreach (string command in commands)
        {
            Launchpad.Run(command, screen);
        }
        return screen.ToString();
    }

    protected static BasePad PadModel(int cell)
    {
        return Launchpad.Pad(cell).GetComponent<PadView>().attachedPad;
    }

    protected static float Mixer(string name)
    {
        float value;
        Launchpad.Mixer.GetFloat(name, out value);
        return value;
    }

    public void Dispose()
    {
        Console.SetOut(consoleOut);
        Console.SetError(consoleError);
        Directory.Delete(Application.persistentDataPath, true);
    }
}
