/*
 * Shows a tip that tweens its local y to 0 over 1.5 seconds, with a brief scale shake when the
 * tween starts, and destroys itself 0.5 seconds after the move ends. changetext sets the text on
 * its child named "Text".
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Text_tips : MonoBehaviour
{
	private Tween t;
	public Sprite get_trick;
	public Sprite task_lose;
	public void changetext(string txt=null)
	{
		gameObject.transform.Find("Text").GetComponent<Text>().text=txt;
	}
	IEnumerator fundtiontwo()
	{
		var tweenTool = transform.DOLocalMoveY(0, 1.5f).OnPlay(doshake).OnComplete(OnComplete);
		yield return 0;
	}

	void OnComplete()
	{
		Destroy(gameObject,0.5f);
	}

	void doshake()
	{
		var tweenTool = transform.DOShakeScale(0.1f, new Vector3(0.0f, 0, 1.2f), 5);
	}


	void Start ()
	{
		StartCoroutine("fundtiontwo");
	}
}
