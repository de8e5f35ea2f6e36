/*
 * Gives a UI element press and hover feedback: Awake caches its Image and Button, loads a
 * highlight material and hooks four pointer callbacks through EventTriggerListener. Press shrinks
 * the element, release restores it and plays a click sound, and with isLight set hovering swaps in
 * the highlight material.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using DG.Tweening;

public class button_effect : MonoBehaviour {
    public GameObject TipsGameObject;
    private Image mImage;
    private Button mButton;
    public bool isLight = true;
    private Material lightMaterial;
    void Awake () {
        this.mImage = GetComponent<Image> ();
        this.mButton = GetComponent<Button> ();
        lightMaterial = Resources.Load ("Material/ButtonEffect") as Material;
        EventTriggerListener.Get (this.gameObject).onDown += OnDown;
        EventTriggerListener.Get (this.gameObject).onUp += OnUp;
        EventTriggerListener.Get (this.gameObject).onExit += OnExit;
        EventTriggerListener.Get (this.gameObject).onEnter += OnEnter;
    }
    private void OnDown (GameObject go) {
        // Feedback runs only when the Button is interactable or, with no Button, when the Image
        // accepts raycasts.
        if ((this.mButton && this.mButton.interactable) || (!this.mButton && this.mImage.raycastTarget)) {
            // Duration 0 applies the 0.9 scale at once instead of animating.
            this.transform.DOScale (new Vector3 (0.9f, 0.9f, 1.0f), 0f);
        }
    }
    private void OnUp (GameObject go) {
        if ((this.mButton && this.mButton.interactable) || (!this.mButton && this.mImage.raycastTarget)) {
            this.transform.DOScale (new Vector3 (1f, 1f, 1.0f), 0f);
            audio_manager.InstanceAudioManager.PlayAudio ("click_button");
        }
    }
    private void OnExit (GameObject go) {
        // Only with isLight does leaving restore scale, so otherwise a pressed element stays at
        // 0.9 until release.
        if (isLight) {
            if ((this.mButton && this.mButton.interactable) || (!this.mButton && this.mImage.raycastTarget)) {
                this.transform.DOScale (new Vector3 (1f, 1f, 1.0f), 0f);
                this.mImage.material = null;
            }
        }
    }
    private void OnEnter (GameObject go) {
        if (isLight) {
            if ((this.mButton && this.mButton.interactable) || (!this.mButton && this.mImage.raycastTarget)) {
                this.mImage.material = lightMaterial;
            }
        }
    }

}
