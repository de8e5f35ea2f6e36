using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shared UI effects.
/// </summary>
public class lib_ui
{
	/// <summary>
	/// Shows the panel growing from 80% to full size in 0.2 s; isshake overshoots and settles back.
	/// </summary>
	public static void open_panel(GameObject panel, bool isshake = false)
	{
		panel.SetActive(true);
		panel.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
		panel.transform.DOScale(Vector3.one, 0.2f).SetEase(isshake ? Ease.OutBack : Ease.OutCubic);
	}
}
