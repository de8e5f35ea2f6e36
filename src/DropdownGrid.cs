/*
 * Builds a click-to-open dropdown. Clicking the object toggles a child "List" and a sibling
 * "SortMask" together, and clicking the mask closes both. Each entry added with AddItem runs the
 * caller's callback, copies its label into the header Text and closes the list. Awake must run
 * before AddItem, because it finds list, mask and showText.
 */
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

	void Awake()
	{
		list = transform.Find("List");
		EventTriggerListener.Get(gameObject).onClick = OnClick;
		showText = transform.Find("Text").GetComponent<Text>();
		mask = transform.parent.Find("SortMask").gameObject;
		EventTriggerListener.Get(mask).onClick += (GameObject go) =>
		 {
			 ChangeEnable(false);
		 };
	}

	void OnClick(GameObject go)
	{
		//图表列表是否显示
		ChangeEnable(!list.gameObject.activeSelf);
	}

	public void AddItem(string text, EventTriggerListener.VoidDelegate voidDelegate)
	{
		GameObject itemObject = Object.Instantiate(item, list);
		itemObject.transform.Find("Text").GetComponent<Text>().text = text;
		// The name uses the sibling index right after instantiation, so the first item in an empty
		// List becomes "Item_0".
		itemObject.name = "Item_" + itemObject.transform.GetSiblingIndex();
		// The caller's delegate is attached before the closing handler, so it runs first on a
		// click.
		EventTriggerListener.Get(itemObject).onClick += voidDelegate;
		EventTriggerListener.Get(itemObject).onClick += (GameObject go) =>
		{
			showText.text = text;
			ChangeEnable(false);
		};
		items.Add(itemObject);
	}

	void ChangeEnable(bool active)
	{
		list.gameObject.SetActive(active);
		mask.gameObject.SetActive(active);
	}
}
