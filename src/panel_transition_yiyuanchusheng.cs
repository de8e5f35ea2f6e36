/*
 * Plays an intro transition. On start the background image fades out and the description text
 * starts to pulse. One click on the background hides the text, plays the spine's idle2 animation
 * once and starts a timed sequence. That sequence waits, fades the background back in and tints it
 * black. It then spawns the birth transition panel beside this one and destroys this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;
public class panel_transition_yiyuanchusheng : MonoBehaviour
{
    public Text desText;
    
    public void ready()
    {
       
        // The listener removes itself on its first run, so repeated clicks cannot start the
        // sequence twice.
        transform.gameObject.transform.Find("bg").transform.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            desText.gameObject.SetActive(false);
            transform.gameObject.transform.Find("bg").transform.GetComponent<Button>().onClick.RemoveAllListeners();

            transform.gameObject.transform.Find("bg").GetComponent<CanvasRenderer>().GetMaterial().DOFade(0, 0);

            lzhspine.change_anim_ui2(transform.Find("spine").GetComponent<SkeletonGraphic>(), transform.Find("spine").GetComponent<SkeletonGraphic>().SkeletonDataAsset, "idle2", false);

            // The coroutine is started by its name as a string, so renaming the method without
            // updating this string stops the sequence from running.
            StartCoroutine("bIenumberator");
            

        });
    }

     IEnumerator bIenumberator()
    {
        print("begin");
        yield return new WaitForSeconds(5f);
        print("begin2");
        // From the click to the next panel takes about 5 + 5 + 2 = 12 seconds. The new panel is
        // created under the same parent before this one is destroyed.
        gameObject.transform.Find("bg").transform.GetComponent<CanvasRenderer>().GetMaterial().DOFade(1, 5f).OnComplete(delegate(){
            gameObject.transform.Find("bg").transform.GetComponent<UnityEngine.UI.Image>().DOColor(UnityEngine.Color.black, 2f).OnComplete(delegate(){
                GameObject panel_trans_birth = (GameObject)Instantiate(Resources.Load("UI/transition/Panel_transition_birth"), 
            gameObject.transform.position, Quaternion.identity, gameObject.transform.parent);
            Destroy(gameObject);
            });
            
        });
    }

    /// <summary>
    /// Fades the text to 0.75 alpha over one second and back to 1 over one second, then calls
    /// itself from the completion callback, so the pulse repeats with a two-second period.
    /// </summary>
    public void TextfadeVoid(){
        desText.DOFade(0.75f, 1f).OnComplete(delegate(){
            desText.DOFade(1f, 1f).OnComplete(delegate(){
                TextfadeVoid();
            });
        });
    }
    void Start()
    {
        desText = transform.Find("Text").GetComponent<UnityEngine.UI.Text>();
        TextfadeVoid();


        transform.gameObject.transform.Find("bg").transform.GetComponent<UnityEngine.UI.Image>().DOFade(0, 1f).OnComplete(
            delegate()
            {
                print("do fade over");
            }
        );

    ready();








    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
