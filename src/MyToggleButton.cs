/*
 * Toggle button that flips isActive on each pointer press, fires onActivate or onDeactivate to
 * match the new value, and in every frame tints the first child Text with activeColor or
 * inactiveColor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MyToggleButton : MonoBehaviour, IPointerDownHandler {
    
    public bool isActive;
    public Color activeColor;
    public Color inactiveColor;

    public UnityEvent onActivate;
    public UnityEvent onDeactivate;

    private Text label;

    public class MyBoolEvent : UnityEvent<bool>
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isActive = !isActive;
        if (isActive)
        {
            onActivate.Invoke();
        }else
        {
            onDeactivate.Invoke();
        }
    }

    // Use this for initialization
    void Start () {
        // Start runs before the first Update, so label is filled before Update reads it. If there
        // is no child Text, it stays null.
        label = this.gameObject.GetComponentInChildren<Text>();
    }
	
	// Update is called once per frame
	void Update () {
        label.color = isActive ? activeColor : inactiveColor;
	}
}
