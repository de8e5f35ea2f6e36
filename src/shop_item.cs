/*
 * One shop entry that fills its name, price and optional icon from the shop table and renames its
 * object to the id, which the pointer handlers parse back. Hovering makes it the panel's current
 * item and shows the arrow and info; pressing buys only if it is already the current item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class shop_item : MonoBehaviour,IPointerEnterHandler,IPointerDownHandler
{

	public Text NameText;
	public Text DescText;
	public Text MoneyText;

	public void create(int id)
	{
		XmlData data = ReadXml.GetData ("shop",id);
		NameText = transform.Find ("name").GetComponent<Text>();
		MoneyText = transform.Find ("Image/money").GetComponent<Text>();
		NameText.text = data.GetString ("name");
		MoneyText.text =data.GetString ("money");
		// An icon value of 0 keeps the prefab's own sprite.
		if(data.GetString ("icon") != "0")
		{
			GetComponent<Image> ().sprite = (Sprite)Resources.Load ("UI/shop/" + data.GetString ("icon"), typeof(Sprite));
		}
		name = id.ToString();
	}




	public void OnPointerDown(PointerEventData eventData)
	{
		// A press buys only when a hover has already written this id as the panel's current item.
		if(int.Parse(gameObject.name) == panel_shop.InstanceShop.current_item_id)
		{
			panel_shop.InstanceShop.buy ();
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		panel_shop.InstanceShop.current_item_id = int.Parse(gameObject.name);
		panel_shop.InstanceShop.show_arrow ();
		panel_shop.InstanceShop.showinfo ();
	}
}
