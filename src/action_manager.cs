using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The week's action buttons on the main HUD: one per pending event, under "list". The plan stays
/// locked while any is left.
/// </summary>
public class action_manager : MonoBehaviour
{
	private static action_manager instanceActionManager;
	public GameObject ButtonPrefab;
	public GameObject FacefightButton;
	public GameObject MessageButton;
	public GameObject QuestionPanel;
	public GameObject CareerPanel;
	public GameObject CandidatePanel;
	public GameObject CompositionPanel;
	public GameObject RedPacketPanel;
	public GameObject StarshowPanel;
	public GameObject NamePanel;

	public List<GameObject> ActionGameObjectsliList = new List<GameObject>();
	public List<int> FacefightList = new List<int>();
	// 0 learn, 1 charm, 2 weird, 3 shock
	public int starshow_type;
	public int current_starshow_id;
	public int Current_reward;
	public List<string> starshow_dialogue_after_list = new List<string>();
	Transform list;

	public static action_manager InstanceActionManager
	{
		get
		{
			if (instanceActionManager == null)
			{
				instanceActionManager = new action_manager();
			}
			return instanceActionManager;
		}
		set
		{
			instanceActionManager = value;
		}
	}

	void Awake()
	{
		InstanceActionManager = this;
		list = transform.Find("list");
	}

	GameObject create_button(GameObject prefab, string name)
	{
		GameObject button = Instantiate(prefab, list.position, Quaternion.identity, list);
		button.name = name;
		ActionGameObjectsliList.Add(button);
		return button;
	}

	// A plain button: gone once clicked, then its event opens.
	void add_button(string name, UnityAction open)
	{
		GameObject button = create_button(ButtonPrefab, name);
		button.GetComponent<Button>().onClick.AddListener(() =>
		{
			ActionGameObjectsliList.Remove(button);
			Destroy(button);
			open();
		});
	}

	GameObject open_panel(GameObject prefab)
	{
		return Instantiate(prefab, transform.parent.position, Quaternion.identity, transform.parent);
	}

	// facefight removes its own button when the choose panel opens.
	public void add_button_facefight(int id)
	{
		facefight fight = create_button(FacefightButton, "facefight").GetComponent<facefight>();
		fight.facefight_id = id;
		fight.GetComponent<Button>().onClick.AddListener(() => fight.create_choose_panel(id));
	}

	public void add_button_message(int id)
	{
		action_message message = create_button(MessageButton, "message").GetComponent<action_message>();
		message.id = id;
		message.GetComponent<Button>().onClick.AddListener(() => message.showtext(id));
	}

	public void add_button_name()
	{
		add_button("name", () =>
		{
			GameObject panel = open_panel(NamePanel);
			InputField input = panel.transform.Find("InputField").GetComponent<InputField>();
			panel.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
			{
				if (input.GetComponent<panel_name_banword>().onvaluechange(input.text) && input.text != string.Empty)
				{
					player_data.Player_data_instance.self_name = input.text;
					if (record_manager.InstanceManagerRecord.CurrentRecord.Name == string.Empty)
					{
						record_manager.InstanceManagerRecord.CurrentRecord.Name = input.text;
					}
					MessageCenter.sendMessage("refresh_ui_data");
					Destroy(panel);
				}
			});
		});
	}

	public void add_button_flower(int id)
	{
		add_button("flower", () => chat_manager.InstanceChatManager.start_chat(id));
	}

	public void add_button_score(int id)
	{
		add_button("score", () => chat_manager.InstanceChatManager.start_chat(id));
	}

	// No column gives the kind of show, so it is drawn here.
	public void add_button_starshow(int id)
	{
		current_starshow_id = id;
		starshow_type = Random.Range(0, 4);
		add_button("starshow", () => open_panel(StarshowPanel));
	}

	public void add_button_question(int id)
	{
		add_button("question", () => open_panel(QuestionPanel).GetComponent<question>().init(id));
	}

	public void add_button_career()
	{
		add_button("career", () => open_panel(CareerPanel));
	}

	// Dad tells the wish of the task week_player.father_task gave (chat 15003 is his line).
	public void add_button_fathertask()
	{
		add_button("fathertask", () =>
		{
			int task_id = ReadXml.GetData("ending", player_data.Player_data_instance.father_job).GetInt("task1");
			chat_manager.InstanceChatManager.start_chat(15003, 0, 0, null, ReadXml.GetData("task", task_id).GetString("desc"));
		});
	}

	public void add_button_Composition(int id)
	{
		add_button("composition", () =>
		{
			Panel_composite composite = open_panel(CompositionPanel).GetComponent<Panel_composite>();
			composite.id = id;
			composite.init();
		});
	}

	public void add_button_candidate()
	{
		add_button("candidate", () => open_panel(CandidatePanel));
	}

	public void AddButtonRedPacket()
	{
		add_button("redpacket", () => open_panel(RedPacketPanel));
	}

	// Seen comedies go into RecordcomedyInts, so week_end no longer offers them.
	public void add_button_comedy(int comedyId)
	{
		if (ActionGameObjectsliList.Exists(b => b.name == "comedy" + comedyId))
		{
			return;
		}
		add_button("comedy" + comedyId, () =>
		{
			record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(comedyId);
			chat_manager.InstanceChatManager.start_chat(ReadXml.GetData("comedy", comedyId).GetInt("chat_id"));
		});
	}

	// After the show: the host's closing lines go to the message log, not to chats (over() may start the guide chat
	// beside this, and chat_manager advances only the latest open chat), then the HUD refresh.
	public void reward()
	{
		starshow_dialogue_after_list.ForEach(emailbox.InstanceEmailbox.Addemail);
		MessageCenter.sendMessage("refresh_ui_data");
	}

	public void shakepanel()
	{
		list.DOShakePosition(0.5f, new Vector3(10, 10, 0));
		TipsManager.instance.AddTips("还有事情没处理完呢！", 1);
	}
}
