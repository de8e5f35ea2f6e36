/*
 * Decides which shop goods may appear and opens the shop panel. filter checks every id in the shop
 * table with is_condition and keeps the ones that pass in finalList. Start registers this
 * instance, runs filter once and makes button_shop spawn the shop panel and play the shop music.
 * BoughtList is taken lazily from the current save record.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;

public class shop : MonoBehaviour
{

	private static shop instanceShop;

	public  GameObject PanelShopGameObject;
	public List<int> CurrentInts;

	public List<int> finalList;
	List<int> boughtList;

	public static shop InstanceShop {
		get {
			if (instanceShop == null) {
				instanceShop = new shop ();
			}
			return instanceShop;
		}
		set {
			instanceShop = value;
		}
	}

	public List<int> BoughtList {
		get {
			if (boughtList == null) {
				// An empty record list is replaced by a new list; otherwise the record's own list
				// object is used, so adding to one also changes the other.
				if (record_manager.InstanceManagerRecord.CurrentRecord.BoughtList.Count == 0) {
					boughtList = new List<int> ();
				} else {
					boughtList = record_manager.InstanceManagerRecord.CurrentRecord.BoughtList;
				}
			}
			return boughtList;
		}
		set {
			boughtList = value;
		}
	}

	// 判断当前商品能不能购买出现
	public bool is_condition(int shopid)
	{
		// An item shows from unlock_round up to but not including close_round; for example unlock
		// 3 and close 5 show it in rounds 3 and 4 only, provided it is not yet bought.
		XmlData data = ReadXml.GetData ("shop",shopid);
		// 第一个条件 开启判断
		if(data.GetInt("unlock_round") <= player_data.Player_data_instance.Round_current && 
			data.GetInt("close_round") > player_data.Player_data_instance.Round_current)
		{
			//第二个条件是否已经购买 在buylist中判断
			if(BoughtList.Contains(shopid))
			{
				return false;
			}
			//第三个条件 是否有分时  任意一个人生过程相同的都不出现
			foreach(lifeprocess process in lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList)
			{
				// Ids are compared as text, so uncontain_process must hold the exact decimal id of
				// an active life process to hide the item.
				if(process.Id.ToString() == data.GetString("uncontain_process"))
				{
					return false;
				}
			}
			//第四个条件 是否获得技能 已经获得的 不是出现
			foreach(KeyValuePair<int,skill> skillPair in skill_manager.InstanceManager.UnlockDictionary)
			{
				// Any unlocked skill whose id text equals uncontain_skill hides the item.
				if(skillPair.Key.ToString() == data.GetString("uncontain_skill"))
				{
					return false;
				}
			}
			return true;
			// 所有条件都满足 才出现人生过程分时
		}
		return false;
	}

	//商品筛选
	public void filter()
	{
		List<int> allIds = ReadXml.GetIDList ("shop");
		finalList = new  List<int> ();
		foreach(int i in allIds)
		{
			if(is_condition(i))
			{
				finalList.Add(i);
			}
		}
		var result = from number in allIds orderby number.ToString() descending select number;
	}
	// Use this for initialization
	void Start ()
	{
		InstanceShop = this;
		finalList = new  List<int> ();
		filter ();
		gameObject.transform.Find ("button_shop").GetComponent<Button> ().onClick.AddListener (() =>
		{
			GameObject dialog = GameObject.Instantiate (PanelShopGameObject,transform.position,Quaternion.identity,gameObject.transform);
			audio_manager.InstanceAudioManager.PlayBGM ("shop", false);
		});
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
