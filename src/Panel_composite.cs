/*
 * Runs the composition contest minigame as a chain of chats and text tweens. init plays an intro
 * once, mytalk reveals the contest title, and the player then picks a theme and a style, each from
 * three random buttons; both picks set four per-stat rates. writingEnumerator then ticks 400
 * times, raising stats by chance through add_value and sometimes spawning clickable inspirations
 * that add larger bonuses through get_inspiration. When writing ends, reward sums the stats into a
 * score, maps it to a prize rank and adds Wisdom. Each step starts from the previous step's
 * callback, so the rates and stats it reads are already set.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Panel_composite : MonoBehaviour
{
	public Text MyText;

	public Text SkillText;

	public Text LogicText;

	public Text imaginationText;

	public Text conceptionText;

	public GameObject ButtonListGameObject;

	public GameObject ChooseGameObject;

	public GameObject TitleGameObject;

	public GameObject InspirationGameObject;

	public GameObject ListGameObject;

	public GameObject AddvalueGameObject;

	/// <summary>
	/// Row of the composition_title table that gives the contest title and the four base rates.
	/// </summary>
	public int id;

	private int logic;

	private int imagination;

	private int conception;

	private int skill;

	/// <summary>
	/// Per-stat multipliers, set from the title row in element_effect and scaled by the style in
	/// type_choosed; while writing they act both as chance weights and as gain factors.
	/// </summary>
	public float logic_rate;

	public float imagination_rate;

	public float conception_rate;

	public float skill_rate;

	/// <summary>
	/// Sum of the four rates, fixed once when writing starts; add_value divides each rate by it.
	/// </summary>
	private float rate_sum;

	/// <summary>
	/// Prize rank from 0 to 4, set by ranking_score; it stays 0 when the score passes no threshold.
	/// </summary>
	private int score_rank;

	private int score;


	/// <summary>
	/// Each stat setter works out the change from the old value, shows the new value and spawns a
	/// floating label for increases, so assigning through the property, including +=, animates,
	/// while writing the field does not.
	/// </summary>
	public int Skill
	{
		get
		{
			return skill;
		}
		set
		{
			int change = value - skill;
			skill = value;
			SkillText.text = skill.ToString();
			add_value(change, SkillText.gameObject.transform.parent.gameObject, 1);
		}
	}

	public int Logic
	{
		get
		{
			return logic;
		}
		set
		{
			int change = value - logic;
			logic = value;
			LogicText.text = logic.ToString();
			add_value(change, LogicText.gameObject.transform.parent.gameObject, 1);
		}
	}

	public int Imagination
	{
		get
		{
			return imagination;
		}
		set
		{
			int change = value - imagination;
			imagination = value;
			imaginationText.text = imagination.ToString();
			add_value(change, imaginationText.gameObject.transform.parent.gameObject, 1);
		}
	}

	public int Conception
	{
		get
		{
			return conception;
		}
		set
		{
			int change = value - conception;
			conception = value;
			conceptionText.text = conception.ToString();
			add_value(change, conceptionText.gameObject.transform.parent.gameObject, 1);
		}
	}

	public void init()
	{
		logic = 0;
		Imagination = 0;
		Conception = 0;
		Skill = 0;
		logic_rate = 0f;
		imagination_rate = 0f;
		conception_rate = 0f;
		skill_rate = 0f;
		TitleGameObject.SetActive(false);
		MyText.text = string.Empty;
		// Flag 30 marks the intro as seen; it is added only in the intro's completion callback, so
		// the intro plays on each entry until that callback has run once.
		if (record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(30))
		{
			mytalk();
		}
		else
		{
			chat_manager.InstanceChatManager.start_chat(60001, 0, 0, delegate
			{
				mytalk();
				record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(30);
			}, null, null);
		}
	}

	public void mytalk()
	{
		// The three chats are nested so each line waits for the one before; the title name is read
		// in the first callback and reused for the second line and the title label.
		chat_manager.InstanceChatManager.start_chat(701002, 0, 0, delegate
		{
			string name = ReadXml.GetData("composition_title", id).GetString("name");
			chat_manager.InstanceChatManager.start_chat(701002, 0, 0, delegate
			{
				transform.Find("title").GetComponent<Text>().text = name;
				chat_manager.InstanceChatManager.start_chat(701002, 0, 0, delegate
				{
					MyText.DOText("请选择考试所需的题材。。。", 0.1f, true);
					choose_element();
					TitleGameObject.SetActive(true);
				}, "现在能想到的，大概就是这些题材了。。。", null);
			}, name + "!", null);
		}, "让我看看，这次老概念作文大赛的题目是。。。", null);
	}

	private void choose_element()
	{
		// Draws random type-1 element IDs until three distinct ones are found, so the table needs
		// at least three such rows for this loop to finish.
		List<int> list = new List<int>();
		do
		{
			int randomID = ReadXml.GetRandomID("composition_element", "type", 1.ToString());
			if (!list.Contains(randomID))
			{
				list.Add(randomID);
			}
		}
		while (list.Count < 3);
		print(list);
		foreach (int elementId in list)
		{
			GameObject choice = Instantiate(ChooseGameObject, ButtonListGameObject.transform);
			choice.name = elementId.ToString();
			choice.transform.Find("Text").GetComponent<Text>().text = ReadXml.GetData("composition_element", elementId).GetString("name");
			// Each button is named after its element ID and the handler parses that name back.
			choice.GetComponent<Button>().onClick.AddListener(delegate
			{
				element_choosed(int.Parse(choice.name));
			});
		}
	}

	public void element_choosed(int id)
	{
		// The buttons are cleared first so no second pick can happen while the confirmation text
		// types out.
		syvenex_lib.clear_childs(ButtonListGameObject);
		MyText.text = string.Empty;
		MyText.DOText("这次的题材就定为" + ReadXml.GetData("composition_element", id).GetString("name"), 0.1f, true).OnComplete(delegate
		{
			element_effect(id);
			chat_manager.InstanceChatManager.start_chat(701002, 0, 0, delegate
			{
				choosetype();
			}, "接下来，我这次要用什么风格写作呢？", null);
		});
	}

	public void element_effect(int element_id)
	{
		// Resets the rates from the title row and sets each stat to ceil(base × rate): base_logic
		// 10 with a logic rate of 1.2 gives Logic 12, and the setter shows a +12 label.
		XmlData titleData = ReadXml.GetData("composition_title", id);
		XmlData elementData = ReadXml.GetData("composition_element", element_id);
		logic_rate = titleData.GetFloat("logic");
		imagination_rate = titleData.GetFloat("imagination");
		conception_rate = titleData.GetFloat("conception");
		skill_rate = titleData.GetFloat("skill");
		Logic = Mathf.CeilToInt((float)elementData.GetInt("base_logic") * logic_rate);
		Imagination = Mathf.CeilToInt((float)elementData.GetInt("base_imagination") * imagination_rate);
		Conception = Mathf.CeilToInt((float)elementData.GetInt("base_conception") * conception_rate);
		Skill = Mathf.CeilToInt((float)elementData.GetInt("base_skill") * skill_rate);
		print(Logic);
		MyText.text = string.Empty;
	}

	private void choosetype()
	{
		List<int> list = new List<int>();
		while (list.Count < 3)
		{
			int randomID = ReadXml.GetRandomID("composition_element", "type", 2.ToString());
			if (!list.Contains(randomID))
			{
				list.Add(randomID);
			}
		}
		foreach (int elementId in list)
		{
			GameObject choice = Instantiate(ChooseGameObject, ButtonListGameObject.transform);
			choice.name = elementId.ToString();
			choice.transform.Find("Text").GetComponent<Text>().text = ReadXml.GetData("composition_element", elementId).GetString("name");
			choice.GetComponent<Button>().onClick.AddListener(delegate
			{
				type_choosed(int.Parse(choice.name));
			});
		}
	}

	private void type_choosed(int elementId)
	{
		syvenex_lib.clear_childs(ButtonListGameObject);
		MyText.text = string.Empty;
		XmlData data = ReadXml.GetData("composition_element", elementId);
		MyText.DOText("这次的风格就定为" + data.GetString("name"), 0.1f, true).OnComplete(delegate
		{
			chat_manager.InstanceChatManager.start_chat(701002, 0, 0, delegate
			{
				MyText.text = string.Empty;
				// The coroutine is started by its name as a string, so renaming writingEnumerator
				// breaks this call without a compile error.
				StartCoroutine("writingEnumerator");
			}, "那就这样开始写吧！", null);
		});
		// These lines run at once, before the confirmation finishes typing, so the rates are final
		// before writing starts. Each rate is multiplied by the style's value and a random 0.8 to
		// 1.2: a rate of 1.2, a style value of 1.5 and a roll of 0.9 give 1.62.
		logic_rate *= data.GetFloat("logic") * Random.Range(0.8f, 1.2f);
		imagination_rate *= data.GetFloat("imagination") * Random.Range(0.8f, 1.2f);
		conception_rate *= data.GetFloat("conception") * Random.Range(0.8f, 1.2f);
		skill_rate *= data.GetFloat("skill") * Random.Range(0.8f, 1.2f);
		print(logic_rate);
	}

	private IEnumerator writingEnumerator()
	{
		rate_sum = logic_rate + imagination_rate + conception_rate + skill_rate;
		int count = 0;
		lzhspine.change_anim_ui2(transform.Find("Image").Find("spine").GetComponent<Spine.Unity.SkeletonGraphic>(), transform.Find("Image").Find("spine").GetComponent<Spine.Unity.SkeletonGraphic>().SkeletonDataAsset, "play", false);
		// 400 steps of 0.1 seconds give about 40 seconds of writing; each step may raise one stat
		// and may spawn an inspiration.
		for (int i = 0; i < 400; i++)
		{
			add_value();
			print(count);
			if (NumbercialDesigner.probability(10f))
			{
				create_inspiration();
			}
			yield return new WaitForSeconds(0.1f);
		}
		chat_manager.InstanceChatManager.start_chat(701002, 0, 0, delegate
		{
			// Destroy takes effect at the end of the frame, so reward still runs afterward and
			// reads the stats.
			Destroy(gameObject);
			reward();
		}, "完成了！不知道会得到什么奖呢？", null);
	}

	private void reward()
	{
		score = Logic + Imagination + Conception + Skill;
		print(score);
		// The thresholds are checked in rising order with a strict greater-than, so the last one
		// passed wins: a score of 1200 passes 500 and 1000 but not 1800 and gives rank 2, while
		// exactly 500 stays at rank 0.
		ranking_score(500, 1);
		ranking_score(1000, 2);
		ranking_score(1800, 3);
		ranking_score(2800, 4);
		switch (score_rank)
		{
		case 0:
			TipsManager.instance.AddTips("似乎没获得奖", 1);
			break;
		case 1:
			TipsManager.instance.AddTips("获得了安慰奖，获得悟性150点", 1);
			player_data.Player_data_instance.Wisdom += 150f;
			break;
		case 2:
			TipsManager.instance.AddTips("获得了入围奖，获得悟性300点", 1);
			player_data.Player_data_instance.Wisdom += 300f;
			break;
		case 3:
			TipsManager.instance.AddTips("获得了大赛银奖，获得悟性500点", 1);
			player_data.Player_data_instance.Wisdom += 500f;
			break;
		case 4:
			TipsManager.instance.AddTips("获得了大赛金奖，获得悟性1000点", 1);
			player_data.Player_data_instance.Wisdom += 1000f;
			global_data.InstanceGlobalData.SetAchievement("No first");
			break;
		}
		// Listeners such as Panel_face_bg_text redraw from player data after the Wisdom change.
		MessageCenter.sendMessage("refresh_ui_data", null);
	}

	private void ranking_score(int min, int rank)
	{
		if (score > min)
		{
			score_rank = rank;
		}
	}

	public void add_value()
	{
		// The integer Random.Range excludes its maximum, so stat is 0 to 3, each equally likely;
		// the chosen stat then gets its chance from its share of rate_sum. Logic scales with Iq,
		// conception with Eq, imagination with Imagination and skill with Memory.
		int stat = Random.Range(0, 4);
		print(stat);
		switch (stat)
		{
		case 0:
			if (NumbercialDesigner.probability(100f * logic_rate / rate_sum))
			{
				print(" probability");
				// The gain is ceil(rate × attribute / 500 × r), with r from 1 to 4: logic_rate
				// 1.5, Iq 400 and r = 3 give 1.5 × 0.8 × 3 = 3.6, so Logic rises by 4.
				Logic += Mathf.CeilToInt(logic_rate * (player_data.Player_data_instance.Iq / 500f) * (float)Random.Range(1, 5));
			}
			break;
		case 1:
			if (NumbercialDesigner.probability(100f * conception_rate / rate_sum))
			{
				print(" probability");
				Conception += Mathf.CeilToInt(conception_rate * (player_data.Player_data_instance.Eq / 500f) * (float)Random.Range(1, 5));
			}
			break;
		case 2:
			if (NumbercialDesigner.probability(100f * imagination_rate / rate_sum))
			{
				print(" probability");
				Imagination += Mathf.CeilToInt(imagination_rate * (player_data.Player_data_instance.Imagination / 500f) * (float)Random.Range(1, 5));
			}
			break;
		case 3:
			if (NumbercialDesigner.probability(100f * skill_rate / rate_sum))
			{
				print(" probability");
				Skill += Mathf.CeilToInt(skill_rate * (player_data.Player_data_instance.Memory / 500f) * (float)Random.Range(1, 5));
			}
			break;
		}
	}

	public void create_inspiration()
	{
		// The spawn point is a random offset of up to half the list's width and half its height on
		// each axis.
		float x = Random.Range((0f - ListGameObject.GetComponent<RectTransform>().sizeDelta.x) / 2f, ListGameObject.GetComponent<RectTransform>().sizeDelta.x / 2f);
		float y = Random.Range((0f - ListGameObject.GetComponent<RectTransform>().sizeDelta.y) / 2f, ListGameObject.GetComponent<RectTransform>().sizeDelta.y / 2f);
		Vector2 anchoredPosition = new Vector2(x, y);
		GameObject inspiration = Instantiate(InspirationGameObject, ListGameObject.transform);
		inspiration.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		int randomID = ReadXml.GetRandomID("composition_element", "type", 3.ToString());
		inspiration.name = randomID.ToString();
		inspiration.transform.Find("Text").GetComponent<Text>().text = ReadXml.GetData("composition_element", randomID).GetString("name");
		inspiration.transform.DOShakeScale(1f, 0.2f, 2, 20f);
		// An unclicked inspiration is removed after 2 seconds; a click takes the removal back, so that
		// the flight below ends and gives the gain.
		Tweener removal = DOTween.To(() => Vector3.zero, v => { }, Vector3.zero, 2f).OnComplete(delegate
		{
			Destroy(inspiration);
		});
		inspiration.transform.GetComponent<Button>().onClick.AddListener(delegate
		{
			removal.OnComplete(null);
			// Clicking one inspiration destroys every other child of list whose name differs;
			// children with the same element ID stay.
			for (int i = 0; i < transform.Find("list").childCount; i++)
			{
				if (!(transform.Find("list").GetChild(i).gameObject.name == inspiration.name))
				{
					Destroy(transform.Find("list").GetChild(i).gameObject);
				}
			}
			// The clicked inspiration flies to property_bg while shrinking to half size, and its
			// tween speeds up to five times over 0.5 seconds; the bonus is paid only when the
			// flight completes.
			Tweener tweener = inspiration.transform.DOMove(transform.Find("property_bg").gameObject.transform.position, 0.5f, false);
			inspiration.transform.DOScale(new Vector3(0.5f, 0.5f, 1f), 0.5f);
			tweener.DOTimeScale(5f, 0.5f);
			tweener.OnComplete(delegate
			{
				get_inspiration(int.Parse(inspiration.name));
				Destroy(inspiration);
			});
		});
		EventTriggerListener.Get(inspiration).onEnter = delegate(GameObject buttonGameObject)
		{
			buttonGameObject.transform.Find("desc").GetComponent<Text>().text = inspiration_enter_text(int.Parse(buttonGameObject.name));
		};
		EventTriggerListener.Get(inspiration).onExit = delegate(GameObject buttonGameObject)
		{
			buttonGameObject.transform.Find("desc").GetComponent<Text>().text = string.Empty;
		};
	}

	private string inspiration_enter_text(int id)
	{
		// Builds a hint in the order conception, imagination, logic, skill and skips stats whose
		// base is zero. base_conception is read as a string and parsed, so a non-integer value
		// there throws.
		string text = string.Empty;
		XmlData data = ReadXml.GetData("composition_element", id);
		if (int.Parse(data.GetString("base_conception")) != 0)
		{
			text = text + "思想" + get_value_sign(data.GetInt("base_conception"));
		}
		if (data.GetInt("base_imagination") != 0)
		{
			text = text + "想象" + get_value_sign(data.GetInt("base_imagination"));
		}
		if (data.GetInt("base_logic") != 0)
		{
			text = text + "逻辑" + get_value_sign(data.GetInt("base_logic"));
		}
		if (data.GetInt("base_skill") != 0)
		{
			text = text + "文笔" + get_value_sign(data.GetInt("base_skill"));
		}
		return text;
	}

	private string get_value_sign(int value)
	{
		// Marks size by symbols: 5 or more gives ++, 1 to 4 gives +, -1 to -4 gives -, and -5 or
		// less gives --; zero would fall into the single minus, but inspiration_enter_text never
		// passes it.
		string result = string.Empty;
		if (value > 0)
		{
			if (value >= 5)
			{
				result = "++  ";
			}
			else
			{
				result = "+  ";
			}
		}
		else if (value <= -5)
		{
			result = "--  ";
		}
		else
		{
			result = "-  ";
		}
		return result;
	}

	public void get_inspiration(int id)
	{
		XmlData data = ReadXml.GetData("composition_element", id);
		// A bonus is five times base × rate, rounded up: base_imagination 3 with a rate of 1.1
		// gives 16.5, so 17. A negative base lowers the stat.
		int logicGain = Mathf.CeilToInt((float)data.GetInt("base_logic") * logic_rate * 5f);
		int imaginationGain = Mathf.CeilToInt((float)data.GetInt("base_imagination") * imagination_rate * 5f);
		int conceptionGain = Mathf.CeilToInt((float)data.GetInt("base_conception") * conception_rate * 5f);
		int skillGain = Mathf.CeilToInt((float)data.GetInt("base_skill") * skill_rate * 5f);
		// The fields are written directly and the labels set by hand, so the popups below use type
		// 2 in place of the setters' type 1.
		logic += logicGain;
		imagination += imaginationGain;
		conception += conceptionGain;
		skill += skillGain;
		conceptionText.text = Conception.ToString();
		LogicText.text = Logic.ToString();
		imaginationText.text = Imagination.ToString();
		SkillText.text = Skill.ToString();
		add_value(logicGain, LogicText.gameObject.transform.parent.gameObject, 2);
		add_value(imaginationGain, imaginationText.gameObject.transform.parent.gameObject, 2);
		add_value(conceptionGain, conceptionText.gameObject.transform.parent.gameObject, 2);
		add_value(skillGain, SkillText.gameObject.transform.parent.gameObject, 2);
	}

	private void add_value(int value, GameObject statGameObject, int type = 1)
	{
		// Only positive changes get a label. Type 2 turns the label white at once; both types fade
		// over 2 seconds while rising to local y 150 and are then destroyed.
		if (value > 0)
		{
			GameObject valueGameObject = Instantiate(AddvalueGameObject, statGameObject.transform);
			valueGameObject.transform.GetComponent<Text>().text = "+" + value;
			if (type == 2)
			{
				valueGameObject.transform.GetComponent<Text>().DOColor(Color.white, 0f);
			}
			valueGameObject.transform.GetComponent<Text>().DOFade(0f, 2f);
			valueGameObject.transform.DOLocalMoveY(150f, 2f, false).OnComplete(delegate
			{
				Destroy(valueGameObject);
			});
		}
	}

	private void OnEnable()
	{
		// OnEnable runs each time the panel is enabled, and these lookups by child name replace
		// whatever the inspector assigned.
		MyText = transform.Find("Text").GetComponent<Text>();
		SkillText = transform.Find("skill").Find("value").gameObject.GetComponent<Text>();
		LogicText = transform.Find("logic").Find("value").gameObject.GetComponent<Text>();
		imaginationText = transform.Find("imagination").Find("value").gameObject.GetComponent<Text>();
		conceptionText = transform.Find("conception").Find("value").gameObject.GetComponent<Text>();
		ListGameObject = transform.Find("list").gameObject;
	}
}
