/*
 * Two-state toggle button driven by pointer presses. Each press flips isActive, shows the matching
 * sprite on the first child Image and fires onActivate or onDeactivate. SetInactive lets other
 * code reset the sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PlayPauseScript : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// Found in Start, so pointer handling and SetInactive rely on Start having run.
    /// </summary>
    private Image image;
    public bool isActive = false;
    public Sprite activeImg;
    public Sprite inactiveImg;

    public UnityEvent onActivate;
    public UnityEvent onDeactivate;

    public class MyBoolEvent : UnityEvent<bool>
    {
    }

    /// <summary>
    /// Changes only the sprite; isActive stays as it is and no event fires.
    /// </summary>
    public void SetInactive()
    {
        image.sprite = this.inactiveImg;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Flips the state before choosing the branch, so the first press from false activates.
        isActive = !isActive;
        if (isActive)
        {
            image.sprite = this.activeImg;
            this.onActivate.Invoke();
        }
        else
        {
            image.sprite = this.inactiveImg;
            this.onDeactivate.Invoke();
        }
    }

    void Start()
    {
        image = gameObject.GetComponentInChildren<Image>();
    }

    // Update is called once per frame
    void Update()
    {
    }
}
