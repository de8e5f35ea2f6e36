using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;

/// <summary>
/// The start: what the scenes "main_menu", "loading" and "Main" held in the editor, built headless. Each scene gets
/// the objects the code finds by name and the objects that carry the scene's scripts; the prefabs that carry a script
/// nothing looks up are registered by their Resources path, and the Inspector fields and OnClicks a job needs are set.
/// No layout and no art: the stand-in gives blank placeholders for those.
/// </summary>
public static class GameScenes
{
	public static void Register()
	{
		ReadXml.Loading();
		Engine.RegisterScene("main_menu", MainMenu);
		Engine.RegisterScene("loading", Loading);
		Engine.RegisterScene("Main", Main);
		Engine.RegisterPrefab("UIpanel/MainMenu", Hud);
		Engine.RegisterPrefab("UI/panel_plan/Panel_plan", Plan);
		Engine.RegisterPrefab("UIpanel/Panel_player_info", () => New("Panel_player_info", null, typeof(CanvasGroup), typeof(BasePanel), typeof(player_valuegroup)));
		Engine.RegisterPrefab("UIpanel/Panel_activity", () => New("Panel_activity", null, typeof(CanvasGroup), typeof(BasePanel), typeof(item_manager_daily)));
		Engine.RegisterPrefab("UIpanel/Panel_task", () => New("Panel_task", null, typeof(CanvasGroup), typeof(Panel_task)));
		Engine.RegisterPrefab("UIpanel/Panel_skill", () => New("Panel_skill", null, typeof(CanvasGroup), typeof(Panel_skill)));
		Engine.RegisterPrefab("UIpanel/Panel_mail", Mail);
		Engine.RegisterPrefab("UI/trick/Panel_trick", Trick);
		Engine.RegisterPrefab("UIpanel/Panel_end_info", () => New("Panel_end_info", null, typeof(end_panel_info)));
		Engine.RegisterPrefab("UIpanel/Panel_end_info_bad", () => New("Panel_end_info_bad", null, typeof(panel_end_info_bad)));
		Engine.RegisterPrefab("UIPanel/Panel_Lottery", () => New("Panel_Lottery", null, typeof(Panel_Lottery)));
		Engine.RegisterPrefab("UI/transition/Panel_transition_openeye", () => New("Panel_transition_openeye", null, typeof(panel_transition_openeye)));
		Engine.RegisterPrefab("UI/transition/Panel_transition_yiyuanchusheng", () => New("Panel_transition_yiyuanchusheng", null, typeof(panel_transition_yiyuanchusheng)));
		Engine.RegisterPrefab("UI/transition/Panel_transition_birth", () => New("Panel_transition_birth", null, typeof(Button), typeof(Panel_transition_birth)));
		foreach (string guide in new[] { "Panel_guide_review", "Panel_guide_skilltree", "Panel_guide_trickMap", "Panel_guide_trick" })
			Engine.RegisterPrefab("UIpanel/" + guide, () => Guide(guide, 2));
	}

