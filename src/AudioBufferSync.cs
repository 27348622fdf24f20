/*
 * Passes Unity's audio filter callback through to the sound engine of a ViewController found on
 * another GameObject, so the engine can fill or process each audio buffer.
 */
using UnityEngine;



using NAudio.Lame;
using NAudio.Utils;
using NAudio.Wave;

using launchpadunity.Assets.Scripts.Utils.Dsp;
using launchpadunity.Assets.Scripts.SE;
using launchpadunity.Assets.Scripts.Model;


public class AudioBufferSync : MonoBehaviour {
    
    public GameObject viewControllerHolder;

    launchpadunity.Assets.Scripts.View.ViewController viewController;

	// Use this for initialization
	void Start () {
        viewController = viewControllerHolder.GetComponent< launchpadunity.Assets.Scripts.View.ViewController >();

    }
	
	// Update is called once per frame
	void Update () {	
	}

    /// <summary>
    /// Unity calls this on the audio thread; before Start has run, or while no engine exists yet,
    /// the buffer passes through untouched.
    /// </summary>
    void OnAudioFilterRead(float[] data, int channels)
    {
        if (viewController != null)
        {
            if (viewController.soundEngine != null)
            {
                viewController.soundEngine.OnAudioBufferRead(data, channels);
            }
        }
    }
}
