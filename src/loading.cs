/*
 * Loads the Main scene asynchronously, mirrors its progress on the loading slider each frame, and
 * starts the main background music once the load completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class loading : MonoBehaviour
{
    AsyncOperation op;
    GameObject SliderObject;
    IEnumerator loadscenEnumerator()
    {
        op = SceneManager.LoadSceneAsync("Main");
        op.completed += Op_completed;
        yield return new WaitForEndOfFrame();
        do
        {
            yield return null;
        }
        while (op.progress < 1);
        
    }

    private void Op_completed(AsyncOperation operation)
    {
        audio_manager.InstanceAudioManager.PlayBGM("bgm_age1", true);
    }

    void Awake()
    {
        SliderObject = GameObject.Find("Slider_loading");
    }

	// Use this for initialization
	void Start () {
        // StartCoroutine runs the coroutine up to its first yield straight away, so op is assigned
        // before the first Update reads it.
        StartCoroutine("loadscenEnumerator");
    }

    // Update is called once per frame
    void Update()
    {
        SliderObject.GetComponent<Slider>().value = op.progress;
    }
}
