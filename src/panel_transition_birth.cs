/*
 * Plays the birth transition. Start hides the caption words, shows the comic, types the birth
 * line, and then shows the jiantou object and lets a click on the panel destroy it. self_word is a
 * longer timed chain: it fades in word, then word2, fades both out, then types the same line and
 * destroys the panel three seconds later.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_transition_birth : MonoBehaviour
{
	private static TweenCallback nv;
	public void self_word(){
		// Zero-duration fades make both captions transparent before the chain; each later step
		// starts from the previous tween's OnComplete.
		gameObject.transform.Find("word").gameObject.GetComponent<Text>().DOFade(0, 0);
		gameObject.transform.Find("word2").gameObject.GetComponent<Text>().DOFade(0, 0);
		var  wordFadeIn=gameObject.transform.Find("word").gameObject.GetComponent<Text>().DOFade(1, 2);
		wordFadeIn.OnComplete(delegate()
		{
			gameObject.transform.Find("word2").gameObject.GetComponent<Text>().DOFade(0, 0);
			var  word2FadeIn=gameObject.transform.Find("word2").gameObject.GetComponent<Text>().DOFade(1, 2);
			word2FadeIn.OnComplete(delegate()
			{
				var  word2FadeOut=gameObject.transform.Find("word2").gameObject.GetComponent<Text>().DOFade(0, 2);
				var  wordFadeOut=gameObject.transform.Find("word").gameObject.GetComponent<Text>().DOFade(0, 2);
				wordFadeOut.OnComplete(delegate()
				{
				});
				// Only word2's fade-out triggers the comic; both fades last 2 s, so they end
				// together.
				word2FadeOut.OnComplete(delegate()
				{
					gameObject.transform.Find("word").gameObject.SetActive(false);
					gameObject.transform.Find("word2").gameObject.SetActive(false);
					gameObject.transform.Find("comic").gameObject.SetActive(true);
					gameObject.transform.Find("Text").gameObject.SetActive(true);
					var  typing=gameObject.transform.Find("Text").gameObject.GetComponent<Text>().DOText("你..出生了", 1, true);
					typing.OnComplete(delegate()
					{
						Destroy(gameObject, 3);
					});
				});
			});
		});
	}

	// Use this for initialization
	void Start()
	{
		gameObject.transform.Find("comic").gameObject.SetActive(false);
		gameObject.transform.Find("Text").gameObject.SetActive(false);
		gameObject.transform.Find("word").gameObject.SetActive(false);
		gameObject.transform.Find("word2").gameObject.SetActive(false);
					gameObject.transform.Find("comic").gameObject.SetActive(true);
					gameObject.transform.Find("jiantou").gameObject.SetActive(false);
					gameObject.transform.Find("Text").gameObject.SetActive(true);
					// DOText reveals the line over one second with rich text enabled. The click
					// listener is added only after typing ends, so the panel cannot be dismissed
					// this way before the line is complete.
					var typing=gameObject.transform.Find("Text").gameObject.GetComponent<Text>().DOText("你..出生了", 1, true);
					typing.OnComplete(delegate ()
					{
						gameObject.transform.Find("jiantou").gameObject.SetActive(true);
						gameObject.transform.GetComponent<Button>().onClick.AddListener(delegate ()
						{
							Destroy(gameObject, 0);
						});
					});
	}

	// Update is called once per frame
	void Update()
	{
	}
}
