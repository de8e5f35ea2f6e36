/*
 * Applies one row of the player_effect table to the game. Effect reads every column into a
 * separate effect_data object, then adds each nonzero stat change to the player_data singleton,
 * clamped at a floor of 0, and logs each change as an email line. It then passes unlock ids to the
 * skill, task, mail, activity and work managers and may set the school name. It ends by sending
 * refresh_ui_data so listeners redraw from the final values. Instance is set in Start, so Effect
 * can only be reached through it after that.
 */
using UnityEngine;

public class effect_data : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start; week_start calls Effect through it when a task fails.
	/// </summary>
	public static effect_data Instance;
	public GameObject Panelmail;
	/// <summary>
	/// Values 1, 2 and 3 pick a school name at the end of Effect; any other value leaves the school
	/// unchanged.
	/// </summary>
	public int Effect_event;
	public int unlock_activity;
	public int close_activity;
	public int exp;
	public int wisdom;
	public int potentiality;
	public int pressure;
	public int parentdream;
	public int IQ;
	public int EQ;
	public int imagination;
	public int memory;
	public int stamination;
	public int charm;
	public int confidence;
	public int cur_mood;
	public int mail_id;
	public int unlock_skill;
	public int unlock_task;
	public int unlock_work;
	public int money;

	//人物性格转换器。
	public void Effect(int effectId,bool isShowPanel=false)
	{
		// Column values go onto a separate object, so applying an effect never writes this
		// component's own fields.
		effect_data data = new effect_data();//进行effect转换的readxml变量初始化。
		// Every block below runs only when its column is nonzero, so a zero column means no
		// change.
		XmlData effectRow = ReadXml.GetData("player_effect", effectId);

		data.Effect_event = effectRow.GetInt("event");//Effect的转换器。
		data.unlock_activity = effectRow.GetInt("unlock_activity");//表示解锁地图的转换器。
		data.close_activity = effectRow.GetInt("close_activity");//表示关闭地图的转换器。
		data.exp = effectRow.GetInt("exp");//经验的转换器。
		data.wisdom = effectRow.GetInt("wisdom");//智力的转换器。
		data.potentiality = effectRow.GetInt("potentiality");//潜能的转换器。
		data.pressure = effectRow.GetInt("pressure");//压力的转换器。
		data.parentdream = effectRow.GetInt("parentdream");//家长期待值的转换器。
		data.IQ = effectRow.GetInt("IQ");//智商的转换器。
		data.EQ = effectRow.GetInt("EQ");//情商的转换器。
		data.imagination = effectRow.GetInt("imagination");//想象的转换器。
		data.memory = effectRow.GetInt("memory");//记忆的转换器。
		data.stamination = effectRow.GetInt("stamination");//体能的转换器。
		data.charm = effectRow.GetInt("charm");//亲和力的转换器。
		data.confidence = effectRow.GetInt("confidence");//自信的转换器。

		data.cur_mood = effectRow.GetInt("cur_mood");//心情的转换器。
		data.mail_id = effectRow.GetInt("mail_id");//邮件的转换器。

		data.unlock_skill = effectRow.GetInt("unlock_skill");//技能解锁的转换器。
		data.unlock_task = effectRow.GetInt("unlock_task");//任务解锁的转换器。
		data.unlock_work = effectRow.GetInt("unlock_work");//兼职解锁的转换器。
		data.money = effectRow.GetInt("money"); //零花钱转换器。
		print(effectId);
		// Each stat follows one pattern: add the signed delta, clamp at 0 with no upper bound,
		// then mail "label:delta". Example: Exp 3 with exp -5 gives -2, clamped to 0, but the mail
		// still shows -5 rather than the -3 actually applied.
		if (data.exp != 0)
		{
			player_data.Player_data_instance.Exp+= data.exp;
			if(player_data.Player_data_instance.Exp <= 0)
			{
				player_data.Player_data_instance.Exp = 0;//最小值为0。
			}
		
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Exp") + ":" + data.exp.ToString() );
		}
		if (data.wisdom != 0)
		{
			player_data.Player_data_instance.Wisdom += data.wisdom;
			if (player_data.Player_data_instance.Wisdom <= 0)
			{
				player_data.Player_data_instance.Wisdom = 0;
				}
            emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Wisdom") + ":" + data.wisdom.ToString());
            // Only wisdom and money open the reward panel, and only when the caller passes
            // isShowPanel true.
            if (isShowPanel)
            {
	            UIManager.instance.ShowRewardPanel(ReadXml.GetString("CommonReward"),data.wisdom,"wisdom");
            }
		}
		if (data.potentiality != 0)
		{
			player_data.Player_data_instance.Potentiality += data.potentiality;
			if (player_data.Player_data_instance.Potentiality <= 0)
			{
				player_data.Player_data_instance.Potentiality = 0;
			}
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Potentiality") + ":" + data.potentiality.ToString());

		}
		if (data.pressure != 0)
		{
			player_data.Player_data_instance.Pressure += data.pressure;
			if(player_data.Player_data_instance.Pressure<=0)
			{
				player_data.Player_data_instance.Pressure = 0;
                                        }
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Pressure") + ":" + data.pressure.ToString());
			print(data.pressure);
		}
		if (data.parentdream != 0)
		{
			player_data.Player_data_instance.Parentdream += data.parentdream;
			if (player_data.Player_data_instance.Parentdream <= 0)
			{
				player_data.Player_data_instance.Parentdream = 0;
			}
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Parentdream") + ":" + data.parentdream.ToString());
			print(data.parentdream);
		}
		if (data.IQ != 0)
		{
			player_data.Player_data_instance.Iq += data.IQ;
			if(player_data.Player_data_instance.Iq <= 0)
			{
				player_data.Player_data_instance.Iq = 0;
			}
		
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("IQ") + ":" + data.IQ.ToString() );
		}
		if (data.EQ != 0)
		{
			player_data.Player_data_instance.Eq +=  data.EQ ;
			if(player_data.Player_data_instance.Eq <= 0)
			{
				player_data.Player_data_instance.Eq = 0;
			}
		
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("EQ") + ":" + data.EQ.ToString() );
		}
		if (data.imagination != 0)
		{
			player_data.Player_data_instance.Imagination +=  data.imagination ;
			if(player_data.Player_data_instance.Imagination <= 0)
			{
				player_data.Player_data_instance.Imagination = 0;
			}
		
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Imagination") + ":" + data.imagination.ToString() );
		}
		if (data.memory != 0)
		{
			player_data.Player_data_instance.Memory +=  data.memory ;
			if (player_data.Player_data_instance.Memory <= 0)
			{
				player_data.Player_data_instance.Memory = 0;
			}
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Memory") + ":" + data.memory.ToString());
			
		}
		if (data.stamination != 0)
		{
			player_data.Player_data_instance.Stamination += data.stamination;
			if (player_data.Player_data_instance.Stamination <= 0)
			{
				player_data.Player_data_instance.Stamination = 0;
			}
			emailbox.InstanceEmailbox.Addemail("体能" + ":" + data.stamination.ToString());

		}
		if (data.charm != 0)
		{
			player_data.Player_data_instance.Charm +=  data.charm ;
			if (player_data.Player_data_instance.Charm <= 0)
			{
				player_data.Player_data_instance.Charm = 0;
			}
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Charm") + ":" + data.charm.ToString());
		}
		if (data.confidence != 0)
		{
			player_data.Player_data_instance.Confidence +=  data.confidence ;
			if (player_data.Player_data_instance.Confidence <= 0)
			{
				player_data.Player_data_instance.Confidence = 0;
			}
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Confidence") + ":" + data.confidence.ToString());
		}

		if (data.cur_mood != 0)
		{
			print("还没做转换心情的");
		}


		if (data.unlock_skill != 0)
		{
			skill_manager.InstanceManager.unlock_skill(data.unlock_skill);
			}

		if (data.unlock_task != 0)
		{
			task_manager.InstanceManager.add_task(data.unlock_task);
			}
		// A task or skill that opens sends its mail: stacked, and the mail panel shows it.
		if (data.mail_id != 0)
		{
			// The mail is queued before show_mail is called, so the panel opens with the new mail
			// already in it.
			mail_manager.InstanceManager.add_mail(data.mail_id);
			mail_manager.InstanceManager.show_mail();
		}
		if (data.unlock_activity != 0)
		{
			// Opening runs before closing, so a row that names the same id in both columns adds
			// that activity and then removes it.
			activity_manager_daily.instance.add_activity(data.unlock_activity);
		}
		if (data.close_activity != 0)
		{
			activity_manager_daily.instance.remove_activity(data.close_activity);
		}
		if (data.unlock_work != 0)
		{ if (!workmanager.InstanceWorkmanager.MyworkInts.Contains(data.unlock_work))
			{
				workmanager.InstanceWorkmanager.MyworkInts.Add(data.unlock_work);
				// Before work_open_round the work is recorded silently; from that round on, a tip
				// names it, using the work table's name column.
				if (player_data.Player_data_instance.Round_current >= player_data.work_open_round)
				{
                    TipsManager.instance.AddTips(ReadXml.GetString("NewWork") + ReadXml.GetData("work", data.unlock_work).GetString("name"), 1);}
			}	
		}
		if (data.money != 0)
		{
			// Money uses the same floor of 0, so a large cost empties the pocket money instead of
			// going negative.
			player_data.Player_data_instance.Money += data.money;
			if (player_data.Player_data_instance.Money <= 0)
			{
				player_data.Player_data_instance.Money = 0;//零花钱最小值为0。
			}
		       
			emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("PocketMoney") + ":" + data.money.ToString());
            if (isShowPanel)
            {
	            UIManager.instance.ShowRewardPanel(ReadXml.GetString("CommonReward"),data.money,"money");
            }
		}

		switch (data.Effect_event)
		{
			case 1:
				player_data.Player_data_instance.school = ReadXml.GetString("GoodXiaoxue");
				break;
			case 2:
				player_data.Player_data_instance.school = ReadXml.GetString("GoodZhongxue");
				break;
			case 3:
				player_data.Player_data_instance.school = ReadXml.GetString("GoodGaozhong");
				break;
				
		}

		// Sent once, after all changes, so the UI refreshes a single time per effect.
		MessageCenter.sendMessage("refresh_ui_data", null);
	}

	
	// Use this for initialization
	void Start()
	{
		// Until this runs, Instance is null and calls to Effect through it fail.
		Instance = this;
		
        }
	
	// Update is called once per frame
	void Update()
	{

	}

	
}
