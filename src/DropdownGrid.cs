using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DropdownGrid : MonoBehaviour
{

	private Transform list;
	private GameObject mask;
	public GameObject item;
	private List<GameObject> items = new List<GameObject>();
	public Text showText { get; set; }

	/// <summary>
	/// Expects children named "List" and "Text" and a sibling named "SortMask". Clicking the mask
	/// closes the list.
	/// </summary>
	void Awake()
	{
		list = transform.Find("List");
		EventTriggerListener.Get(gameObject).onClick = OnClick;
		showText = transform.Find("Text").GetComponent<Text>();
		mask = transform.parent.Find("SortMask").gameObject;
		EventTriggerListener.Get(mask).onClick += (GameObject gObject) =>
		 {
			 ChangeEnabke(false);
		 };
	}

	void OnClick(GameObject go)
	{
		//图表列表是否显示
		ChangeEnabke(!list.gameObject.activeSelf);
	}

	public void AddItem(string text, EventTriggerListener.VoidDelegate voidDelegate)
	{
		GameObject obj = Object.Instantiate(item, list);
		obj.transform.Find("Text").GetComponent<Text>().text = text;
		// Names follow the sibling index at creation, so with an empty List the items become
		// Item_0, Item_1 and so on in the order added.
		obj.name = "Item_" + obj.transform.GetSiblingIndex();
		// The caller's handler is added first, so it runs before the shown text updates and the
		// list closes.
		EventTriggerListener.Get(obj).onClick += voidDelegate;
		EventTriggerListener.Get(obj).onClick += (GameObject gObject) =>
		{
			showText.text = text;
			ChangeEnabke(false);
		};
		items.Add(obj);
	}

	/// <summary>
	/// The mask is always shown and hidden together with the list.
	/// </summary>
	void ChangeEnabke(bool isTrue)
	{
		list.gameObject.SetActive(isTrue);
		mask.gameObject.SetActive(isTrue);
	}
}
