/*
 * Runs the start of each week. week_start reads the week_data row for the given id and resets
 * per-week counters. It unlocks the row's skill and tasks, adds action buttons through
 * action_week_start and rolls the week's mood. It then opens every system whose round has come,
 * adds the father's task at round 16, and on the final round turns the plan button into the ending
 * trigger. Start runs only the action setup, using the current round as the week id. Past round 1
 * it also reopens systems with restore set, so the one-time pocket money is not paid twice. All
 * game state lives on the player_data singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

public class week_player : MonoBehaviour
{
	/// <summary>
	/// refresh_mood returns early up to and including this round; naodong_list also compares
	/// against it before starting a one-time chat.
	/// </summary>
	public static int mood_start_round = 23;

	/// <summary>
	/// Assigned in Start.
	/// </summary>
	public static week_player instance;
	// Use this for initialization
	
	
	public int open_activity;//表示这个回合解锁地图类型。
	public int close_activity;//表示这个回合关闭地图类型。


	/// <summary>
	/// week_start reads skill_open, task_open and task_close into locals with the same names, which
	/// hide these fields.
	/// </summary>
	public int task_open;//表示任务解锁编号。
	public int task_close;//表示任务关闭编号。
	public int skill_open;//表示技能解锁编号。

	public int action_open;//表示兼职类型。
	public int action_para;//表示兼职参数。


	public void week_start(int id)
	{
		print(Time.timeSinceLevelLoad);
		player_data.Player_data_instance.week_data_add();
		// Both per-week allowances are reset to 2 at every week start.
		player_data.Player_data_instance.PotentialTime = 2;
		player_data.Player_data_instance.snacksTime = 2;
		player_data.Player_data_instance.change_school();
		
		storyevent_manager.InstanceManager.is_OnEvent();//事件开始

			// Alertness restarts at 0 every week.
			girlmanager.InstanceGirlmanager.alertness = 0;//警觉值初始化为0

		if (player_data.Player_data_instance.age >= 2)
		{
			// Face rewards load only from age 2 upward.
			facereward_manager.InstanceFacerewardManager.loadreward();
		}
		XmlData week = ReadXml.GetData("week_data", id);
		int skill_open = week.GetInt("skill_open");
		int task_open = week.GetInt("task_open");
		int task_close = week.GetInt("task_close");
		// The event_groupid column picks the group for a random task.
		int random_task_id = week.GetInt("event_groupid");
		
		if (skill_open != 0)
		{
			skill_manager.InstanceManager.unlock_skill(skill_open);
		}

		// Action setup reads the same week_data row; it also runs last_round, so that runs twice in a
		// week. Continue runs it again for the buttons, so the week's ticket and mood are counted here.
		action_week_start(id);
		// Each week whose lottery column is nonzero adds one lottery count; action_week_start
		// clears lotteryBought in the same week start.
		if (week.GetInt("lottery") != 0)
		{
			player_data.Player_data_instance.lotteryCount++;
		}
		refresh_mood();
		
		if (task_open != 0)
		{
			task_manager.InstanceManager.add_task(task_open);
            // The task list is rebuilt right after the add, so the new task shows at once.
            task_manager.InstanceManager.ItemlistGameObject.GetComponent<item_manager_task>().init_itemlist();//加一行刷新任务列表控制台代码
        }
		// The lose effect applies only if the task is still held. It runs before the removal and
		// without the reward panel.
		if (task_close != 0&&task_manager.InstanceManager.TaskDictionary.ContainsKey(task_close))
		{
			effect_data.Instance.Effect(new task(task_close).lose_effect);
			task_manager.InstanceManager.remove_task(task_close);
			print("任务失败");
		}

		if (random_task_id != 0)
		{
			task_manager.InstanceManager.add_random_task(random_task_id);
		}
		// Runs after the week's tasks and buttons exist; father_task and last_round follow in this
		// order.
		system_open();//系统解锁
		father_task(id);
		last_round();

	}
	
	//最后一个回合变化
	public void last_round()
	{
		// The button changes only on the exact end round. Listeners are cleared before the new one
		// is added, so the repeated calls from action_week_start and week_start leave one click
		// handler that starts the ending.
		if (player_data.Player_data_instance.Round_current == player_data.end_round)
		{
			print("zuihou  yige  huihe");
			Text text = transform.Find("plan_button").Find("Text").GetComponent<Text>();
			text.gameObject.SetActive(true);
			text.resizeTextForBestFit = true;
			text.text = "去高考";
			transform.Find("plan_button").GetComponent<Button>().transition = Selectable.Transition.None;
			text.gameObject.transform.parent.GetComponent<Image>().sprite =  Resources.Load("UI/Main_ui/button/button_trickmap", typeof(Sprite)) as Sprite;
			
			transform.Find("plan_button").GetComponent<Button>().onClick.RemoveAllListeners();
			transform.Find("plan_button").GetComponent<Button>().onClick.AddListener(() =>
			{
				ending_manager.InstanceEndingManager.makeending();

			} );

		}
		

	}
	//高考任务开
	public void father_task(int weekid)
	{
		int task_id = 0;

		if (player_data.Player_data_instance.Round_current == 16)
		{
			// The father_job value chooses the ending row, and its task1 column gives the task; a
			// 0 there adds nothing.
			task_id = ReadXml.GetData("ending", player_data.Player_data_instance.father_job).GetInt("task1");
		}

		if (task_id != 0)
		{
			task_manager.InstanceManager.add_task(task_id);
				task_manager.InstanceManager.ItemlistGameObject.GetComponent<item_manager_task>().init_itemlist();
		}
	}

	/// <summary>Opens the systems whose round has come; restore (a continued game) opens them without the opening
	/// round's pocket money, which week_start gave before the save.</summary>
	public void system_open(bool restore = false)
	{
		if (player_data.Player_data_instance.Round_current >=
		player_data.skill_open_round)//技能解锁
		{
			open_system.InstanceOpenSystem.opensystem(open_system.InstanceOpenSystem.skillbutton);
		}

		if (player_data.Player_data_instance.Round_current >= player_data.pressure_open_round)//家长家期待值和家长压力解锁
		{
			        
			print("fasdfasdasfd");
                
			open_system.InstanceOpenSystem.opensystem(open_system.InstanceOpenSystem.ParentdreamGameObject);
			open_system.InstanceOpenSystem.opensystem(open_system.InstanceOpenSystem.PressureGameObject);
		        
		        
			if (player_data.Player_data_instance.Round_current == player_data.pressure_open_round)
			{
                // Both values are set to 50 only on the exact opening round; later weeks keep
                // whatever they have reached.
                player_data.Player_data_instance.Pressure = 50;
				player_data.Player_data_instance.Parentdream = 50;
			}
		}

		// The non-short-circuit & evaluates all three operands. The guide runs only in the first
		// generation, on the opening round, and only if it has not been shown yet.
		if (player_data.Player_data_instance.Generations == 1 & player_data.Player_data_instance.Round_current == player_data.pressure_open_round&!guide_manager.InstanceGuideManager.is_guide_playerinfo)
		{//引导玩家去压力界面
			guide_manager.InstanceGuideManager.playerinfo_direct();
		}
		if (player_data.Player_data_instance.Round_current >=
		    player_data.facereward_open_round)//面子奖励解锁
		{
			open_system.InstanceOpenSystem.opensystem(open_system.InstanceOpenSystem.FacerewardGameObject);
		}
		
		
		if (player_data.Player_data_instance.Round_current >=
		    player_data.shop_open_round)//零花钱解锁
		{
			open_system.InstanceOpenSystem.opensystem(open_system.InstanceOpenSystem.MoneyGameObject);
			open_system.InstanceOpenSystem.opensystem(open_system.InstanceOpenSystem.ShopGameObject);
			// Pocket money from the ending row for father_job is paid only on the exact shop
			// round. On a continue, restore is true, so a game saved on that round is not paid
			// again.
			if (player_data.Player_data_instance.Round_current == player_data.shop_open_round && !restore)
			{
				int money = ReadXml.GetData("ending", player_data.Player_data_instance.father_job)
					.GetInt("pocket_money"); ;
				player_data.Player_data_instance.Round_money += money;
				player_data.Player_data_instance.Money += money;
				MessageCenter.sendMessage("refresh_ui_data", null);
			}		
		}

		if (player_data.Player_data_instance.Round_current >=
		    player_data.girl_open_round)//女生列表解锁
		{
			open_system.InstanceOpenSystem.opensystem(open_system.InstanceOpenSystem.GirlGameObject);
		}
		
	}

//兼职和活动开场
	public void action_week_start(int id)
	{

		XmlData week = ReadXml.GetData("week_data", id);
		int action_para = week.GetInt("action_para");
		// action_open selects one button kind from 1 to 9; any other value adds none. Only kind 1
		// also records its parameter in FacefightList, and kinds 3, 8 and 9 ignore action_para.
		if (week.GetInt("action_open") == 1)
		{
			action_manager.InstanceActionManager.add_button_facefight(action_para);
		action_manager.InstanceActionManager.FacefightList.Add(action_para);
		}
		if (week.GetInt("action_open") == 2)
		{
			action_manager.InstanceActionManager.add_button_message(action_para);
		}
		if (week.GetInt("action_open") == 3)
		{
			action_manager.InstanceActionManager.add_button_name();
			
		}
		if (week.GetInt("action_open") == 4)
		{
			action_manager.InstanceActionManager.add_button_flower(action_para);
		}
		if (week.GetInt("action_open") == 5)
		{
			action_manager.InstanceActionManager.add_button_score(action_para);
		}
		if (week.GetInt("action_open") == 6)
		{
			action_manager.InstanceActionManager.add_button_starshow(action_para);
		}
		
		if (week.GetInt("action_open") == 7)
		{
			action_manager.InstanceActionManager.add_button_question(action_para);
		}
		if (week.GetInt("action_open") == 8)
		{
			action_manager.InstanceActionManager.add_button_career();		
		}
		if (week.GetInt("action_open") == 9)
		{
			action_manager.InstanceActionManager.add_button_fathertask();
		}
		
		//发生意外直接点作文
		if (week.GetInt("composition") != 0)
		{
			// The composition column is parsed from its string form; text that is not a number
			// makes int.Parse throw.
			action_manager.InstanceActionManager.add_button_Composition(int.Parse(week.GetString("composition")));
		}

        comedy_manager.instanceManager.week_end();       
		if (week.GetInt("candidate") != 0)
		{
			action_manager.InstanceActionManager.add_button_candidate();
        }
        if (week.GetInt("redPacket") != 0)
        {
            action_manager.InstanceActionManager.AddButtonRedPacket();
        }

        // Cleared each week, so one lottery purchase is allowed per week.
        player_data.Player_data_instance.lotteryBought = false;
		last_round();
//至此，活动开始添加完毕

	//初中有娃事件来表示周数的增加。
		if (player_data.Player_data_instance.Generations >= 2 & player_data.Player_data_instance.Round_current == 1)
		{
			chat_manager.InstanceChatManager.start_chat(59001, 0, 0,
				()=>
				{
					chat_manager.InstanceChatManager.start_chat(15003, 0, 0,
						()=>
						{
							chat_manager.InstanceChatManager.start_chat(22002, 0, 0,
								()=>
								{
									task_manager.InstanceManager.add_task(1001);	
								}
							,"每次跟你回老家，都感觉你和你爸一个德行！！想啥呢！赶紧来换尿布！！");
						},"没想到，我"+player_data.Player_data_instance.father_name+"也到了有娃的年龄了，要好好教育他，不要重蹈我爸妈的覆辙！！");
				});
		}
	}

	public void refresh_mood()
	{
        if(player_data.Player_data_instance.Round_current <= mood_start_round)
        {
            return;
        }
		// normal is always a candidate. Each matching status group adds one entry, and statuses 15
		// or 16 add a second normal. Example: status {1, 15} gives [normal, angry, normal], so two
		// of three entries are normal.
		List<player_data.mood> moodCandidates = new List<player_data.mood>();

        moodCandidates.Add(player_data.mood.normal);
        
		if (player_data.Player_data_instance.status.Contains(1) ||
		    player_data.Player_data_instance.status.Contains(5))
		{
			moodCandidates.Add(player_data.mood.angry);
		}

		if (player_data.Player_data_instance.status.Contains(2) ||
		    player_data.Player_data_instance.status.Contains(7))
		{
			moodCandidates.Add(player_data.mood.care);
		}

		if (player_data.Player_data_instance.status.Contains(3) ||
		    player_data.Player_data_instance.status.Contains(9))
		{
			moodCandidates.Add(player_data.mood.Sad);
		}

		if (player_data.Player_data_instance.status.Contains(4) ||
		    player_data.Player_data_instance.status.Contains(11))
		{
			moodCandidates.Add(player_data.mood.disappoint);
		}

		if (player_data.Player_data_instance.status.Contains(6) ||
		    player_data.Player_data_instance.status.Contains(13))
		{
			moodCandidates.Add(player_data.mood.calm);
		}

		if (player_data.Player_data_instance.status.Contains(8) ||
		    player_data.Player_data_instance.status.Contains(12))
		{
			moodCandidates.Add(player_data.mood.Joy);
		}
		
		if (player_data.Player_data_instance.status.Contains(15) ||
		    player_data.Player_data_instance.status.Contains(16))
		{
			moodCandidates.Add(player_data.mood.normal);
		}

		if (player_data.Player_data_instance.status.Contains(10) )
		{
			moodCandidates.Add(player_data.mood.yearn);
		}

		if (player_data.Player_data_instance.status.Contains(14) )
		{
			moodCandidates.Add(player_data.mood.excited);
		}
		if (player_data.Player_data_instance.status.Contains(17) )
		{
			moodCandidates.Add(player_data.mood.passion);
		}
		if (player_data.Player_data_instance.status.Contains(18) )
		{
			moodCandidates.Add(player_data.mood.fear);
		}

		// & binds tighter than ||, giving three round and stamina tiers. Example: round 35 with
		// stamina 1500 fails the first tier but passes the second (>= 30 and < 2000), so ill is
		// added.
		if (player_data.Player_data_instance.Round_current >= 20 & player_data.Player_data_instance.Stamination < 100 || player_data.Player_data_instance.Round_current >= 30 & player_data.Player_data_instance.Stamination < 2000 || player_data.Player_data_instance.Round_current >= 40 & player_data.Player_data_instance.Stamination < 3000)
		{
			moodCandidates.Add(player_data.mood.ill);
		}

		// Uses the highest value among all girls; Max from Linq throws if the dictionary is empty.
		if (girlmanager.InstanceGirlmanager.GirlsDictionary.Values.Max() > 40)
		{
			moodCandidates.Add(player_data.mood.loving);
		}

		player_data.Player_data_instance.CurrentMood = moodCandidates.randomItem_inList();
		print("本回合情绪："+player_data.Player_data_instance.CurrentMood );


	}

	public player_data.mood add_moodsByStatus(int statusId)
	{
		int id = ReadXml.GetData("status", statusId).GetInt("mood");
		player_data.mood res = player_data.mood.normal;
		// Only a mood column of 1 changes the result, to excited. Any other value, 0 included,
		// returns normal, because the switch runs only for nonzero ids.
		if (id != 0)
		{
			switch (id)
			{
				
				case 0:
					res =(player_data.mood.disappoint);
					break;
				case 1:
					res =(player_data.mood.excited);
					break;
				
			} 
		}

		return res;
		
		
	}

	void Start()
	{
		instance = this;
		// Only the button setup for the current round runs here, not the full week_start.
		instance.action_week_start(player_data.Player_data_instance.Round_current);
		// Past round 1 the game was continued: week_start opened the systems before the save.
		if (player_data.Player_data_instance.Round_current > 1) instance.system_open(true);
	}

	// Update is called once per frame
	void Update()
	{
	}
}
