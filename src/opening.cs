/*
 * Plays a startup splash: Awake resets the UI panel stack and applies saved display settings, then
 * Start chains four two-second fades that show child "1", then child "2", and finally destroy this
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class opening : MonoBehaviour
{
    private void Awake()
    {
        UIManager.instance.panelStack = new Stack<BasePanel>();
        // GetInt returns 0 when the key is missing, so a zero width means no saved resolution and
        // the current one is kept.
        if (PlayerPrefs.GetInt("ResolutionWidth") != 0)
        {
            // A stored "Windowed" of 0 passes true, meaning fullscreen.
            Screen.SetResolution(PlayerPrefs.GetInt("ResolutionWidth"), PlayerPrefs.GetInt("ResolutionHeight"), PlayerPrefs.GetInt("Windowed") == 0 ? true : false);
        }
        // A missing or zero rate falls back to 30 fps.
        Application.targetFrameRate = PlayerPrefs.GetInt("FrameRate") == 0 ? 30 : PlayerPrefs.GetInt("FrameRate");
    }
    // Start is called before the first frame update
    void Start()
    {
        transform.Find("1").GetComponent<Image>().DOFade(1, 2).OnComplete(() => 
        {
            // Child "2" stays hidden until "1" has faded out.
            transform.Find("2").gameObject.SetActive(false);
            transform.Find("1").GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
            {
                transform.Find("2").gameObject.SetActive(true);
                transform.Find("2").gameObject.GetComponent<Image>().DOFade(1, 2).OnComplete(() =>
                {
                    transform.Find("2").gameObject.GetComponent<Image>().DOFade(0, 2).OnComplete(() =>
                    {
                        // Runs after about eight seconds of fading in total.
                        Destroy(gameObject);
                    });
                });
            });
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
