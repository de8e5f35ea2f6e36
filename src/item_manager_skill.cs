/*
 * Builds the skill icon list under this object each time the object is enabled. It clears the old
 * children and adds a skill-tree button prefab whose two buttons open the skill tree panel and the
 * trick panel under the chat manager's object. It then spawns one skill icon per unlocked skill,
 * ranked by the skill's order field, and passes each icon its id through create_data. remove_item
 * deletes a child whose name is the id's text. OnEnable also swaps the main play background and
 * may start the skill guide; Start stores this component in the static property.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class item_manager_skill : MonoBehaviour
{

	public GameObject skill_item;
	public GameObject skilltree_button;
	public GameObject skilltree_Panel;
	private static item_manager_skill instanceItemManagerSkill;

	public static item_manager_skill InstanceItemManagerSkill {
		get {
			if (instanceItemManagerSkill == null) {
				instanceItemManagerSkill = new item_manager_skill ();
			}
			return instanceItemManagerSkill;
		}
		set {
			instanceItemManagerSkill = value;
		}
	}

	//创建一个技能图标

	public void create_item(int id)
	{
			// Icons are spawned only while this object is active.
			if (transform.gameObject.activeSelf == true) {
					GameObject skillitem = GameObject.Instantiate (skill_item, gameObject.transform);
					skillitem.GetComponent<skill> ().create_data (id);
					skillitem.GetComponent<Transform> ().localScale = new Vector3 (1, 1, 1);
			}
	}
	//移除一个技能图标
	public void remove_item(int id)
	{
		Transform item = gameObject.transform.Find(id.ToString());
		if (item != null) {
			Destroy (item.gameObject);
		}
	}


	//把所有技能图标排布
	public void item_list()
	{
		if (gameObject.activeSelf == true) {
			//删除所有的子物体
			foreach (Transform item in gameObject.transform.GetComponentInChildren<Transform>()) {
				// The loop enumerates a Transform, which visits this object's direct children;
				// Destroy is deferred to the end of the frame, so removing children does not
				// disturb the enumeration.
				if (item.gameObject != gameObject) {
					Destroy (item.gameObject);
				}
			}

			GameObject skilltreebutton = GameObject.Instantiate (skilltree_button, gameObject.transform);
			skilltreebutton.transform.Find ("Button_skill").GetComponent<Button> ().onClick.AddListener (
				    delegate() {
				GameObject panel = GameObject.Instantiate (skilltree_Panel, chat_manager.InstanceChatManager.gameObject.transform);
			});
			skilltreebutton.transform.Find ("Button_trick").GetComponent<Button> ().onClick.AddListener (
				    delegate() {
				GameObject panel = (GameObject)GameObject.Instantiate (Resources.Load ("UI/trick/Panel_trick"), gameObject.transform.position, Quaternion.identity, chat_manager.InstanceChatManager.gameObject.transform);
			});
			//根据技能顺序order进行排序
			var result = from entry in skill_manager.InstanceManager.UnlockDictionary orderby entry.Value.order select entry;
			// Unlocked skills are ranked by their order value before the icons are created one by
			// one.
			Dictionary<int,skill> sortdict = result.ToDictionary (pair => pair.Key, pair => pair.Value);
			foreach(KeyValuePair<int,skill> pair in sortdict)
			{
				create_item (pair.Key);
			}
		}


	}

	void OnEnable()
	{
		
		// Rebuilds the list first; the background lookup that follows climbs exactly three
		// parents, so changing the hierarchy depth breaks it.
		item_list ();
		//物品列表的时候显示一个黑色的角色
		gameObject.transform.parent.parent.parent.gameObject.transform.Find ("Panel_mainplay_bg").GetComponent<Image> ().sprite = Resources.Load ("UI/Main_ui/panel/Panel_learn_bg", typeof(Sprite)) as Sprite;
		//开启第一个技能
		if (player_data.Player_data_instance.Generations == 1 & player_data.Player_data_instance.Round_current == player_data.skill_open_round & 
			guide_manager.InstanceGuideManager.is_guide_skill == false) {
			// Runs only in the first generation at the skill-unlock round, and setting
			// is_guide_skill stops the guide from starting again on later enables.
			guide_manager.InstanceGuideManager.start_normal_panel (guide_manager.InstanceGuideManager.guide_skill);
			guide_manager.InstanceGuideManager.is_guide_skill = true;
		}
	}

	void refreshui(keyValueUpdate kv)
	{
		if (gameObject.activeSelf == true) {
			for (int i = 0; i < gameObject.transform.childCount; i++) {
				// Asks each child's skill component to refresh its displayed values.
				gameObject.transform.GetChild (i).GetComponent<skill> ().update_value ();
			}
		}
	}
	// Use this for initialization
	void Start ()
	{
		// Replaces anything the getter created, so callers reach this scene object.
		InstanceItemManagerSkill = this;
	}
}
