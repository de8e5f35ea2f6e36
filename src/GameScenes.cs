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
		Panels();
		Engine.RegisterPrefab("UI/trick/Panel_trick", Trick);
		Engine.RegisterPrefab("UIpanel/Panel_end_info", EndInfo);
		Engine.RegisterPrefab("UIpanel/Panel_end_info_bad", () => New("Panel_end_info_bad", null, typeof(panel_end_info_bad)));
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
		gate.setting = Settings(false);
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
		New("TipsManager", canvas.transform, typeof(TipsManager)).GetComponent<TipsManager>().transfomparent = New("tips", canvas.transform);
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
		New("Text", New("panel_wisdom", t, typeof(panel_wisdom)).transform, typeof(Text), typeof(panel_wisdom_text));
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
		Actions(New("action", t, typeof(action_manager)).GetComponent<action_manager>());
		map_init map = New("map", t).AddComponent<map_init>();
		map.SceneList.AddRange(Enumerable.Range(0, 3).Select(i => Engine.BuildAsset(() => Naodong("naodonglist_" + i))));
		map.NaodongListGameObject = map.SceneList[0];
		New("naodong_button", t, typeof(Button)).GetComponent<Button>().onClick.AddListener(() => map.set_naodonglist(true));
		hud.GetComponent<Panel_mainMenu>().SettingGameObject = Settings(true);
		guide_manager guide = hud.AddComponent<guide_manager>();
		foreach (var f in typeof(guide_manager).GetFields().Where(f => f.Name.StartsWith("guide_")))
			f.SetValue(guide, Engine.BuildAsset(() => Guide(f.Name, 2)));
		// Scripts that look up the plan button or other HUD parts as their own children (the girls first: week_player's
		// Start reads them past round 23).
		foreach (Type s in new[] { typeof(girlmanager), typeof(week_player), typeof(shop), typeof(facereward_manager), typeof(Panel_player_info), typeof(open_system) })
			hud.AddComponent(s);
		// The systems that open by round (week_player.system_open) start hidden.
		open_system open = hud.GetComponent<open_system>();
		GameObject[] systems = { open.skillbutton = play.transform.Find("Toggle_learn").gameObject, open.ParentdreamGameObject = t.Find("panel_parentdream").gameObject,
			open.PressureGameObject = t.Find("panel_pressure").gameObject, open.FacerewardGameObject = t.Find("face_reward").gameObject,
			open.MoneyGameObject = t.Find("panel_money").gameObject, open.ShopGameObject = t.Find("button_shop").gameObject, open.GirlGameObject = t.Find("button_girl").gameObject };
		foreach (GameObject system in systems) system.SetActive(false);
		// The player profile, with the hover tips of its friend and shadow parts.
		hud.GetComponent<Panel_player_info>().PrefabGameObject = Engine.BuildAsset(() =>
		{
			GameObject profile = New("Panel_info", null);
			New("friend", profile.transform, typeof(hangover_friend));
			New("shadow", profile.transform, typeof(hangover_shadow));
			return profile;
		});
		Side(hud);
		return hud;
	}

	/// <summary>The settings panel (setting_in), whole (its is_window toggle is the Inspector field's): only the game
	/// screen's has "back_main" (to the title menu).</summary>
	static GameObject Settings(bool backMain)
	{
		return Engine.BuildAsset(() =>
		{
			GameObject set = New("Panel_setting", null);
			Transform t = set.transform;
			New("VoiceSlider", t, typeof(Slider));
			New("BGMSlider", t, typeof(Slider));
			New("close", t, typeof(Button));
			if (backMain) New("back_main", t, typeof(Button));
			foreach (string n in new[] { "Image_Mask", "Image_Code", "Image_Wechat", "Image_Weibo" }) New(n, t, typeof(Image));
			New("SortMask", t).SetActive(false);
			GameObject item = New("Item", null);
			New("Text", item.transform, typeof(Text));
			foreach (string n in new[] { "Resolution", "Frame" })
			{
				GameObject grid = New(n, t);
				New("List", grid.transform).SetActive(false);
				New("Text", grid.transform, typeof(Text));
				grid.AddComponent<DropdownGrid>().item = item;
			}
			set.AddComponent<setting_in>();
			return Engine.Complete(set);
		});
	}

	/// <summary>The ending screen; its button opens the blind date (three cards; the next-generation button, the win
	/// and the lose pictures hidden until the end).</summary>
	static GameObject EndInfo()
	{
		GameObject end = New("Panel_end_info", null, typeof(end_panel_info));
		GameObject date = New("Panel_blinddate", null, typeof(Button), typeof(Panel_blinddate));
		for (int i = 0; i < 3; i++) New("card", date.transform.Find("Panel_choose"));
		foreach (string n in new[] { "Button", "win", "lose" }) New(n, date.transform).SetActive(false);
		end.GetComponent<end_panel_info>().BlinddateGameObject = date;
		return end;
	}

	/// <summary>The week's action panels whose scripts nothing looks up, with the parts a blank one lacks: the spines
	/// that start by themselves, the opponents' faces of the duel (facefight.face), the essay's list of choices.</summary>
	static void Actions(action_manager actions)
	{
		GameObject fight = Asset("Panel_fighting", typeof(panel_fight));
		panel_fight duel = fight.GetComponent<panel_fight>();
		for (int i = 0; i < 3; i++) { duel.MonsterFaceSprites.Add(new Sprite()); duel.MonsterdiglogueList.Add(new Sprite()); }
		facefight button = Asset("facefight", typeof(facefight)).GetComponent<facefight>();
		button.Panel_choose = Asset("Panel_choose", typeof(panel_fight_choose));
		button.Panel_choose.GetComponent<panel_fight_choose>().Panel_fighting = fight;
		actions.FacefightButton = button.gameObject;
		actions.CareerPanel = Asset("Panel_career", typeof(panel_career));
		actions.CandidatePanel = Engine.BuildAsset(() => Spines(New("Panel_candidate", null, typeof(Panel_candidate)), "Panel", "opening"));
		actions.RedPacketPanel = Engine.BuildAsset(() => Spines(New("Panel_RedPacket", null, typeof(RedPacket)), "Spine_RedPacket", "Spine_OpenPanel", "Spine_OpenHengFu"));
		// The banner plays when ShowPanel shows it.
		actions.RedPacketPanel.transform.Find("Spine_OpenHengFu").gameObject.SetActive(false);
		actions.StarshowPanel = Engine.BuildAsset(() =>
		{
			GameObject show = Spines(New("Panel_starshow", null), "bg");
			New("list", New("mask", show.transform).transform, typeof(starshow_trick));
			return show;
		});
		actions.CompositionPanel = Engine.BuildAsset(() =>
		{
			GameObject essay = New("Panel_composite", null, typeof(Panel_composite));
			essay.GetComponent<Panel_composite>().ButtonListGameObject = New("buttons", essay.transform);
			return essay;
		});
	}

	/// <summary>Spine graphics under the panel, each playing its first animation once when it wakes.</summary>
	static GameObject Spines(GameObject panel, params string[] names)
	{
		foreach (string n in names) New(n, panel.transform, typeof(SkeletonGraphic)).GetComponent<SkeletonGraphic>().startingAnimation = "animation";
		return panel;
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
		// The sort list and its mask start closed.
		New("List", New("Sort", plan.transform).transform).SetActive(false);
		New("SortMask", plan.transform).SetActive(false);
		plan.GetComponent<Panel_plan>().item_learn = Asset("item_learn", typeof(Button), typeof(plan_choose));
		// The start button began the week and closed the plan in the Inspector.
		Button start = plan.transform.Find("Panel/Button_start").GetComponent<Button>();
		start.onClick.AddListener(() => lifeprocess_manager.InstanceLifeprocessManager.RoundProcessBegin());
		start.onClick.AddListener(plan.GetComponent<Panel_plan>().delete_panel);
		return plan;
	}

	/// <summary>UIManager's panels, each with the close button it held: Panel_task and Panel_skill pop themselves, the
	/// player-info and activity panels are plain BasePanels that leave the stack and UI_panel_close destroys.</summary>
	static void Panels()
	{
		Engine.RegisterPrefab("UIpanel/Panel_player_info", () => Closed(New("Panel_player_info", null, typeof(CanvasGroup), typeof(BasePanel), typeof(player_valuegroup)), UIPanelType.player_data,
			"age", "IQ", "EQ", "imagine", "stamina", "confidence", "mood", "charm", "memory"));
		Engine.RegisterPrefab("UIpanel/Panel_activity", Activity);
		Engine.RegisterPrefab("UIpanel/Panel_task", () => Closed(New("Panel_task", null, typeof(CanvasGroup), typeof(Panel_task)), UIPanelType.task));
		Engine.RegisterPrefab("UIpanel/Panel_skill", () => Closed(New("Panel_skill", null, typeof(CanvasGroup), typeof(Panel_skill)), UIPanelType.skill));
		Engine.RegisterPrefab("UIpanel/Panel_mail", Mail);
		Engine.RegisterPrefab("UIPanel/Panel_Lottery", Lottery);
	}

	/// <summary>The activities of the three types in one list; an item's Button used the activity in the Inspector.</summary>
	static GameObject Activity()
	{
		GameObject panel = Closed(New("Panel_activity", null, typeof(CanvasGroup), typeof(BasePanel), typeof(item_manager_daily), typeof(item_manager_amusement), typeof(item_manager_duty)), UIPanelType.activity);
		GameObject item = Asset("activity_item", typeof(activity));
		Click(item.transform.Find("Button").gameObject, item.GetComponent<activity>().activity_use);
		panel.GetComponent<item_manager_daily>().activity_item = panel.GetComponent<item_manager_amusement>().activity_item = panel.GetComponent<item_manager_duty>().activity_item = item;
		return panel;
	}

	/// <summary>A panel with Texts named as given and its "close" button: the panel's OnclosePanel, else the panel taken
	/// off UIManager's stack (remove_from_PanelDict) and UI_panel_close.</summary>
	static GameObject Closed(GameObject panel, UIPanelType type, params string[] texts)
	{
		foreach (string t in texts) New(t, panel.transform, typeof(Text));
		var close = (UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), panel.GetComponent<BasePanel>(), "OnclosePanel", false, false);
		UI_panel_close destroy = close == null ? panel.AddComponent<UI_panel_close>() : null;
		Click(New("close", panel.transform, typeof(Button)), close ?? (() => { UIManager.instance.remove_from_PanelDict(type); destroy.close(); }));
		return panel;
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
		item_manager_skill skills = play.transform.Find("mask/learn/list_learn").GetComponent<item_manager_skill>();
		skills.skilltree_Panel = Asset("Panel_skilltree", typeof(panel_skilltree));
		GameObject item = skills.skill_item = Asset("skill_item", typeof(Image), typeof(skill));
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

	/// <summary>The side systems on the HUD: the buttons that pushed UIManager's panels (BasePanel.onPushPanel in the
	/// Inspector), and the prefabs that carry a script nothing looks up: the shop, face reward, work, girls and review
	/// panels.</summary>
	static void Side(GameObject hud)
	{
		BasePanel menu = hud.GetComponent<Panel_mainMenu>();
		foreach (string p in new[] { "player_data", "task", "skill", "activity" })
			Click(New("Button_" + p, hud.transform, typeof(Button)), () => menu.onPushPanel(p));
		// The shop's twelve item slots (four for each of the three types); the lottery entry shows only with a ticket.
		GameObject shop = hud.GetComponent<shop>().PanelShopGameObject = Asset("Panel_shop", typeof(panel_shop));
		Engine.BuildAsset(() => New("Image_Lottery", shop.transform)).SetActive(false);
		for (int i = 0; i < 12; i++) Engine.BuildAsset(() => New("slot" + i, shop.transform.Find("mask/Rect/list")));
		facereward_manager face = hud.GetComponent<facereward_manager>();
		face.PanelGameObject = Engine.BuildAsset(FaceReward);
		face.PanelworkGameObject = Asset("Panel_work", typeof(panel_work));
		hud.GetComponent<girlmanager>().PanelGameObject = Engine.BuildAsset(Girls);
		hud.transform.Find("plan_button").GetComponent<myplayer>().ReviewGameObject = Engine.BuildAsset(Review);
	}

	/// <summary>The lottery ticket: UI.GetText/GetImage key its parts by the name after "_".</summary>
	static GameObject Lottery()
	{
		GameObject panel = New("Panel_Lottery", null);
		Transform p = panel.transform;
		foreach (string i in new[] { "UpBg", "Buy", "Close", "Brought", "Open", "Paper" })
			New("Image_" + i, p, typeof(Image)).SetActive(i == "Buy" || i == "Paper");
		New("RewardSpine", p.Find("Image_Open"), typeof(SkeletonGraphic)).SetActive(false);
		New("Text_TotalNum", p, typeof(Text));
		for (int i = 1; i <= 4; i++)
		{
			New("Text_Num" + i, p, typeof(Text));
			New("Text_Paper" + i, p.Find("Image_Paper"), typeof(Text));
		}
		panel.AddComponent<Panel_Lottery>();
		return panel;
	}

	/// <summary>The face reward panel (found by its name): three cards whose Button asked the parents, facereward.is_win
	/// in the Inspector.</summary>
	static GameObject FaceReward()
	{
		GameObject panel = New("Panel_facereward", null);
		for (int i = 1; i <= 3; i++)
		{
			Transform card = panel.transform.Find("main/item" + i);
			Click(card.Find("Button").gameObject, card.gameObject.AddComponent<facereward>().is_win);
		}
		return panel;
	}

	/// <summary>The girls panel: the seven rows' backgrounds, named bg_bg1..7 (panel_girls reads the row from the name).</summary>
	static GameObject Girls()
	{
		GameObject panel = New("Panel_girls", null);
		for (int i = 1; i <= 7; i++) New("bg_bg" + i, panel.transform.Find("Panel/Bgs"), typeof(Button));
		panel.AddComponent<panel_girls>();
		return panel;
	}

	/// <summary>The review: its question rows and answer buttons are its own children.</summary>
	static GameObject Review()
	{
		GameObject panel = New("Panel_review", null);
		panel_review review = panel.AddComponent<panel_review>();
		GameObject[] parts = "need1 need2 need3 answer1 answer2 answer3".Split(' ').Select(n => New(n, panel.transform)).ToArray();
		review.need1 = parts[0]; review.need2 = parts[1]; review.need3 = parts[2];
		review.answer1 = parts[3]; review.answer2 = parts[4]; review.answer3 = parts[5];
		return panel;
	}
}