	/// <summary>A new object under parent carrying the scripts, in the scene, or in a prefab when one is being built.</summary>
	static GameObject New(string name, Transform parent, params Type[] scripts)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in scripts) go.AddComponent(t);
		return go;
	}

	static GameObject Asset(string name, params Type[] scripts)
	{
		return Engine.BuildAsset(() => New(name, null, scripts));
	}

	static void Click(GameObject go, UnityEngine.Events.UnityAction call)
	{
		go.GetComponent<Button>().onClick.AddListener(call);
	}

	/// <summary>A guide: steps "0".."n-1", each a Panel_GuideBase with a Button and a text.</summary>
	static GameObject Guide(string name, int steps)
	{
		GameObject guide = New(name, null);
		for (int i = 0; i < steps; i++) New("Text", New("Image", New(i.ToString(), guide.transform, typeof(Button), typeof(Panel_GuideBase)).transform).transform, typeof(Text));
		return Engine.Complete(guide);
	}

	static void MainMenu()
	{
		New("record_manager", null, typeof(record_manager));
		New("audio_manager", null, typeof(AudioSource), typeof(AudioSource), typeof(audio_manager));
		New("global_data", null, typeof(global_data));
		if (!SteamManager.Instance) New("SteamManager", null, typeof(SteamManager), typeof(steamscript));
		if (!wegame.Instance) New("wegame", null, typeof(wegame));
		New("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
		New("Canvas", null, typeof(Canvas));
		GameObject menu = New("gatemenu", null);
		New("opening", null, typeof(opening));
		gatemenu gate = menu.AddComponent<gatemenu>();
		gate.setting = Asset("Panel_setting", typeof(setting_in));
		// New game: without a save it starts at once; with one it asks whether to continue or start over.
		gate.RestartGameObject = Asset("Panel_restart");
		Click(gate.RestartGameObject.transform.Find("start").gameObject, () =>
		{
			if (File.Exists(record_manager.SavePath)) File.Delete(record_manager.SavePath);
			SceneManager.LoadScene("loading");
		});
		gate.Panel_newgame = Asset("Panel_newgame");
		Click(gate.Panel_newgame.transform.Find("continue").gameObject, () => SceneManager.LoadScene("loading"));
		Click(gate.Panel_newgame.transform.Find("restart").gameObject, gate.open_restart);
		Click(menu.transform.Find("menu/newgame").gameObject, gate.open_panel_newgame);
	}

	static void Loading()
	{
		New("Slider_loading", null, typeof(Slider));
		New("loading", null, typeof(loading));
	}

	static void Main()
	{
		New("record_manager", null, typeof(record_manager));
		New("player_data", null, typeof(player_data));
		New("SpaceController", null, typeof(SpaceController));
		New("audio_manager", null, typeof(AudioSource), typeof(AudioSource), typeof(audio_manager));
		New("global_data", null, typeof(global_data));
		New("GameObjectPool", null, typeof(GameObjectPool));
		New("effect_data", null, typeof(effect_data));
		New("comedy_manager", null, typeof(comedy_manager));
		New("storyevent_manager", null, typeof(storyevent_manager));
		New("ending_manager", null, typeof(ending_manager));
		New("trick_manager", null, typeof(trick_manager));
		New("workmanager", null, typeof(workmanager));
		New("mail_manager", null, typeof(mail_manager));
		New("activity_manager_daily", null, typeof(activity_manager_daily));
		New("tips_property_manager", null, typeof(tips_property_manager));
		New("EventSystem", null, typeof(UnityEngine.EventSystems.EventSystem));
		GameObject canvas = New("Canvas", null, typeof(Canvas));
		New("Panel_info_tips", canvas.transform);
		New("TipsManager", canvas.transform, typeof(TipsManager));
		Tips(canvas);
		New("dialogue", canvas.transform, typeof(dialogue));
		New("chat_manager", canvas.transform, typeof(chat_manager));
		lifeprocess_manager process = New("lifeprocess_manager", canvas.transform).AddComponent<lifeprocess_manager>();
		process.PanelProcess = Asset("Panel_process_table_1");
		process.EmotionGameObject = Asset("Panel_emotion", typeof(emotion_show));
		process.ZhitiaoGameObject = Asset("Zhitiao", typeof(SkeletonGraphic));
		Engine.BuildAsset(() => New("Text", process.ZhitiaoGameObject.transform, typeof(Text)));
		New("GameRoot", null, typeof(GameRoot));
	}

	/// <summary>The game screen's HUD, the main menu panel that GameRoot pushes first.</summary>
	static GameObject Hud()
	{
		GameObject hud = New("MainMenu", null, typeof(CanvasGroup), typeof(Panel_mainMenu), typeof(mainMenu_value));
		Transform t = hud.transform;
		New("plan_button", t, typeof(Image), typeof(Button), typeof(CanvasGroup), typeof(myplayer));
		New("Text", New("panel_money", t, typeof(panel_money)).transform, typeof(Text), typeof(Panel_money_text));
		New("Text", New("panel_wisdom", t).transform, typeof(Text), typeof(panel_wisdom_text));
		New("Text", New("panel_potential", t, typeof(panel_potential)).transform, typeof(Text), typeof(panel_potential_text));
		New("Text", New("panel_face", t).transform, typeof(Text), typeof(Panel_face_bg_text));
		New("panel_pressure", t, typeof(panel_pressure_slider));
		New("panel_parentdream", t, typeof(panel_parentdream_slider));
		New("left_round", t, typeof(Text), typeof(left_round));
		New("property_value_update", New("panel_property", t).transform, typeof(property_value_update));
		GameObject play = New("Panel_mainplay", t, typeof(skill_manager), typeof(task_manager));
		New("list_learn", play.transform.Find("mask/learn"), typeof(item_manager_skill));
		New("list_task", play.transform.Find("mask/task"), typeof(item_manager_task));
		Items(play);
		New("emailbox", t, typeof(Image), typeof(emailbox), typeof(emailbox_mask));
		New("action", t, typeof(action_manager));
		map_init map = New("map", t).AddComponent<map_init>();
		map.SceneList.AddRange(Enumerable.Range(0, 3).Select(i => Engine.BuildAsset(() => Naodong("naodonglist_" + i))));
		map.NaodongListGameObject = map.SceneList[0];
		New("naodong_button", t, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => map.set_naodonglist(true));
		guide_manager guide = hud.AddComponent<guide_manager>();
		foreach (var f in typeof(guide_manager).GetFields().Where(f => f.Name.StartsWith("guide_")))
			f.SetValue(guide, Engine.BuildAsset(() => Guide(f.Name, 2)));
		// Scripts that look up the plan button or other HUD parts as their own children.
		foreach (Type s in new[] { typeof(girlmanager), typeof(week_player), typeof(shop), typeof(facereward_manager), typeof(Panel_player_info), typeof(open_system) })
			hud.AddComponent(s);
		return hud;
	}

	/// <summary>A naodong board: a 4 x 3 grid of tiles 100 apart, so a tile's neighbours lie within reach of its range.</summary>
	static GameObject Naodong(string name)
	{
		GameObject board = New(name, null, typeof(naodong_list));
		board.tag = "naodonglist";
		for (int i = 0; i < 12; i++)
		{
			GameObject tile = New("naodong" + i, board.transform);
			tile.tag = "naodong";
			tile.GetComponent<RectTransform>().anchoredPosition = new Vector2(i % 4 * 100, i / 4 * 100);
			New("spine(Clone)", tile.transform, typeof(SkeletonGraphic));
			tile.AddComponent<naodong>().images = Enumerable.Range(0, 27).Select(n => new SkeletonDataAsset { name = "naodong_" + n }).ToArray();
		}
		return board;
	}

	static GameObject Plan()
	{
		GameObject plan = New("Panel_plan", null, typeof(Panel_plan));
		for (int i = 0; i < 6; i++) New("slot", plan.transform.Find("list_plan"), typeof(Image), typeof(Button));
		plan.GetComponent<Panel_plan>().item_learn = Asset("item_learn", typeof(Button), typeof(plan_choose));
		// The start button began the week and closed the plan in the Inspector.
		Button start = plan.transform.Find("Panel/Button_start").GetComponent<Button>();
		start.onClick.AddListener(() => lifeprocess_manager.InstanceLifeprocessManager.RoundProcessBegin());
		start.onClick.AddListener(plan.GetComponent<Panel_plan>().delete_panel);
		return plan;
	}

	/// <summary>The tips go under the canvas: TipsManager puts them beside its Inspector's scene object.</summary>
	static void Tips(GameObject canvas)
	{
		canvas.transform.Find("TipsManager").GetComponent<TipsManager>().transfomparent = New("tips", canvas.transform);
	}

	/// <summary>The HUD's tabs of tasks (shown first) and skills, each showing its list; the lists' items, whose buttons
	/// completed the task and learned the skill in the Inspector.</summary>
	static void Items(GameObject play)
	{
		ToggleGroup tabs = play.AddComponent<ToggleGroup>();
		foreach (string tab in new[] { "learn", "task" })
		{
			Toggle toggle = play.transform.Find("Toggle_" + tab).GetComponent<Toggle>();
			GameObject list = play.transform.Find("mask/" + tab + "/list_" + tab).gameObject;
			list.SetActive(tab == "task");
			toggle.group = tabs;
			tabs.RegisterToggle(toggle);
			toggle.onValueChanged.AddListener(list.SetActive);
			toggle.isOn = tab == "task";
		}
		GameObject item = play.transform.Find("mask/learn/list_learn").GetComponent<item_manager_skill>().skill_item = Asset("skill_item", typeof(Image), typeof(skill));
		Click(item.transform.Find("Button").gameObject, item.GetComponent<skill>().learnstart);
		item = play.transform.Find("mask/task/list_task").GetComponent<item_manager_task>().task_item = Asset("task_item", typeof(task));
		Click(item.transform.Find("Button").gameObject, item.GetComponent<task>().complete_task);
	}

	/// <summary>The talents' list, its items' backgrounds one sprite a rank (1 to 3), and the talents' catalogue.</summary>
	static GameObject Trick()
	{
		item_manager_trick trick = New("Panel_trick", null, typeof(item_manager_trick)).GetComponent<item_manager_trick>();
		trick.BgSprites.AddRange(new[] { new Sprite(), new Sprite(), new Sprite() });
		trick.PaneltrickMap = New("Panel_trickmap", null, typeof(Panel_trickmap));
		trick.PaneltrickMap.GetComponent<Panel_trickmap>().ListGameObject = New("list", trick.PaneltrickMap.transform);
		return trick.gameObject;
	}

	static GameObject Mail()
	{
		GameObject mail = New("Panel_mail", null, typeof(CanvasGroup), typeof(Panel_mail));
		item_manager_mail items = New("mail", mail.transform).AddComponent<item_manager_mail>();
		Click(items.transform.Find("Button").gameObject, items.click_next);
		return mail;
	}
}
