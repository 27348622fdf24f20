/*
 * Startup routine that builds a ResourceManager, refreshes its preset list, and logs each preset's
 * name, pad count and availability. It then downloads samples for the first preset while timing
 * the call, logs availability again, and finally creates a UnitySoundEngine and loads that preset
 * into it.
 */
using System.Collections.Generic;

using System;
using UnityEngine;

using System.Linq;
using System.Linq.Expressions;

using NAudio.Lame;
using NAudio.Utils;
using NAudio.Wave;

using launchpadunity.Assets.Scripts.Utils.Dsp;
using launchpadunity.Assets.Scripts.SE;
using launchpadunity.Assets.Scripts.ResManager;
using launchpadunity.Assets.Scripts.Model;

public class LoadPreset : MonoBehaviour {
    
    public SoundEngine soundEngine;

    // Use this for initialization
    void Start()
    {

        ResourceManager rs = new ResourceManager();
        
        rs.UpdatePresetsList();

        Debug.Log("####################");
        List<Preset> presets = rs.PresetsList;
        Debug.Log("presets count: " + presets.Count);
        foreach (Preset pr in presets)
        {
            Debug.Log(pr.PresetName + ": " + pr.Pads.Count);
        }
        
        Debug.Log("####################");
        foreach (Preset pr in presets)
        {
            Debug.Log(pr.PresetName + ": " + pr.Pads.Count);

            // Availability is logged both before and after the download so the two blocks can be
            // compared.
            Debug.Log("preset available: " + rs.IsPresetAvailable(pr));
        }
        
        Debug.Log("####################");
        System.Diagnostics.Stopwatch timer = new System.Diagnostics.Stopwatch();
        timer.Start();

        // Uses the first preset, so an empty list throws ArgumentOutOfRangeException here.
        rs.DownloadSamplesForPreset(presets[0]);

        timer.Stop();
        Debug.Log("Loading took " + timer.ElapsedMilliseconds + "ms");

        Debug.Log("####################");

        foreach (Preset pr in presets)
        {
            Debug.Log(pr.PresetName + ": " + pr.Pads.Count);
            Debug.Log("preset available: " + rs.IsPresetAvailable(pr));
        }

        Debug.Log("####################");

        // Replaces any soundEngine assigned in the Inspector, passing this component to the
        // engine's constructor.
        soundEngine = new launchpadunity.Assets.Scripts.SE.Unity.UnitySoundEngine(this);

        soundEngine.LoadPreset(presets[0]);
    }
}
