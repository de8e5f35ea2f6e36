/*
 * Lets SpaceController's action close this object: Awake registers SpaceAction, and OnDestroy
 * unregisters it, sends close_slider_effect and clears the life-process inEvent flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class emotion_show : MonoBehaviour {
    public bool isgo;
    IEnumerator Cursor1 () {
        isgo = false;
        // For one second after Start isgo stays false, so SpaceAction does nothing.
        yield return new WaitForSeconds (1);
        isgo = true;
    }
    // Start is called before the first frame update
    void Start () {
        StartCoroutine ("Cursor1");
    }
    void SpaceAction () {
        if (gameObject.activeInHierarchy) {
            if (isgo) {
                Destroy (gameObject);
            }
        }
    }
    void Awake () {
        SpaceController.Instance.SetAction (SpaceAction);
    }
    void OnDestroy () {
        SpaceController.Instance.DeleteAction (SpaceAction);
        MessageCenter.sendMessage ("close_slider_effect", null);
        lifeprocess_manager.InstanceLifeprocessManager.inEvent = false;
    }

}
