// The host's part: builds the scenes that the Unity scene files would hold, runs the player's
// frames and turns typed commands into touches.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using launchpadunity.Assets.Scripts.View;

/// <summary>
/// Keeps the objects BuildMain makes in static fields so that Run and Show reach the pads, buttons,
/// labels and mixer directly. Main opens a scene, then passes each line to Run until input ends or
/// a line reads quit.
/// </summary>
public static class Launchpad
{
    public const int MainScene = 0;
    public const int CheckScene = 1;
    /// <summary>
    /// Exposed mixer parameters and their start values. Each new AudioMixer gets a copy, and Show
    /// prints exactly these names, so a name missing here cannot be set and is not shown.
    /// </summary>
    static readonly Dictionary<string, float> mixerParameters = new Dictionary<string, float>
    {
        { "masterVolume", 0 }, { "masterPitch", 1 }, { "masterLpfFrequency", 22000 },
        { "delayDelay", 0 }, { "delayDecay", 0 }, { "delayMix", 0 },
        { "flangerDry", 100 }, { "flangerWet", 0 }, { "flangerRate", 0 }, { "flangerDepth", 0 }
    };

    /// <summary>
    /// Only BuildMain sets these. BuildCheck replaces Mixer alone, so Run and Show need the main
    /// scene.
    /// </summary>
    public static ViewController Controller;
    public static AudioMixer Mixer;
    public static GameObject Grid, RecordDialog;
    public static Dropdown PresetChooser;
    public static Slider MasterVolume;
    public static Text BpmLabel, RecordTimeLabel, RecordName;
    public static MyToggleButton FxButton;
    public static RecordButton RecordButton;
    public static PlayPauseScript PlayButton;

