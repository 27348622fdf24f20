/*
 * Switches the record dialog between a saving message and a playback panel, showing exactly one of
 * the two.
 */
using UnityEngine;

public class RecordDialogScript : MonoBehaviour {
    public GameObject savingMessage;
    public GameObject playRecDialog;
    
    public void ShowSavingMessage()
    {
        // Activates the dialog root as well, because ShowPlayRecDialog expects it to be visible
        // already.
        this.gameObject.SetActive(true);
        this.savingMessage.SetActive(true);
        this.playRecDialog.SetActive(false);
    }
	
    public void ShowPlayRecDialog()
    {
        savingMessage.SetActive(false);
        playRecDialog.SetActive(true);
    }
}
