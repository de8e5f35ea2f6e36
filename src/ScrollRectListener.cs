/*
 * Relays drag, potential-drag and scroll events received by this object to a ScrollRect set
 * through SetScrollRect, so that ScrollRect moves as if it had been dragged directly. Until a
 * ScrollRect is set, every handler does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
 
public class ScrollRectListener : EventTriggerListener
{

	//上下滑动
	private ScrollRect scrollView;

	/// <summary>
	/// Adds the component when the object lacks one, then returns the one found on the object.
	/// </summary>
	public static ScrollRectListener GetGameobject(GameObject go)
	{
		var listener = go.GetComponent<ScrollRectListener>();

		if (listener == null)
		{
			listener = go.AddComponent<ScrollRectListener>();
		}
		
		return go.GetComponent<ScrollRectListener>();
	}

	public void SetScrollRect(ScrollRect scrollRect)
	{
		scrollView = scrollRect;
	}
	public override void OnDrag(PointerEventData eventData)
	{
		// Unity's bool conversion is false for both a null and a destroyed ScrollRect, so the
		// event is dropped in either case.
		if (scrollView)
		{
			scrollView.OnDrag(eventData);
		}
	}
	public override void OnInitializePotentialDrag(PointerEventData eventData)
	{
		if (scrollView)
		{
			scrollView.OnInitializePotentialDrag(eventData);
		}
	}
	public override void OnBeginDrag(PointerEventData eventData)
	{
		if (scrollView)
		{
			scrollView.OnBeginDrag(eventData);
		}
	}
	public override void OnEndDrag(PointerEventData eventData)
	{
		if (scrollView)
		{
			scrollView.OnEndDrag(eventData);
		}
	}
	public override void OnScroll(PointerEventData eventData)
	{
		if (scrollView)
		{
			scrollView.OnScroll(eventData);
		}
	}
}