    public static void Main(string[] args)
    {
        // Only the word check as first argument opens the check scene.
        Open(args.Length > 0 && args[0] == "check" ? CheckScene : MainScene);
        string line;
        // Ends at end of input or at a line that trims to quit, so Run never sees quit.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Run(line, Console.Out);
        }
    }

    /// <summary>
    /// Registers the scenes, loads one and runs its first frame.
    /// </summary>
    public static void Open(int scene)
    {
        SceneManager.Register(MainScene, BuildMain);
        SceneManager.Register(CheckScene, BuildCheck);
        SceneManager.LoadScene(scene);
        PlayerLoop.RunFrame();
    }

    /// <summary>
    /// One typed command, then a frame (frames N: N frames).
    /// </summary>
    public static void Run(string line, TextWriter output)
    {
        // Runs of spaces leave no empty words. A blank line gives null below and returns without a
        // frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Handled commands run one frame afterwards. frames N changes only this count, and N of
        // zero or less runs none.
        int frames = 1;
        switch (words.FirstOrDefault())
        {
            case null:
                return;
            case "show":
                Show(output);
                break;
            case "down":
                // words[1] is a visible-cell index, as in Pad. The event goes to the first
                // component on the pad that handles pointer-down.
                Pad(int.Parse(words[1])).GetComponent<IPointerDownHandler>().OnPointerDown(new PointerEventData());
                break;
            case "up":
                Pad(int.Parse(words[1])).GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
                break;
            case "tap":
                // tap runs down and up through Run, each followed by its own frame, then returns
                // so no third frame runs: tap 3 is down 3, a frame, up 3, a frame.
                Run("down " + words[1], output);
                Run("up " + words[1], output);
                return;
            case "fx":
                FxButton.OnPointerDown(new PointerEventData());
                break;
            case "rec":
                RecordButton.OnPointerDown(new PointerEventData());
                break;
            case "play":
                PlayButton.OnPointerDown(new PointerEventData());
                break;
            case "volume":
                // Parsed with the invariant culture, so 0.5 means one half under any locale.
                // BuildMain wires no listener to this slider, so the controller's handler is
                // called here by hand.
                MasterVolume.value = float.Parse(words[1], CultureInfo.InvariantCulture);
                Controller.OnVolumeSliderMoved();
                break;
            case "preset":
                // No handler is called here: the controller hears of the change only through the
                // onValueChanged listener that BuildMain adds.
                PresetChooser.value = int.Parse(words[1]);
                break;
            case "frames":
                frames = int.Parse(words[1]);
                break;
            default:
                output.WriteLine("commands: show, down N, up N, tap N, fx, rec, play, volume V, preset N, frames N, quit");
                return;
        }
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.RunFrame();
        }
    }

    /// <summary>
    /// The pad in the Nth visible cell of the grid.
    /// </summary>
    public static GameObject Pad(int number)
    {
        // Numbers count visible cells only. With cells A shown, B hidden and C shown, Pad(1) is
        // C's pad, which is the cell's first child. A number past the last visible cell throws.
        return VisibleCells().ElementAt(number).GetChild(0).gameObject;
    }

    static IEnumerable<Transform> VisibleCells()
    {
        return Enumerable.Range(0, Grid.transform.childCount).Select(Grid.transform.GetChild).Where(c => c.gameObject.activeSelf);
    }

    static void Show(TextWriter output)
    {
        output.WriteLine("preset: " + string.Join(" | ", PresetChooser.options.Select((o, i) => i == PresetChooser.value ? "[" + o.text + "]" : o.text)));
        output.WriteLine(BpmLabel.text + "   record time " + RecordTimeLabel.text);
        // FX shows the colour of its Text child and REC the colour of its Image. The play button's
        // state shows as its sprite name, play or pause.
        output.WriteLine("FX " + (FxButton.isActive ? "on" : "off") + " (" + Hex(FxButton.GetComponentInChildren<Text>().color) + ")   REC "
            + (RecordButton.isActive ? "on" : "off") + " (" + Hex(RecordButton.GetComponent<Image>().color) + ")   play button: " + PlayButton.GetComponent<Image>().sprite.name);
        int number = 0;
        foreach (Transform cell in VisibleCells())
        {
            GameObject pad = cell.GetChild(0).gameObject;
            // Numbers follow VisibleCells in the same order as Pad, so they are the numbers that
            // down, up and tap take.
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0,2} {1,-8} {2}  slider {3:0.00}", number++,
                pad.GetComponentInChildren<Text>().text, Hex(pad.GetComponent<Image>().color), pad.GetComponentInChildren<Slider>().value));
        }
        output.WriteLine("levels: " + string.Join(" ", Controller.sliders.Select(s => s.value.ToString("0.00", CultureInfo.InvariantCulture))));
        // hidden while the dialog is inactive. play and the name when RecordName is active in the
        // hierarchy, which needs its PlayRecDialog parent active too. Otherwise saving.
        output.WriteLine("dialog: " + (!RecordDialog.activeSelf ? "hidden" : RecordName.gameObject.activeInHierarchy ? "play " + RecordName.text : "saving"));
        output.WriteLine("FPS label: " + string.Join(" ", GUI.labels));
        output.WriteLine("mixer: " + string.Join(" ", mixerParameters.Keys.Select(name =>
        {
            float value;
            // The format keeps up to three decimals and drops trailing zeros: 22000 prints as
            // 22000 and 0.12345 as 0.123.
            Mixer.GetFloat(name, out value);
            return name + "=" + value.ToString("0.###", CultureInfo.InvariantCulture);
        })));
    }

    static string Hex(Color c)
    {
        // Red, green and blue are each scaled to 0–255, rounded and written as two upper-case hex
        // digits, and alpha is dropped: new Color(1, 0, 0) gives FF0000.
        return string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)Math.Round(v * 255)).ToString("X2")));
    }

    static AudioMixerGroup NewMasterGroup()
    {
        // Each build makes a new mixer and replaces Mixer, so Show reads the mixer of the scene
        // loaded last.
        Mixer = new AudioMixer(mixerParameters);
        return new AudioMixerGroup("Master", Mixer);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        Text label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Scene 0: the launchpad screen.
    /// </summary>
    static void BuildMain()
    {
        AudioMixerGroup master = NewMasterGroup();
        GameObject canvas = new GameObject("Canvas");
        Grid = Child(canvas, "LaunchpadGrid");
        Grid.AddComponent<GridLayoutGroup>();
        Grid.AddComponent<GridLayoutMerger>();
        Grid.GetComponent<RectTransform>().rect = new Rect(0, 0, 800, 400);
        GameObject volumeRow = Child(canvas, "VolumeRow");
        volumeRow.AddComponent<HorizontalLayoutGroup>();
        PresetChooser = Child(canvas, "PresetChooser").AddComponent<Dropdown>();
        BpmLabel = Label(canvas, "BpmLabel", "bpm");
        RecordTimeLabel = Label(canvas, "RecordTimeLabel", "00:00:00");
        MasterVolume = Child(canvas, "MasterVolumeSlider").AddComponent<Slider>();
        MasterVolume.value = 0.8f;

        FxButton = Child(canvas, "FxButton").AddComponent<MyToggleButton>();
        Label(FxButton.gameObject, "Text", "FX");
        FxButton.activeColor = Color.cyan;
        FxButton.inactiveColor = Color.white;
        // REC's colour lives on this Image and FX's on its Text child, which is how Show reads
        // them.
        RecordButton = Child(canvas, "RecordButton").AddComponent<RecordButton>();
        RecordButton.gameObject.AddComponent<Image>();
        RecordButton.activeColor = new Color(1, 0, 0);
        RecordButton.inactiveColor = Color.grey;

        RecordDialog = Child(canvas, "RecordDialog");
        RecordDialogScript dialogScript = RecordDialog.AddComponent<RecordDialogScript>();
        dialogScript.savingMessage = Label(RecordDialog, "SavingMessage", "Saving...").gameObject;
        dialogScript.playRecDialog = Child(RecordDialog, "PlayRecDialog");
        RecordName = Label(dialogScript.playRecDialog, "RecordName", "");
        RecordDialog.SetActive(false);

        // The controller sits outside the canvas. Its own source and the record player's source
        // both route to the master group.
        GameObject controllerObject = new GameObject("ViewController");
        controllerObject.AddComponent<AudioSource>().outputAudioMixerGroup = master;
        Controller = controllerObject.AddComponent<ViewController>();
        GameObject recPlayButton = Child(controllerObject, "RecPlayBtn");
        AudioSource recPlayer = recPlayButton.AddComponent<AudioSource>();
        recPlayer.outputAudioMixerGroup = master;
        PlayRecordScript playRecord = recPlayButton.AddComponent<PlayRecordScript>();
        PlayButton = recPlayButton.AddComponent<PlayPauseScript>();
        // The sprites carry only names, which Show prints. The Image starts on the play sprite.
        PlayButton.activeImg = new Sprite { name = "pause" };
        PlayButton.inactiveImg = new Sprite { name = "play" };
        recPlayButton.AddComponent<Image>().sprite = PlayButton.inactiveImg;

        // Turning the play button off stops the record player's source directly, not through
        // PlayRecordScript.
        FxButton.onActivate = Listeners(Controller.OnFxButtonActivate);
        FxButton.onDeactivate = Listeners(Controller.OnFxButtonDeactivate);
        RecordButton.onActivate = Listeners(Controller.OnRecordStart);
        RecordButton.onDeactivate = Listeners(Controller.OnRecordStop);
        PlayButton.onActivate = Listeners(playRecord.OnPlayBtnPress);
        PlayButton.onDeactivate = Listeners(recPlayer.Stop);
        PresetChooser.onValueChanged.AddListener(Controller.OnPresetSelected);

        // The pad prefab stays out of the scene roots. Show reads its Image colour, Text label and
        // Slider value from each copy.
        GameObject pad = GameObject.CreateAsset("Pad");
        pad.AddComponent<Image>();
        Label(pad, "Text", "");
        GameObject padSlider = Child(pad, "Slider");
        padSlider.AddComponent<Slider>();
        Child(padSlider, "Background").AddComponent<Image>();
        Child(padSlider, "Fill").AddComponent<Image>();
        GameObject volumeContainer = GameObject.CreateAsset("VolumeContainer");
        Child(volumeContainer, "Slider").AddComponent<Slider>();

        Controller.padPrefab = pad;
        Controller.padContainerPrefab = GameObject.CreateAsset("PadContainer");
        Controller.volumeContainerPrefab = volumeContainer;
        Controller.RecDialogGO = RecordDialog;
        Controller.volumeHorLayout = volumeRow;
        Controller.launchpadGrid = Grid;
        Controller.presetChooser = PresetChooser.gameObject;
        Controller.bpmLabel = BpmLabel.gameObject;
        Controller.masterVolumeSlider = MasterVolume.gameObject;
        Controller.recordTimeLabel = RecordTimeLabel.gameObject;

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<AudioBufferSync>().viewControllerHolder = controllerObject;
        camera.AddComponent<FPSDisplay>();
    }

    /// <summary>
    /// Makes one new UnityEvent per button edge, holding the single given action.
    /// </summary>
    static UnityEvent Listeners(UnityAction call)
    {
        UnityEvent unityEvent = new UnityEvent();
        unityEvent.AddListener(call);
        return unityEvent;
    }

    /// <summary>
    /// The "check" scene: LoadPreset's run through the presets, their samples and the engine.
    /// </summary>
    static void BuildCheck()
    {
        // Only LoadPreset and its source exist in this scene, routed to a fresh master group. No
        // screen field is set.
        GameObject check = new GameObject("LoadPreset");
        check.AddComponent<AudioSource>().outputAudioMixerGroup = NewMasterGroup();
        check.AddComponent<LoadPreset>();
    }
}
