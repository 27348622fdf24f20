using System.Collections.Generic;
using System.Linq;
using launchpadunity.Assets.Scripts.Model;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.ResManager;
using Newtonsoft.Json;
using Xunit;

public class PresetsLoaderTests
{
    [Fact]
    public void WrittenListReadsBackWithItsPadKinds()
    {
        List<BasePad> pads = new List<BasePad>
        {
            new LoopPad { Text = "Loop", Color = "FF0000", LoopGroupId = 3, ChannelId = 1, Sample = new Sample("http://h/samples/a.wav") },
            new OneshotPad { Text = "Shot", Sample = new Sample("http://h/samples/b.wav") },
            new FlangerPad { Text = "Flanger", i = 1, j = 2, Depth = 0.8f, Rate = 2 }
        };
        string json = PresetsLoader.GetJSONStringOfPresetsList(new List<Preset> { new Preset { PresetName = "P", XCount = 2, Pads = pads } });

        Preset preset = PresetsLoader.GetPresetsFromJSON(json).Single();

        Assert.Equal(new[] { typeof(LoopPad), typeof(OneshotPad), typeof(FlangerPad) }, preset.Pads.Select(p => p.GetType()));
        Assert.Equal(3, ((LoopPad)preset.Pads[0]).LoopGroupId);
        Assert.Equal("http://h/samples/b.wav", ((OneshotPad)preset.Pads[1]).Sample.Url);
        Assert.Equal(2, ((FlangerPad)preset.Pads[2]).j);
    }

    [Theory]
    [InlineData("\"System.IO.FileInfo, System.IO.FileSystem\"")]
    [InlineData("\"launchpadunity.Assets.Scripts.Model.Pad.LoopPad, Other\"")]
    [InlineData("42")]
    public void TypeNamesOutsideTheModelAreRefused(string typeName)
    {
        string json = "[{\"PresetName\":\"P\",\"Pads\":[{\"$type\":" + typeName + ",\"Text\":\"x\"}]}]";

        Assert.Throws<JsonSerializationException>(() => PresetsLoader.GetPresetsFromJSON(json));
    }
}
