/*
 * Handles one task read from the "task" table, used in two ways: as a data object created with new
 * and held in task_manager.TaskDictionary, and as the component on a task list item, where
 * create_data fills in the UI. A task is met when the skill value_para has been learned
 * (value_type 0), or else when the player stat chosen by value_type reaches value_para. refresh
 * turns that test into the button state and label, and the button's interactable flag serves as
 * isComplete for task_manager.ShowCue. complete_task plays an effect, applies reward_effect and
 * removes the entry; islose applies lose_effect once the current round reaches overweek.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class task : MonoBehaviour
{		//对应表格数据
		/// <summary>
		/// These fields mirror the columns read in InitData.
		/// </summary>
		public  int id;
		public  string name;
		public  string desc;
		public  int type;
		public  int value_type;
		public  int value_para;
		public  int skill_Id;
		public  int duration;
		public  int lose_effect;
		public  int reward_effect;
		public  int open_effect;
        private string paraName;
		/// <summary>
		/// Current value of the stat chosen by value_type, set by aimvalue_type; it is 0 for skill
		/// tasks.
		/// </summary>
		public float aim_value;
		/// <summary>
		/// Deadline round, compared with Round_current in islose. It stays 0 for data objects whose
		/// duration is 0.
		/// </summary>
		public int overweek;
        public string valuetype_string;
		public GameObject EffectGameObject;
		private Button button ;
		private Text buttonText ;
        /// <summary>
        /// Reads the button's interactable flag, which refresh and SetComplete keep in step with
        /// whether the requirement is met. It is false whenever button is unset.
        /// </summary>
        public bool isComplete
        {
            get
            {
				if (button)
                    return  button.interactable;
                return false;
            }

        }
	/// <summary>
	/// Treats duration as the deadline round, so duration 12 gives overweek 12.
	/// </summary>
	public task(int task_id) {
		InitData(task_id);
		if(duration!=0)
		{
			overweek=duration;
		}
	}
		private void Awake() {
			// create_data and refresh use these, so Awake must run before either of them.
			button = transform.Find("Button").GetComponent<Button>();
			buttonText = transform.Find("Button/Text").GetComponent<Text>();
		}
		void InitData(int task_id) { //初始化需求数据

            id =task_id;
			XmlData data = ReadXml.GetData("task",task_id);
            name = data.GetString("name");
            desc = data.GetString("desc");
            type = data.GetInt("type");
			value_type=data.GetInt("value_type");
			value_para=data.GetInt("value_para");
			skill_Id=data.GetInt("skill_Id");
			duration=data.GetInt("duration");
			lose_effect=data.GetInt("lose_effect");
			reward_effect=data.GetInt("reward_effect");
			open_effect=data.GetInt("open_effect");


		}


		/// <summary>
		/// Fills in a list item. The id must already be in TaskDictionary, because overweek is
		/// copied from that entry so the item shows the same deadline as the stored task.
		/// </summary>
		public void create_data(int task_id)
		{
			InitData(task_id);
			gameObject.name=task_id.ToString();
			aimvalue_type();
			if(duration!=0)
			{
				overweek=task_manager.InstanceManager.TaskDictionary[id].overweek;
			}

			gameObject.transform.Find("name").GetComponent<Text>().text=name;
			gameObject.transform.Find("desc").GetComponent<Text>().text=desc;
            // Shows the rounds left: overweek 12 at round 10 shows 2.
            gameObject.transform.Find("time/Text").GetComponent<Text>().text=(overweek-player_data.Player_data_instance.Round_current).ToString()+"回合";
			// These labels only last until the refresh call at the end, which rewrites the label
			// and the button state.
			if(value_type==0)
			{
				buttonText.text=valuetype_string+paraName;
				if(id==1006)
				{
                    buttonText.text = "结局大考";
				}
			}
		  	if(value_type !=0)
			{
				buttonText.text=valuetype_string+aim_value.ToString()+"/"+value_para.ToString();
			}

            //检查一下有没有完成
            refresh();


		}
		/// <summary>
		/// Runs for each shown item when task_manager receives a refresh message. aim_value is
		/// re-read between the two refresh calls, so the second call judges the current stat.
		/// </summary>
		public void update_value(keyValueUpdate keyValue)
		{
            refresh();
			
			aimvalue_type();
			if(value_type==0)
			{
              
				buttonText.text=valuetype_string+paraName;
				if(id==1006)
				{
                    buttonText.text = "结局大考";
				}
			}
		  	if(value_type !=0)
			{
				buttonText.text=valuetype_string+aim_value.ToString()+"/"+value_para.ToString();
			}
            gameObject.transform.Find("time/Text").GetComponent<Text>().text = (overweek - player_data.Player_data_instance.Round_current).ToString()+"回合";
            refresh();
        }
		/// <summary>
		/// Maps value_type 0 to 9 to a label prefix and the matching player stat. Any other value
		/// leaves both fields as they were.
		/// </summary>
		public void aimvalue_type() {
			switch (value_type)
			{
				case 0:
					valuetype_string="需习得：";
					aim_value=0;
					break;
                case 1:
                    aim_value = player_data.Player_data_instance.Potentiality;
                    valuetype_string = "行动力：";
                    break;
                case 2:
                    aim_value = player_data.Player_data_instance.Pressure;
                    valuetype_string = "压力：";
                    break;
                case 3:
                    aim_value = player_data.Player_data_instance.Iq;
                    valuetype_string = "智商：";
                    break;
                case 4:
                    aim_value = player_data.Player_data_instance.Eq;
                    valuetype_string = "情商：";
                    break;
                case 5:
                    aim_value = player_data.Player_data_instance.Imagination;
                    valuetype_string = "想象力：";
                    break;
                case 6:
                    aim_value = player_data.Player_data_instance.Memory;
                    valuetype_string = "记忆力：";
                    break;
                case 7:
                    aim_value = player_data.Player_data_instance.Stamination;
                    valuetype_string = "体魄：";
                    break;
                case 8:
                    aim_value = player_data.Player_data_instance.Charm;
                    valuetype_string = "魅力：";
                    break;
                case 9:
                    aim_value = player_data.Player_data_instance.Confidence;
                    valuetype_string = "自信：";
                    break;

            }
		}
		
		//就是完成了
		void SetComplete() {
			// Enabling the button is what makes isComplete true. The cue is forced on so that a
			// completed task is noticed.
			button.interactable=true;
            buttonText.text = "完成";
            task_manager.InstanceManager.ShowCue(true);
        } 
		//更新需求app状态
		public void refresh() {
			// The first pass sets the button state from the requirement.
			if (value_type==0)
			{
				if (skill_manager.InstanceManager.LearnedDictionary.ContainsKey(value_para))
				{

					SetComplete();
				}
				else
				{
					button.interactable=false;
				}
			}
			else
            {
                if (aim_value >= value_para)
                {
                    SetComplete();

                }
                else
                {
                    button.interactable = false;
                }
            }
			

			// The second pass writes the label, then calls SetComplete again so a met requirement
			// ends with the completed label instead of progress text. For example, value_type 3,
			// value_para 120 and Iq 100 leave "100/120" after the prefix with a disabled button;
			// Iq 130 ends on the completed label.
			if(value_type==0)
			{
				// Skill tasks show the skill name from row value_para of the "skill" table, and id
				// 1006 gets a fixed label instead.
				buttonText.text=valuetype_string+ReadXml.GetData("skill",value_para).GetString("name");
				if(id==1006)
				{
                    buttonText.text = "结局大考";
				}  
				if (skill_manager.InstanceManager.LearnedDictionary.ContainsKey(value_para))
				{
					SetComplete();
				} 
			}
			if(value_type !=0)
			{
				buttonText.text=valuetype_string+aim_value.ToString()+"/"+value_para.ToString();
				if(aim_value>=value_para)
				{
					SetComplete();
				}
			}

		}
		//需求完成时调用
		public void complete_task() {
			// Checks the requirement again before paying out. If it is unmet, only the count and
			// cue updates below run.
			if (value_type==0)
			{
				if (skill_manager.InstanceManager.LearnedDictionary.ContainsKey(value_para))
				{
					StartCoroutine(effectEnumerator());
                    tips_property_manager.instance.show_complete_task2(this);
                }
				else
				{
                    //需求没有完成，按钮不触发，应该是不会调用到
                }
			}
			else
			{
                if (aim_value >= value_para)
                {
                    StartCoroutine(effectEnumerator());
                    tips_property_manager.instance.show_complete_task2(this);
                }
                else
                {
                    //需求没有完成，按钮不触发，应该是不会调用到
                }
            }
            // StartCoroutine has already run effectEnumerator up to its first yield, so the entry
            // is gone from TaskDictionary when the count is recalculated. This item stays in
            // TaskGameObject until its OnDestroy, so its own completed state still counts in
            // ShowCue.
            task_manager.InstanceManager.showcount();
            task_manager.InstanceManager.ShowCue();
		}
		//需求完成时的效果
		private  IEnumerator effectEnumerator(){
            // The effect is parented four levels up, outside this item, so destroying the item
            // does not destroy the effect.
            GameObject task_complete = Instantiate(EffectGameObject, gameObject.transform.position, Quaternion.identity, this.transform.parent.parent.parent.parent);
            task_complete.SetActive(false);
            // Switching it off and on again re-runs the effect's OnDisable and OnEnable.
            task_complete.SetActive(true);
			audio_manager.InstanceAudioManager.PlayAudio("task_complete");

            task_complete.GetComponent<RectTransform>().position = gameObject.GetComponent<RectTransform>().position;
            // Plays the "play" animation once on track 0.
            task_complete.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "play", false);
            emailbox.InstanceEmailbox.Addemail("完成了父母的期望：" + name.ToString());
            // The event name is the TaskComplete prefix followed by the id.
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent(begin_analytic.TaskComplete + id);

            effect_data.Instance.Effect(reward_effect);

			// This removal happens before the first yield, so it takes effect within the
			// complete_task call.
			task_manager.InstanceManager.TaskDictionary.Remove(id);
			print(Time.realtimeSinceStartup);
			// Both the item and the effect are destroyed 1.27 s later; the wait below only delays
			// the second timestamp print.
			Destroy(gameObject,1.27f);
            Destroy(task_complete.gameObject, 1.27f);
            yield return new WaitForSeconds(1.27f);
			print(Time.realtimeSinceStartup);
            

        }
		//判断需求是否失败
		public  void islose(){
			// Tasks with duration 0 never fail. Others fail at or after the deadline round:
			// overweek 12 fails from round 12.
			if(player_data.Player_data_instance.Round_current>=overweek&&duration!=0)
			{
                // Applies lose_effect. remove_task then drops the data entry, and also the list
                // item when the list is shown.
                effect_data.Instance.Effect(lose_effect);

                print("task is lose :"+name);
                //这里给出失败的后果，就是执行对参数的修改
                task_manager.InstanceManager.remove_task(id); 
			}
		}

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
        }
		void OnDisable() {}

        void OnEnable()
        {

        }

        void OnDestroy()
        {
            // Stops task_manager from visiting this item in refreshui and ShowCue once it is gone.
            task_manager.InstanceManager.TaskGameObject.Remove(this.gameObject);
        }
    }
