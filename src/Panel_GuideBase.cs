/*
 * Acts as a tutorial overlay that passes clicks through itself to target objects looked up by name
 * in Awake. OnPointerClick raycasts everything under the pointer and forwards the click to the
 * first hit that is a target, but only once AddListener has run. A click that reaches a target
 * fades this overlay out over 0.2 seconds, then deactivates it. It also tells the guide manager to
 * advance, using this object's name as a number.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Panel_GuideBase : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
	public string [] Name;
	private Transform oldParent;

	/// <summary>
	/// Holds one entry per Name, in the same order. GameObject.Find gives null for a name with no
	/// active match, and PassEvent treats such a null as a stale entry.
	/// </summary>
	List<GameObject> objects= new List<GameObject>();

	void Awake()
	{
		InitButtons ();
	}

	void InitButtons ()
	{
		objects.Clear ();
		foreach (string item in Name) {
			objects.Add(GameObject.Find(item));
		}
	}

	bool alreadyAdded;

	public void AddListener ()
	{	
		if (Name.Length == 0) {
			// With no names the overlay itself is the target, and this assignment replaces any
			// earlier handler.
			EventTriggerListener.Get (gameObject).onClick = OnTargetClick;
		} else {
			foreach (GameObject item in objects) {
				EventTriggerListener.Get (item).onClick -= OnTargetClick;
				EventTriggerListener.Get (item).onClick += OnTargetClick;
			}
		}
		alreadyAdded = true;
	}

	private void OnTargetClick (GameObject go)
	{
        CanvasGroup canvasgroup = gameObject.AddComponent<CanvasGroup>();
        Tweener tween = canvasgroup.DOFade(0f, 0.2f);
        tween.OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
        // The object's name must parse as an int, or this throws after the fade has already
        // started.
        guide_manager.InstanceGuideManager.next_point(int.Parse(gameObject.name));
    }

	public void AddOtherListener (EventTriggerListener.VoidDelegate call)
	{
		foreach (GameObject item in objects) {
			EventTriggerListener.Get (item).onClick += call;
		}
	}

	void OnDisable() {
		foreach (GameObject item in objects) {
			if (item != null) {
                EventTriggerListener.Get(item).onClick -= OnTargetClick;
            }
		}
    }

	void OnDestroy() {
		foreach (GameObject item in objects) {
			if (item != null) {
                EventTriggerListener.Get(item).onClick -= OnTargetClick;
            }
		}
    }

	#region IPointerDownHandler 成员

	public void OnPointerDown (PointerEventData eventData)
	{
		
	}
    public void OnPointerUp (PointerEventData eventData)
	{
		
	}

	#endregion

	#region IPointerClickHandler 成员

	public void OnPointerClick (PointerEventData eventData)
	{
		PassEvent (eventData, ExecuteEvents.pointerClickHandler);
	}

	public void PassEvent<T> (PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
	{
		List<RaycastResult> results  = new List<RaycastResult> ();
		EventSystem.current.RaycastAll (data, results);
		// A destroyed target triggers a fresh lookup and resubscription before forwarding; AddListener
		// subscribes each target once.
		for (int i = 0; i < objects.Count; i++) {
			if (objects [i] == null) {
				InitButtons ();
				AddListener ();
				break;
			}
		}
		for (int i = 0; i < results.Count; i++) {
			foreach (GameObject item in objects) {
				// alreadyAdded stays false until AddListener runs, so before then no click passes
				// through.
				if (results [i].gameObject == item && alreadyAdded) {
					ExecuteEvents.Execute (results [i].gameObject, data, function);
					return;
				}
			}
		}
	}

	#endregion


}
