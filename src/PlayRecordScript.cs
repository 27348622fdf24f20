using UnityEngine;

public class PlayRecordScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnPlayBtnPress()
    {
        // Plays whatever clip is already on this object's AudioSource.
        this.gameObject.GetComponent<AudioSource>().Play();
    }
}
