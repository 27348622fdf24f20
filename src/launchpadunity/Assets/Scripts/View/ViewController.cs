/*
 * Runs the launchpad screen. Start loads the preset whose index is saved in PlayerPrefs and
 * creates the sound engine. It fills the preset dropdown, builds one level slider per column and
 * one pad view per pad. It then reorders the fx pads so each sits just before the regular pad it
 * replaces, and hides them. Update feeds channel levels to the sliders, ticks the engine and polls
 * recording and saving state. UI callbacks toggle fx pads, set volume, start or stop recording,
 * and reload the scene when a preset is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using launchpadunity.Assets.Scripts.Model;
using launchpadunity.Assets.Scripts.Model.Pad;
using launchpadunity.Assets.Scripts.View.Fx;
using Newtonsoft.Json;
using AppodealAds.Unity.Api;
using Analytics;
using launchpadunity.Assets.Scripts.ResManager;
using launchpadunity.Assets.Scripts.SE.Unity;

namespace launchpadunity.Assets.Scripts.View
{
    public class ViewController : MonoBehaviour
    {
        /// <summary>
        /// PlayerPrefs key shared by Start, which reads it, and OnPresetSelected, which writes it.
        /// </summary>
        public const string SELECTED_PRESET_INDEX_ID = "preset_ind";
        public GameObject padPrefab;
        public GameObject padContainerPrefab;
        public GameObject RecDialogGO;
        RecordDialogScript recDialogScript;
        public GameObject volumeContainerPrefab;
        public List<Slider> sliders;
        public GameObject volumeHorLayout;
        public GameObject launchpadGrid;
        public SE.SoundEngine soundEngine;
        private Preset preset;
        public GameObject presetChooser;
        private Dropdown presetChooserDropdown;
        public GameObject bpmLabel;
        private List<FxPadView> fxPads;
       
        public GameObject masterVolumeSlider;
        public GameObject recordTimeLabel;
        /// <summary>
        /// Set by OnRecordStart and OnRecordStop; while true, Update refreshes the elapsed record
        /// time.
        /// </summary>
        private bool isRecording;
        /// <summary>
        /// While true, Update polls the engine until saving finishes, then switches the dialog.
        /// </summary>
        private bool savingDialogIsShowing;

        // Use this for initialization
        void Start()
        {
            // Defaults to 0 when nothing is saved, and must index into PresetsList.
            int presetIndex = PlayerPrefs.GetInt(SELECTED_PRESET_INDEX_ID, 0);
            Flurry.Instance.StartSession(null, "FLURRY_API_KEY");
            Appodeal.initialize("APPODEAL_APP_KEY", Appodeal.BANNER | Appodeal.INTERSTITIAL);
            Appodeal.show(Appodeal.BANNER_BOTTOM);

            
            ResourceManager res = new ResourceManager();
            res.UpdatePresetsList();
            preset = res.PresetsList[presetIndex];

            soundEngine = new UnitySoundEngine(this);
            soundEngine.LoadPreset(preset);
            recDialogScript = RecDialogGO.GetComponent<RecordDialogScript>();

            // Applies the slider's current value so engine volume matches the UI before any slider
            // move.
            float masterVolumeValue = masterVolumeSlider.GetComponent<Slider>().value;
            soundEngine.SetMasterVolume(masterVolumeValue);

            presetChooserDropdown = presetChooser.GetComponent<Dropdown>();
            presetChooserDropdown.ClearOptions();
            List<Dropdown.OptionData> presetNames = new List<Dropdown.OptionData>();
            foreach (Preset p in res.PresetsList)
            {
                presetNames.Add(new Dropdown.OptionData(p.PresetName));
            }
            presetChooserDropdown.AddOptions(presetNames);
            // Swaps in an empty event while setting the value, so the saved index fires no
            // listeners. The original event is then restored.
            Dropdown.DropdownEvent dropdownEvents = presetChooserDropdown.onValueChanged;
            presetChooserDropdown.onValueChanged = new Dropdown.DropdownEvent();
     
            presetChooserDropdown.value = presetIndex;
            presetChooserDropdown.onValueChanged = dropdownEvents;

            bpmLabel.GetComponent<Text>().text = "bpm " + preset.Bpm;

            Debug.Log(preset.XCount + "AAA" + preset.YCount);
            launchpadGrid.GetComponent<GridLayoutMerger>().xCount = preset.XCount;
            launchpadGrid.GetComponent<GridLayoutMerger>().yCount = preset.YCount;
            launchpadGrid.GetComponent<GridLayoutMerger>().Merge();

            sliders = new List<Slider>();
            // One level slider per column. Update writes channel i's output level into slider i.
            for (int i = 0; i < preset.XCount; i++)
            {
                GameObject volumeContainer = Instantiate(volumeContainerPrefab);
                volumeContainer.transform.parent = volumeHorLayout.transform;

                volumeContainer.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                sliders.Add(volumeContainer.GetComponentInChildren<Slider>());
            }

            foreach (BasePad pad in preset.Pads)
            {
                GameObject padContainer = Instantiate(padContainerPrefab);

                // The pad object is nested inside a container that goes into the grid. The
                // container's scale, anchors and pivot are reset after parenting.
                GameObject padGO = Instantiate(padPrefab);
                padGO.transform.parent = padContainer.transform;
                padContainer.transform.SetParent(this.launchpadGrid.transform);
                PadView.AddComponent(padGO, this, pad);

                padContainer.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                padContainer.GetComponent<RectTransform>().pivot = new Vector2(0, 0);
                padContainer.GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
                padContainer.GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
                padContainer.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
            }

            this.fxPads = new List<FxPadView>();
            // Iterates in reverse because moving a child to the end would otherwise shift
            // unvisited indices. Afterwards every fx container sits after all regular ones.
            for (var i = this.launchpadGrid.transform.childCount - 1; i >= 0; i--)
            {
                GameObject wrapper = this.launchpadGrid.transform.GetChild(i).GetChild(0).gameObject;
                PadView padView = wrapper.GetComponent<PadView>();
                if (padView is FxPadView)
                {
                    wrapper.transform.parent.SetAsLastSibling();
                    this.fxPads.Add((FxPadView)padView);
                }
            }
            // Sorting by grid slot lets the following loop place each fx pad in ascending order.
            this.fxPads.Sort(this.CompareFxPads);
            for (var i = 0; i < this.fxPads.Count; i++)
            {
                // x * preset.YCount + y: x from x=0 
                int num = this.fxPads[i].pad.j * preset.YCount + this.fxPads[i].pad.i;
                this.fxPads[i].transform.parent.SetSiblingIndex(num + i);
            }

            // hide all fx pads
            for (int i = 0; i < this.launchpadGrid.transform.childCount; i++)
            {
                GameObject wrapper = this.launchpadGrid.transform.GetChild(i).GetChild(0).gameObject;
                PadView padView = wrapper.GetComponent<PadView>();
                if (padView is FxPadView)
                {
                    wrapper.transform.parent.gameObject.SetActive(false);
                }
            }
        }
        public void ShowInterstitial()
        {
            Appodeal.show(Appodeal.INTERSTITIAL);
        }
            /// <summary>
            /// Orders fx pads by grid slot j * YCount + i. Equal slots compare as 0.
            /// </summary>
            private int CompareFxPads(FxPadView x, FxPadView y)
        {
            Debug.Log("x.pad.j: " + (x.pad.Text == null));

            // x * preset.YCount + y: x from x=0 
            int x1 = x.pad.j * preset.YCount + x.pad.i;
            int x2 = y.pad.j * preset.YCount + y.pad.i;
            if (x1 == x2)
            {
                return 0;
            }
            if (x1 > x2)
            {
                return 1;
            }
            return -1;
        }

        public void OnFxButtonActivate()
        {
            this.SetFxActive(true);
        }

        public void OnFxButtonDeactivate()
        {
            this.SetFxActive(false);
        }

        /// <summary>
        /// Shows or hides every fx container and sets the next sibling, the regular pad placed
        /// after it in Start, to the opposite state.
        /// </summary>
        private void SetFxActive(bool isActive)
        {
            for (int i = 0; i < this.launchpadGrid.transform.childCount; i++)
            {
                GameObject wrapper = this.launchpadGrid.transform.GetChild(i).GetChild(0).gameObject;
                PadView padView = wrapper.GetComponent<PadView>();
                if (padView is FxPadView)
                {
                    wrapper.transform.parent.gameObject.SetActive(isActive);
                    var pos = wrapper.transform.parent.GetSiblingIndex();
                    try
                    {
                        // The catch swallows the out-of-range error when an fx container is the
                        // last child and has no next sibling.
                        wrapper.transform.parent.parent.GetChild(pos + 1).gameObject.SetActive(!isActive);
                    }
                    catch (Exception)
                    {
                        /* ignore*/
                    }
                }
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Sliders mirror the engine's per-channel output level every frame before the engine
            // ticks.
            for (int i = 0; i<sliders.Count;i++)
            {
                sliders[i].value = soundEngine.GetChannelOutputLevel(i);
            }
            soundEngine.Tick();

            if (isRecording)
            {
                recordTimeLabel.GetComponent<Text>().text = soundEngine.GetRecordTime();
            }

            if (savingDialogIsShowing)
            {
                // Polled each frame; once saved, the flag is cleared so this runs once per save.
                if (soundEngine.RecordSavingStatus() == SE.SoundEngine.REC_SAVING_STATUS_SAVED)
                {
                    recDialogScript.ShowPlayRecDialog();
                    savingDialogIsShowing = false;
                    // Requires a scene object named "RecordName" with a Text component.
                    GameObject.Find("RecordName").GetComponent<Text>().text = soundEngine.GetRecordFilename();
                }
            }
        }

        /// <summary>
        /// Saves the index, then reloads scene 0 so Start rebuilds everything from the new preset.
        /// </summary>
        public void OnPresetSelected(int ind)
        {
            PlayerPrefs.SetInt(SELECTED_PRESET_INDEX_ID, ind);
            PlayerPrefs.Save();
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);                           
        }

        public SE.SoundEngine GetSoundEngine()
        {
            return soundEngine;
        }

        public void OnVolumeSliderMoved()
        {
            float volume = masterVolumeSlider.GetComponent<Slider>().value;
            soundEngine.SetMasterVolume(volume);
        }

        public void OnRecordStart()
        {
            isRecording = true;
            soundEngine.StartRecord();
        }

        /// <summary>
        /// Clearing isRecording after resetting the label stops Update from overwriting "00:00:00".
        /// Setting savingDialogIsShowing makes Update poll for the saved state.
        /// </summary>
        public void OnRecordStop()
        {
            soundEngine.StopAll();
            recDialogScript.ShowSavingMessage();
            savingDialogIsShowing = true;
            recordTimeLabel.GetComponent<Text>().text = "00:00:00";
            isRecording = false;
            soundEngine.StopRecord();
        }
   }
}
