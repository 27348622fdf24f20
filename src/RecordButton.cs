/*
 * Toggle button for recording. A press flips isActive and fires onActivate or onDeactivate. The
 * background colour is repainted every frame from isActive.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class RecordButton : MonoBehaviour, IPointerDownHandler {
    private Image bg;
    public bool isActive = false;
    public Color activeColor;
    public Color inactiveColor;

    public UnityEvent onActivate;
    public UnityEvent onDeactivate;

    public class MyBoolEvent : UnityEvent<bool>
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only this handler changes isActive.
        isActive = !isActive;
        if (isActive)
        {
            this.onActivate.Invoke();
        }
        else
        {
            this.onDeactivate.Invoke();
        }
    }

    void Start()
    {
        bg = gameObject.GetComponentInChildren<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // Repainted every frame, so a change to isActive from anywhere shows on the next frame.
        bg.color = isActive ? activeColor : inactiveColor;
    }
}
