using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.SE;
using launchpadunity.Assets.Scripts.SE.Unity;
using launchpadunity.Assets.Scripts.View;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LaunchpadTests : SceneTest
{
    public LaunchpadTests()
    {
        Launchpad.Open(Launchpad.MainScene);
    }

    static SoundEngine Engine
    {
        get { return Launchpad.Controller.soundEngine; }
    }

    [Fact]
    public void StartShowsTheSavedPresetWithItsPadsMetersAndServices()
    {
        string screen = Run("show");

        Assert.Contains("preset: [House] | Techno", screen);
        Assert.Contains("bpm 124", screen);
        Assert.Contains("   0 Drums 1  D0463C  slider 0.00", screen);
        Assert.Contains("   7 Horn     E0B030  slider 0.00", screen);
        Assert.DoesNotContain(" Delay ", screen);
        Assert.Equal(4, Launchpad.Controller.sliders.Count);
        Assert.Contains("[analytics] session started", Output.ToString());
        Assert.Contains("[ads] show banner bottom", Output.ToString());
    }

    [Fact]
    public void LoopsToggleStartInStepAndReplaceTheirGroup()
    {
        Run("tap 0", "frames 40", "tap 2");
        Assert.Equal(LoopPad.STATE_PLAYING, Engine.GetState(PadModel(0)));
        Assert.Equal(Engine.GetPosition(PadModel(0)), Engine.GetPosition(PadModel(2)));
        Assert.Contains("0 Drums 1  D96B63  slider 0.3", Run("show"));

        Run("tap 1");
        Assert.Equal(LoopPad.STATE_STOPPED, Engine.GetState(PadModel(0)));
        Assert.Equal(LoopPad.STATE_PLAYING, Engine.GetState(PadModel(1)));

        Run("tap 1");
        Assert.Equal(LoopPad.STATE_STOPPED, Engine.GetState(PadModel(1)));
    }

    [Fact]
    public void OneshotIsLitWhileHeldAndSounds()
    {
        Run("down 6", "frames 2");
        PadView pad = Launchpad.Pad(6).GetComponent<PadView>();
        Assert.Equal(pad.activeColor, pad.GetComponent<Image>().color);
        Assert.True(Launchpad.Controller.sliders[3].value > 0);

        Run("up 6");
        Assert.Equal(pad.inactiveColor, pad.GetComponent<Image>().color);
    }

    [Fact]
    public void FxShowsTheEffectPadsInTheirCellsAndBack()
    {
        Assert.Contains("   4 Pitch    8050C0", Run("fx", "show"));
        Assert.Contains("   5 Synth 2 ", Run("show"));
        Assert.Contains("   4 Synth 1 ", Run("fx", "show"));
    }

    [Theory]
    [InlineData(0, "delayDelay", 250, "delayMix", 0)]
    [InlineData(1, "flangerRate", 2, "flangerWet", 0)]
    public void HeldEffectSetsItsParametersAndReleaseResets(int cell, string parameter, float held, string reset, float released)
    {
        Run("fx", "down " + cell);
        Assert.Equal(held, Mixer(parameter), 3);

        Run("up " + cell);
        Assert.Equal(released, Mixer(reset));
    }

    [Theory]
    [InlineData(3, "masterLpfFrequency", 22000, 800)]
    [InlineData(4, "masterPitch", 1, 0.5)]
    public void SweepingEffectMovesTowardItsGoalAndBack(int cell, string parameter, float rest, float goal)
    {
        Run("fx", "down " + cell, "frames 20");
        float held = Mixer(parameter);
        Assert.InRange(held, System.Math.Min(rest, goal) + 0.01f, System.Math.Max(rest, goal) - 0.01f);

        Run("up " + cell, "frames 20");
        Assert.True(System.Math.Abs(Mixer(parameter) - rest) < System.Math.Abs(held - rest));
    }

    [Fact]
    public void StutterLoopsASliceAndRestoresTheLoopsInStep()
    {
        Run("tap 0", "tap 2", "frames 30", "fx", "down 2", "frames 5");
        AudioSource[] loops = ((Dictionary<int, AudioSource>)typeof(UnitySoundEngine)
            .GetField("loops", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Engine)).Values.ToArray();
        Assert.All(loops.Take(2), s => Assert.Equal(5514, s.clip.samples));

        Run("up 2");
        Assert.All(loops.Take(2), s => Assert.Equal(88200, s.clip.samples));
        Assert.Equal(loops[0].timeSamples, loops[1].timeSamples);
    }

    [Fact]
    public void VolumeSliderSetsTheMasterLevel()
    {
        Run("volume 0.5");

        Assert.Equal(-17.5f, Mixer("masterVolume"));
    }

    [Fact]
    public void LevelMetersFollowWhatEachColumnPlays()
    {
        Run("tap 0", "tap 4", "frames 3");

        Assert.True(Launchpad.Controller.sliders[0].value > 0.5f);
        Assert.Equal(0, Launchpad.Controller.sliders[2].value);
    }

    [Fact]
    public void ChosenPresetIsBuiltAndKeptForTheNextStart()
    {
        Assert.Contains("bpm 130", Run("preset 1", "show"));

        Launchpad.Open(Launchpad.MainScene);
        string screen = Run("show");
        Assert.Contains("preset: House | [Techno]", screen);
        Assert.Contains("   4 Clap ", screen);
    }

    [Fact]
    public void ToggleWidgetsFlipShowTheirStateAndFire()
    {
        Run("fx");
        Assert.Equal(Color.cyan, Launchpad.FxButton.GetComponentInChildren<Text>().color);
        Run("fx");
        Assert.Equal(Color.white, Launchpad.FxButton.GetComponentInChildren<Text>().color);

        Assert.Contains("play button: pause", Run("play", "show"));
        Assert.Contains("play button: play", Run("play", "show"));
    }

    [Fact]
    public void FpsLabelShowsFrameTimeAndRate()
    {
        Assert.Contains("FPS label: 16.7 ms (60 fps)", Run("frames 120", "show"));
    }

    [Fact]
    public void InterstitialReachesTheAdService()
    {
        Launchpad.Controller.ShowInterstitial();

        Assert.Contains("[ads] show interstitial", Output.ToString());
    }
}
