using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class tips_property : MonoBehaviour
{
	public string text;
	private Tween t;

	public void changetext(string txt = null)
	{
		gameObject.GetComponent<Text>().text = txt;
		text = txt;
	}

	void fundtiontwo()
	{
		// Rises to local y 200 over 0.5 seconds, easing out.
		var tweenTool = transform.DOLocalMoveY(200, 0.5f);
		tweenTool.SetEase(Ease.OutCubic);
		tweenTool.OnComplete(OnComplete);
	}

	void OnComplete()
	{
		// Each finished tip removes exactly one queue entry, before the manager is asked to send
		// the next.
		tips_property_manager.instance.propertips_dict.Dequeue();
		 
		tips_property_manager.instance.callback_send_propertips();
		GameObject.Destroy(gameObject);
	}

	void Start()
	{
		fundtiontwo();
	}

	void Update()
	{
	}
}
