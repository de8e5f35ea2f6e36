/*
 * Runs the eye-opening transition: the background fades in and out, then the caption fades in.
 * Four seconds later the background fades in again, the next transition panel is created in this
 * panel's place, and this one is destroyed.
 */
using System.Collections;
using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

public class panel_transition_openeye : MonoBehaviour
{
    private Text desText;
    public void FadeVoid()
    {
        desText.DOFade(0, 0);

        transform.Find("bg").GetComponent<Image>().DOFade(1, 1).OnComplete(delegate ()
        {
            transform.Find("bg").GetComponent<Image>().DOFade(0, 1).OnComplete(delegate ()
            {
                // Starting by name requires the string to match the coroutine method exactly.
                StartCoroutine("aIenumberator");
			});
        });
    }
    IEnumerator aIenumberator() {
        desText.DOFade(0, 0).OnComplete(delegate ()
        {
            desText.DOFade(1, 1);
		});
		// The wait counts from the start of the 1 s fade-in, so the caption stays fully visible
		// for about 3 s.
		yield return new WaitForSeconds(4);
		Fadeout ();
    }
    public void Fadeout() {
        transform.Find("bg").GetComponent<Image>().DOFade(1, 1).OnComplete(delegate ()
        {
            GameObject nextPanel = (GameObject)GameObject.Instantiate(Resources.Load("UI/transition/Panel_transition_yiyuanchusheng"), gameObject.transform.position, Quaternion.identity, gameObject.transform.parent);
            Destroy(gameObject);
        });

    }
    // Use this for initialization
    void Start()
    {
        desText = transform.Find("word").gameObject.GetComponent<Text>();
		FadeVoid();
	}
   
    // Update is called once per frame
    void Update()
    {

    }
}
