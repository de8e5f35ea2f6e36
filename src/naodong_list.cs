using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class naodong_list : MonoBehaviour
{ 
   
	public GameObject naodong;
	public ArrayList PosArrayList = new ArrayList();  //用来存放smallhole位置信息的列表
	public ArrayList maplist = new ArrayList();
	   public void naodonglist_init(bool isopen)
	   {
		   print("naodonglist is init");
		   int mapid = 1;

		   //生成smallhole的位置编号信息
		   maplist.Clear();
		   // GetComponentsInChildren also returns this object's own transform; the tag check
		   // filters it and any other untagged child.
		   Transform[] children = transform.GetComponentsInChildren<Transform>();
		   int taggedCount = 0;
		   List<int> lockedSlots = new List<int>();
		   int i = 0;
		   /*英雄通道*/
		   List<int> savedMap = null;
		   
		   foreach (Transform child in children)
		   {
			   if (child.tag == "naodong")
			   {
				   // Records the positions among tagged slots (not raw child indexes) of slots
				   // whose state is Locked, as gate candidates.
				   if (child.GetComponent<naodong>().cur_state == global::naodong.State.Locked)
				   {
					   lockedSlots.Add(taggedCount);
				   }

				   taggedCount = taggedCount + 1;
			   }
		   }

		   // If no slot is Locked the list is empty, and no slot becomes a gate below.
		   int index = Random.Range(0, lockedSlots.Count);
		   if (map_init.Instance.NaodongMaps.ContainsKey(map_init.Instance.curDateListNum))
		   {
			   savedMap = map_init.Instance.NaodongMaps[map_init.Instance.curDateListNum];
		   }

		   foreach (Transform child in children)
		   {
			   if (child.tag == "naodong")
			   {
				   //得到当前按钮的naodong脚本
				   naodong naodongScript = child.GetComponent<naodong>();
				   naodongScript.is_gate_naodong = false;//去掉这个瓶颈设置
				   // A saved layout gives tile mapid its id at index mapid - 1 (mapid starts at 1);
				   // slots past its end fall back to random setup.
				   if (savedMap != null && mapid <= savedMap.Count) //英雄通道
				   {
					   naodongScript.InitData(savedMap[mapid - 1]);
				   }
				   else
				   {
					   // A gate appears only when the naodong level is not a multiple of 4 and not
					   // in the first round, e.g. level 5 in round 2.
					   if (lockedSlots.Count > 0 && i == lockedSlots[index] && player_data.Player_data_instance.naodong_level % 4 != 0 &&
					       player_data.Player_data_instance.Round_current > 1)
					   {
						   naodongScript.is_gate_naodong = true;
					   }
					   naodongScript.InitData(-1);
				   }

				   naodongScript.mapid = mapid;
				   // This adds the list's own object for every slot, not the child, so maplist
				   // holds repeated references to one object.
				   maplist.Add(this.gameObject);

				   //进行gatenodong生成位置修正
				   child.GetComponent<RectTransform>().anchoredPosition = new Vector2(
					   child.GetComponent<RectTransform>().anchoredPosition.x,
					   child.GetComponent<RectTransform>().anchoredPosition.y ); 
				   mapid = mapid + 1;
				   i = i + 1;
			   }

			   // Runs for every child, tagged or not, so set_naodonglist is called repeatedly with
			   // the same value.
			   if (isopen)
			   {
				   map_init.Instance.set_naodonglist(true);
			   }
			   else
			   {
				   map_init.Instance.set_naodonglist(false);
			   }
		   }

		   map_init.Instance.SaveMap();
	   }


	// Use this for initialization
	void Start()
	{
		maplist = new ArrayList();
		if (map_init.Instance.currentNaodongListGameObject.activeSelf )//如果是打开状态
		{
			// The record id 201 makes this chat play only once per save, and only after the mood
			// system starts.
			if (player_data.Player_data_instance.Round_current > week_player.mood_start_round && !record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(201))
			{
				record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(201);
				chat_manager.InstanceChatManager.start_chat(41001);
			}
			//初始化方格集合
			naodonglist_init(true);
		}
		else//如果是关闭状态
		{
			naodonglist_init(false);
		}
	}

	// Update is called once per frame
	void Update()
	{

	}
}
