/*
 * skill is the list entry for one learnable skill loaded from the "skill" table, and skill_manager
 * holds the current save's unlocked and learned skills. An entry's wisdom price is the table cost
 * times get_selfvalue, capped at min_need_wisdom. It is recomputed on each "refresh_ui_data"
 * broadcast while the skill page is open. Learning pays that price, then the skill moves from
 * UnlockDictionary to LearnedDictionary and grants its reward and subject points. One second later
 * its trick, if any, is added and the entry is destroyed. Both dictionaries are rebuilt lazily
 * from the saved record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class skill : MonoBehaviour
{

	public int id;
	public string name;
	public int type;
	public int end_type;
	public int order;
	public int need_exp;
    public int need_wisdom;
    /// <summary>
    /// Static and shared by every skill: it caps both the scaling factor in get_selfvalue and the
    /// final price.
    /// </summary>
    static public int min_need_wisdom = 999;
	public int value;
	public int IQ;
	public int EQ;
	public int imagination;
	public int memory;
	public int stamination;
	public int charm;
	public int confidence;
    public int unlock_skill;
    public int reward_id;
    public int task_open;
	public string desc;
	public int trick;
	public int math;
	public int chinese;
	public int english;
	public int Liberalarts;
	public int science;
    public int process;
    public int learn_chat;
    public int need_week;
    public int remain_week;
    public bool islearning;
    public int forever_need_wisdom;
    public List<Sprite> IconSprites;
    public GameObject SpriteGameObject;

    GameObject buttonGameObject;
    Text buttonText;
    Button button;
    public GameObject EffectGraphic;

    /// <summary>
    /// finishskillEnumerator calls this repeatedly just to read single columns such as math or
    /// trick from the table row.
    /// </summary>
    public static skill create(int skill_id)
	{
		skill curSkill = new skill();
		InitData(curSkill,skill_id);
        // This is the raw table cost capped at min_need_wisdom, with no stat scaling; only
        // create_data and update_value apply get_selfvalue.
        curSkill.need_wisdom = Mathf.Min(Mathf.CeilToInt(curSkill.forever_need_wisdom),min_need_wisdom);
        return curSkill;
	}

    static void InitData(skill curSkill, int skill_id)
	{
        XmlData skilldata = ReadXml.GetData("skill", skill_id);
		curSkill.id = skill_id;
		curSkill.name= skilldata.GetString("name");
		curSkill.type= skilldata.GetInt("type");
		curSkill.end_type = skilldata.GetInt("end_type");
		curSkill.order = skilldata.GetInt("order");
		curSkill.need_exp = skilldata.GetInt("need_exp");
		curSkill.need_wisdom = skilldata.GetInt("need_wisdom");
		curSkill.value = skilldata.GetInt("value");
		curSkill.IQ = skilldata.GetInt("IQ");
		curSkill.EQ = skilldata.GetInt("EQ");
		curSkill.imagination = skilldata.GetInt("imagination");
		curSkill.memory = skilldata.GetInt("memory");
		curSkill.stamination = skilldata.GetInt("stamination");
		curSkill.charm = skilldata.GetInt("charm");
		curSkill.confidence = skilldata.GetInt("confidence");
		curSkill.unlock_skill = skilldata.GetInt("unlock_skill");
        curSkill.reward_id = skilldata.GetInt("reward_id");
        curSkill.task_open = skilldata.GetInt("task_open");
		curSkill.desc = skilldata.GetString("desc");
		curSkill.trick = skilldata.GetInt("trick");
		curSkill.math = skilldata.GetInt("math");
		curSkill.chinese = skilldata.GetInt("chinese");
		curSkill.english = skilldata.GetInt("english");
		curSkill.Liberalarts = skilldata.GetInt("Liberalarts");
		curSkill.science	= skilldata.GetInt("science");
        curSkill.process = skilldata.GetInt("process");
		// Keeps the unscaled table cost, because need_wisdom is later overwritten with the scaled
		// price.
		curSkill.forever_need_wisdom = skilldata.GetInt("need_wisdom");
        curSkill.learn_chat = skilldata.GetInt("learn_chat");
    }

    public void create_data(int id)
	{
		InitData(this, id);

        // Example: table cost 10 with get_selfvalue 4.595 gives CeilToInt(45.95) = 46, which is
        // under the cap of 999. The button below is enabled only while the player's Wisdom is at
        // least this price.
        need_wisdom = Mathf.Min(Mathf.CeilToInt(ReadXml.GetData("skill", id).GetInt("need_wisdom") * get_selfvalue()),min_need_wisdom);
		gameObject.name = id.ToString();
		transform.Find("name").GetComponent<Text>().text = name;

        // buttonText and button are cached in Awake, which Unity runs during Instantiate for an
        // active object, so they are set before create_data is called on a fresh entry.
        buttonText.text = need_wisdom.ToString();
        button.interactable = (need_wisdom <= player_data.Player_data_instance.Wisdom);

        showicon();

        image_update(process, transform.Find("Image").GetComponent<Image>());

        if(order > 7) gameObject.GetComponent<Image>().color = new Color(0.6f,1f,1f,1);
    }
    /// <summary>
    /// The icon is picked through the "lifeprocess" table row of the given process, whose Image
    /// column names a sprite under UI/Main_ui/icon/.
    /// </summary>
    public static void image_update(int process, Image myImage)
    {
        string spritePath = ReadXml.GetData("lifeprocess", process).GetString("Image");

        myImage.sprite = Resources.Load("UI/Main_ui/icon/" + spritePath, typeof(Sprite)) as Sprite;
    }

    void addicon(string path)
	{
		var iconObject=Instantiate(SpriteGameObject,gameObject.transform.Find("Panel_icon").gameObject.transform);
		Sprite img = new Sprite();
		iconObject.GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        iconObject.GetComponent<RectTransform>().sizeDelta = new Vector3(1, 1, 1);
	}
	/// <summary>
	/// Only flags equal to 1 add a coloured label, in the fixed order IQ, EQ, imagination, memory,
	/// stamination, charm, confidence.
	/// </summary>
	public void showicon()
	{
		string statsText = string.Empty;
		if(IQ == 1)
        {
            statsText += "<color=#9fd121>智商</color>";
        }
		if (EQ == 1)
        {
            statsText += " <color=#fd5b5b>情商</color> ";
        }
		if (imagination == 1)
        {
            statsText += " <color=#ff64f6>想象力</color> ";
		}
		if (memory == 1)
        {
            statsText += " <color=#ffe400>记忆力</color> ";
        }
		if (stamination == 1)
        {
            statsText += " <color=#3cd8fa>体魄</color> ";
        }
		if (charm == 1)
        {
            statsText += " <color=#f6d09e>魅力</color> ";
        }
		if (confidence == 1)
        {
            statsText += " <color=#EB7350>自信</color> ";
        }
        gameObject.transform.Find("Text").GetComponent<Text>().text=statsText;
		
	}

    /// <summary>
    /// selfvalue is 1 plus the player's stat for each flag equal to 1, floored at 1. The factor is
    /// (value / selfvalue) raised to 2.2, then clamped to the range from 1 to min_need_wisdom.
    /// Example: value 20 with only IQ flagged and player Iq 9 gives selfvalue 10, a ratio of 2 and
    /// a factor of about 4.595. Once selfvalue reaches value, the factor drops to the floor of 1
    /// and the price equals the table cost.
    /// </summary>
    public float get_selfvalue()
    {
        float selfvalue = 1f;
        if(IQ == 1)
        {
            selfvalue += player_data.Player_data_instance.Iq;
        }

        if (EQ == 1)
        {
            selfvalue += player_data.Player_data_instance.Eq;
        }

        if (imagination == 1)
        {
            selfvalue += player_data.Player_data_instance.Imagination;
        }

        if (memory == 1)
        {
            selfvalue += player_data.Player_data_instance.Memory;
        }

        if (stamination == 1)
        {
            selfvalue += player_data.Player_data_instance.Stamination;
        }

        if (charm == 1)
        {
            selfvalue += player_data.Player_data_instance.Charm;
        }

        if (confidence == 1)
        {
            selfvalue += player_data.Player_data_instance.Confidence;
        }
        selfvalue = Mathf.Max(1f,selfvalue);
        return Mathf.Min(skill.min_need_wisdom, Mathf.Max(1f, Mathf.Pow(this.value / selfvalue, 2.2f)));

    }



    public void use_button()
    {

        learnstart();

    }

    /// <summary>
    /// The price is checked against Wisdom and deducted before finish_skill starts the coroutine,
    /// only while the skill is still in UnlockDictionary, so a second press pays nothing.
    /// </summary>
    public void learnstart()
	{
		// Returns silently for a skill that is no longer unlocked, which is what makes a second
		// press free.
		if (!skill_manager.InstanceManager.UnlockDictionary.ContainsKey(this.id)) return;
		if (need_wisdom <= player_data.Player_data_instance.Wisdom) {
			gameObject.transform.Find ("Button").gameObject.transform.Find("Text").gameObject.SetActive(false);

            player_data.Player_data_instance.Wisdom -= need_wisdom;

			GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.SkillLearn+id);

            finish_skill (this.id);
			// Runs after finish_skill returns, by which time the coroutine has already moved the
			// skill into LearnedDictionary.
			lifeprocess_manager.InstanceLifeprocessManager.Addprocess (this.process);

		} else {
			emailbox.InstanceEmailbox.Addemail("悟性不足，目前无法学习！");
		}
	}



    public void remove_item()
	{
		if (transform.parent.gameObject.activeSelf) {

			// The entry is destroyed only while its list is active; the count badge is refreshed
			// either way.
			DestroyObject (gameObject);
		}
		//背包图标上的数量
		skill_manager.InstanceManager.showcount ();
	}
    /// <summary>
    /// StartCoroutine runs the enumerator synchronously up to its first yield. The reward, the
    /// dictionary move and the UI changes therefore happen before show_complete_skill2 is called.
    /// </summary>
    public void finish_skill(int id)
    {
       StartCoroutine(finishskillEnumerator());
       tips_property_manager.instance.show_complete_skill2(this);
    }

    IEnumerator finishskillEnumerator()
    {
        // Guards against a second run for the same skill; once it has been removed from
        // UnlockDictionary the coroutine only prints a message.
        if (skill_manager.InstanceManager.UnlockDictionary.ContainsKey(this.id))
        {
            //获得奖励
            //从unlock列表里删除
            //加入learned列表里
            //播放新技能音效
            effect_data.Instance.Effect(skill_manager.InstanceManager.UnlockDictionary[this.id].reward_id);
            skill_manager.InstanceManager.UnlockDictionary.Remove(this.id);

            tips_property_manager.instance.hangOverTipsclose();

            // Each subject bonus is added only when its column is non-zero, for example a math
            // column of 3 raises the player's math by 3.
            if (skill.create(this.id).math !=0)
            {
                player_data.Player_data_instance.math += skill.create(this.id).math;
            }

            if (skill.create(this.id).chinese != 0)
            {
                player_data.Player_data_instance.chinese += skill.create(this.id).chinese;
            }

            if (skill.create(this.id).english != 0)
            {
                player_data.Player_data_instance.english += skill.create(this.id).english;
            }


            if (skill.create(this.id).Liberalarts != 0)
            {
                player_data.Player_data_instance.Liberalarts += skill.create(this.id).Liberalarts;
            }

            if (skill.create(this.id).science != 0)
            {
                player_data.Player_data_instance.science += skill.create(this.id).science;
            }

            skill_manager.InstanceManager.LearnedDictionary.Add(this.id, skill.create(this.id));
            emailbox.InstanceEmailbox.Addemail("已学会：" + this.name );

            audio_manager.InstanceAudioManager.PlayAudio("learn_skill");

            // The broadcast lets the other entries recompute their buttons against the reduced
            // Wisdom. This entry then stops listening because it is about to be destroyed.
            MessageCenter.sendMessage("refresh_ui_data");
            MessageCenter.RemoveMsgListener("refresh_ui_data", update_value);

            buttonGameObject.GetComponent<Image>().sprite = buttonGameObject.GetComponent<skill_button>().imageup;
            buttonGameObject.transform.DOScale(new Vector3(1, 1, 1), 0);

            buttonText.gameObject.SetActive(false);

            if (this.learn_chat != 0)
            {

                chat_manager.InstanceChatManager.start_chat(this.learn_chat);
            }


            var effectGameObject = Instantiate(EffectGraphic,this.gameObject.transform.position, Quaternion.identity,this.gameObject.transform);
            effectGameObject.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "play", false);

            // A single one-second wait, so the effect animation plays before the trick is granted
            // and the entry is destroyed.
            for (int i = 0; i < 1; i++)
            {
                yield return new WaitForSeconds(1);
            }

            //获取新技能
            int trickid = skill.create(this.id).trick;

            // The trick is granted only while its maxround is above the current round: with
            // maxround 10 it is given on round 9 but not on round 10.
            if (trickid != 0 && global::trick.create(trickid).maxround > player_data.Player_data_instance.Round_current)
            {
                trick_manager.InstanceManager.LearnedTricks.Add(trickid, global::trick.create(trickid));
                //GA 分析
                GameAnalyticsSDK.GameAnalytics.NewDesignEvent(begin_analytic.TrickGet+trickid);

                trick_manager.InstanceManager.showcue();
                trick_manager.InstanceManager.trick_sort();
                MessageCenter.sendMessage("trick_list_init");

                TipsManager.instance.AddTips("获得了新的特长：" + global::trick.create(trickid).name,1);
            }

            // Destroy is deferred to the end of the frame; showcount after it reflects the skill
            // already removed from UnlockDictionary.
            Destroy(this.gameObject);
            tips_property_manager.instance.hangOverTipsclose();
            skill_manager.InstanceManager.showcount();
        }
        else
            print("移除时，发现本身没有这个技能" + this.id);
    }

   
    void Start()
    {
        this.update_value();
    }

    /// <summary>
    /// Registration happens in OnEnable and removal in OnDisable, so a re-enabled item registers
    /// again; Start only refreshes it once.
    /// </summary>
    void Awake()
    {
        // These cached references are used by create_data and update_value, so both depend on
        // Awake having run first.
        buttonGameObject = transform.Find("Button").gameObject;
        button = buttonGameObject.GetComponent<Button>();
        buttonText = buttonGameObject.transform.Find("Text").GetComponent<Text>();

        ScrollRectListener scrollRectListener = ScrollRectListener.GetGameobject(gameObject);
        // Hands the grandparent ScrollRect to the listener so that the list still scrolls while
        // dragging over this entry.
        scrollRectListener.SetScrollRect(transform.parent.parent.GetComponent<ScrollRect>());

        EventTriggerListener.Get(gameObject).onEnter = OnEnter;
        EventTriggerListener.Get(gameObject).onExit = OnExit;
    }
    void OnEnable()
    {
        MessageCenter.AddMsgListener("refresh_ui_data", update_value);
    }
    void OnDisable()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", update_value);
    }

    //消息接受的统一结构
    void update_value(keyValueUpdate kv)
    {
        update_value();
    }

    public void update_value()
	{
		//only refresh_data if this page is on
		if(item_manager_skill.InstanceItemManagerSkill.gameObject.activeSelf)
		{
            // Recomputes from the table cost on every broadcast, so a change in player stats
            // changes the price. When the skill page is inactive, nothing is updated and the value
            // stays stale until the next refresh.
            need_wisdom = Mathf.Min(min_need_wisdom, Mathf.CeilToInt((float)ReadXml.GetData("skill", id).GetInt("need_wisdom") * get_selfvalue()));
            buttonText.text = need_wisdom.ToString();

            // Writes interactable only when the result differs from the current state.
            if (button.interactable != (need_wisdom <= player_data.Player_data_instance.Wisdom))
            {
                button.interactable = (need_wisdom <= player_data.Player_data_instance.Wisdom);
            }
		}
	}

    void OnEnter(GameObject go)
	{
        Vector3 tipsPos = new Vector3(470, gameObject.transform.GetComponent<RectTransform>().anchoredPosition.y , 0);

        // Shows the skill's name and description at a fixed tooltip position; OnExit closes it.
        tips_property_manager.instance.hangOverTipsShow(this.name, this.desc, new Vector3(462,386,0)); 
	}

	void OnExit(GameObject go)
	{
        tips_property_manager.instance.hangOverTipsclose();
	}

}

public class skill_manager : MonoBehaviour {
	private static skill_manager instanceManager;

	private SerializableDictionary<int,skill> learnedDictionary;
    private SerializableDictionary<int, skill> unlockDictionary;

    public GameObject itemobj;
    public GameObject ItemlistGameObject;

    /// <summary>
    /// The first read rebuilds the unlocked skills from the saved record's UnlockskillList, or
    /// starts empty if that list is empty. LearnedDictionary below follows the same pattern with
    /// LearnedskillList.
    /// </summary>
    public SerializableDictionary<int,skill> UnlockDictionary
    {
        get
        {
            if(unlockDictionary == null)
            {
                if(record_manager.InstanceManagerRecord.CurrentRecord.UnlockskillList.Count != 0)
                {
                    unlockDictionary = new SerializableDictionary<int, skill>();
                    foreach (var item in record_manager.InstanceManagerRecord.CurrentRecord.UnlockskillList)
                    {
                        unlockDictionary.Add(item, skill.create(item));
                    }
                }
                else
                {
                    unlockDictionary = new SerializableDictionary<int, skill>();
                }
            }
            return unlockDictionary;

        }
        set
        {
            unlockDictionary = value;
        }
    }
    public SerializableDictionary<int,skill> LearnedDictionary
	{
		get{
            if(learnedDictionary == null)
            {
                if (record_manager.InstanceManagerRecord.CurrentRecord.LearnedskillList.Count != 0)
                {
                    learnedDictionary = new SerializableDictionary<int, skill>();
                    foreach (var item in record_manager.InstanceManagerRecord.CurrentRecord.LearnedskillList)
                    {
                        learnedDictionary.Add(item, skill.create(item));
                    }
                }
                else
                {
                    learnedDictionary = new SerializableDictionary<int, skill>();
                }
            }
            return learnedDictionary;
		}
		// Replacing the learned set also refreshes the count badge, which itself depends only on
		// UnlockDictionary.
		set
		{
			learnedDictionary = value;
            showcount();
        }
	}
    public static skill_manager InstanceManager
	{
		get{
			if (instanceManager == null ) {

				instanceManager = new skill_manager ();
			}
			return instanceManager;
		}
		set
		{
			instanceManager = value;
		}
	}

	/// <summary>
	/// A duplicate id is ignored. With is_addlifeprocess true, the id is queued in the life
	/// process's Skill_open_list; otherwise a tip is shown at once. If the learn list is visible,
	/// the entry is created and the list is re-run through item_list; otherwise the cue marker on
	/// the learn toggle is shown instead.
	/// </summary>
	public void unlock_skill(int id,bool is_addlifeprocess=true)
	{
        if (UnlockDictionary.ContainsKey(id)) return;
        UnlockDictionary.Add(id, skill.create(id));

        if (is_addlifeprocess)
        {
            lifeprocess_manager.InstanceLifeprocessManager.Skill_open_list.Add(id);
        }
        else
        {
            TipsManager.instance.AddTips("可学习新技能：" + skill.create(id).name, 2);
        }

        this.showcount();
        if (ItemlistGameObject.gameObject.activeSelf)
        {
            item_manager_skill.InstanceItemManagerSkill.create_item(id);
            print(111111);
			item_manager_skill.InstanceItemManagerSkill.item_list ();
        }
        else
        {
            showcue();
        }
    }

    public void showcount()
	{
        GameObject countGameObject = gameObject.transform.Find("Toggle_learn").transform.Find("count").gameObject;

        // The badge is visible exactly while at least one skill is unlocked but not yet learned.
        if (UnlockDictionary.Count > 0)
        {
            countGameObject.SetActive(true);
        }
        else
        {
            countGameObject.SetActive(false);
        }

    }
    public void showcue()
    {
        itemobj.SetActive(true);
    }

    public void offcue()
    {
        itemobj.SetActive(false);
    }
	// Use this for initialization
	void Start () {
		// Sets the singleton and finds the cue and list objects by fixed child paths; showcount,
		// showcue and unlock_skill all rely on these being found.
		InstanceManager = this;

        itemobj = gameObject.transform.Find("Toggle_learn").transform.Find("cue").gameObject;
        ItemlistGameObject = gameObject.transform.Find("mask").gameObject.transform.Find("learn").transform.Find("list_learn").gameObject;
		showcount();

    }

	void refreshui(keyValueUpdate kv)
	{
		showcount ();
	}

}
