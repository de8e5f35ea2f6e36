/*
 * Drives whole play paths through the test host's Engine: the final exam and its ending panel, the
 * blind date that starts the next generation, the bad ending, the title menu's settings and
 * volumes, the opening transitions and first guide, achievements, analytics events, and the WeGame
 * DLC check and cloud storage. Most tests seed a save with Continue, which writes a record_data
 * for the family "Lin" and reloads the title so its continue button picks the record up. After an
 * ending returns to the title, ContinueNextGeneration enters the next game. Panels are reached by
 * hierarchy paths built from Hud and the End, Date and Set suffixes. Each Click then runs a given
 * number of seconds of frames so animations and coroutines finish before the asserts.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameAnalyticsSDK;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

/// <summary>The ending and the next generation, settings, guides, audio, achievements and the DLC check.</summary>
public class EndingTests : TestGame
{
	/// <summary>
	/// Set starts with a slash and has no root because the settings panel exists both under
	/// gatemenu on the title and under the HUD in a game, so each caller puts its own prefix in
	/// front.
	/// </summary>
	const string End = Hud + "/Panel_end_info(Clone)", Date = Hud + "/Panel_blinddate(Clone)", Set = "/Panel_setting(Clone)";

	/// <summary>Continues, from the title menu, a saved game of the family "Lin" with the child's fields given.</summary>
	static void Continue(JObject child, record_data rec = null)
	{
		Engine.LoadScene("main_menu");
		// A record passed in by the caller keeps its own fields, such as learned skills. Only the
		// family name and the player object are overwritten here.
		rec = rec ?? new record_data();
		rec.Name = "Lin";
		rec.Player = child;
		IOHelper.SetData(record_manager.SavePath, rec);
		// The title is reloaded after the write so the menu is built with a saved record present.
		// With a record, newgame opens Panel_newgame with a continue button, while a fresh start
		// opens Panel_restart.
		Engine.LoadScene("main_menu");
		Engine.Run(1);
		Click("gatemenu/menu/newgame");
		Click("gatemenu/Panel_newgame(Clone)/continue", 2);
	}

	/// <summary>
	/// Must only be called once an ending has sent the game back to the title. It expects the
	/// collect button's red point, the same one the continue test sees with a saved record, and
	/// then continues that record.
	/// </summary>
	static void ContinueNextGeneration()
	{
		Assert.Equal("main_menu", Engine.ActiveScene);
		Engine.Run(1);
		Assert.True(Find("gatemenu/menu/collect/RedPoint").activeSelf);
		Click("gatemenu/menu/newgame");
		Click("gatemenu/Panel_newgame(Clone)/continue", 2);
	}

	[Fact]
	public void TheLastRoundsExamGivesTheEndingAndTheBlindDateStartsTheNextGenerationWithTheFamilysTalents()
	{
		// The test starts at end_round with 100 in the three main subjects and 200 in both
		// combined subjects. The asserts below expect a score from 450 to 550 and the office
		// worker ending.
		Continue(new JObject { ["Round_current"] = player_data.end_round, ["self_name"] = "Bo", ["math"] = 100, ["chinese"] = 100, ["english"] = 100, ["science"] = 200, ["Liberalarts"] = 200 });
		Assert.Equal("去高考", Text(Hud + "/plan_button/Text"));
		Click(Hud + "/plan_button", 1);
		// The score the game stored in PlayerPrefs is read back so the expected university can be
		// derived from this run's real result.
		int score = PlayerPrefs.GetInt("gaokao_score");
		Assert.InRange(score, 450, 550);
		// The expected university is the first id from 1 to 312 whose minimum score is at most the
		// result. For example, with a score of 500, if id 40 is the first at or below 500, the
		// ending must show "University 40".
		int university = Enumerable.Range(1, 312).First(i => ReadXml.GetData("university", i).GetInt("score") <= score);
		Assert.Equal(new[] { "Office worker", score.ToString(), "University " + university },
			new[] { Text(End + "/job"), Text(End + "/score"), Text(End + "/university") });
		// Played records the clips started on the music source, and the last one must be the
		// ending's clip.
		Assert.Equal("end", audio_manager.InstanceAudioManager.bgmSource.Played.Last());

		Click(End + "/Button", 1);
		// Two clicks, each with 1.5 seconds of frames, advance the blind date panel to its choice
		// of three cards.
		Click(Date, 1.5f);
		Click(Date, 1.5f);
		Transform cards = Find(Date + "/Panel_choose").transform;
		Assert.Equal(3, cards.childCount);
		// The middle card's name is its candidate id. It must be an ordinary candidate of type 1,
		// and its talents give the values expected at the end.
		blinddate spouse = blinddate.create(int.Parse(cards.GetChild(1).name));
		Assert.Equal(1, spouse.type);
		// Eleven seconds let the date play out until either win or lose is shown.
		Click(Date + "/Panel_choose/" + spouse.id + "/Button", 11);
		bool won = Find(Date + "/win").activeSelf;
		// Exactly one of win and lose is active, so won decides which talents are expected below.
		Assert.NotEqual(won, Find(Date + "/lose").activeSelf);
		// Four more clicks run through the result text, and the panel's button then returns to the
		// title.
		for (int i = 0; i < 4; i++) Click(Date, 1.5f);
		Click(Date + "/Button", 1);

		ContinueNextGeneration();
		// Generation 2 starts at round 1 with the former child as the father, keeping his name Bo
		// and job 1.
		Assert.Equal((2, 1, "Bo", 1), (PD.Generations, PD.Round_current, PD.father_name, PD.father_job));
		// The office worker passes on a stamina talent; an ordinary spouse, if won, her own talents.
		Assert.Equal((2f, 1f + (won ? spouse.IQ_round : 0), 1f + (won ? spouse.EQ_round : 0)), (PD.Stamination_round, PD.IQ_round, PD.EQ_round));
	}

	[Fact]
	public void AnEndingsMinimumScoreIsCheckedAgainstThisGamesExam()
	{
		// Maxed marks, ideal 1 and skill 8050001 lead to the engineer ending, whose minimum score
		// is compared with the score of this run's exam.
		Continue(new JObject { ["Round_current"] = player_data.end_round, ["ideal"] = 1, ["Iq"] = 60, ["math"] = 150, ["chinese"] = 150, ["english"] = 150, ["science"] = 300, ["Liberalarts"] = 300 },
			new record_data { LearnedskillList = { 8050001 } });
		Click(Hud + "/plan_button", 1);
		Assert.Equal("Engineer", Text(End + "/job"));
	}

	[Fact]
	public void EveryOrdinaryBlindDateCandidateCanBeOffered()
	{
		StartGame();
		var offered = new SortedSet<int>();
		// Twenty fixed seeds give twenty draws. Their union must equal every type 1 id in the
		// blinddate table, so a candidate that can never be drawn fails.
		for (int seed = 0; seed < 20; seed++)
		{
			Random.InitState(seed);
			var date = new Panel_blinddate();
			date.create_blinddates();
			// The first entry of each draw is skipped, and only the entries after it are
			// collected.
			offered.UnionWith(date.Blinddates.Skip(1).Select(b => b.id));
		}
		Assert.Equal(ReadXml.GetIDList("blinddate", "type", "1"), offered);
	}

	[Fact]
	public void AShadowAreaOf100AtTheWeeksEndIsTheBadEndAndTheNextGenerationFollows()
	{
		// Round 21 with Shadow already at 100 triggers the bad ending at the week's end.
		Continue(new JObject { ["Round_current"] = 21, ["Shadow"] = 100, ["self_name"] = "Bo" });
		myplayer.instanceMyplayer.CheckReview(); // the last step of lifeprocess_manager.endweek
		// Twelve seconds let the bad ending panel appear.
		Engine.Run(12);
		const string Bad = Hud + "/Panel_end_info_bad(Clone)";
		// Only the end of the panel's text is compared.
		Assert.EndsWith("只能把期望留给你的下一代了！", Text(Bad + "/info/Text"));
		Click(Bad + "/Button", 1);
		ContinueNextGeneration();
		// The next generation keeps Bo as the father, as after the good ending.
		Assert.Equal((2, "Bo"), (PD.Generations, PD.father_name));
	}

	[Fact]
	public void SettingsChosenOnTheTitleMenuAreAppliedAtTheNextStart()
	{
		Engine.LoadScene("main_menu");
		// Nine seconds let the title menu finish appearing, as in the new-game start test.
		Engine.Run(9);
		Click("gatemenu/menu/setting");
		// Opened from the title, the settings panel has no back_main button; the in-game panel has
		// one.
		Assert.Null(Find("gatemenu" + Set).transform.Find("back_main"));
		// Turning the is_window toggle on is expected to give a windowed display, so fullScreen is
		// false after the restart.
		Engine.Set(Find("gatemenu" + Set + "/is_window"), "true");
		Click("gatemenu" + Set + "/Resolution");
		// Item_1 is chosen in each list; after the restart these choices read 1280x720 and 60
		// frames.
		Click("gatemenu" + Set + "/Resolution/List/Item_1");
		Click("gatemenu" + Set + "/Frame");
		Click("gatemenu" + Set + "/Frame/List/Item_1");
		Click("gatemenu" + Set + "/close");
		Assert.Null(GameObject.Find("Panel_setting(Clone)"));
		// The next start, on a display as it was before.
		Screen.SetResolution(1920, 1080, true);
		Application.targetFrameRate = -1;
		Engine.LoadScene("main_menu");
		Engine.Run(1);
		Assert.Equal((1280, 720, false, 60), (Screen.width, Screen.height, Screen.fullScreen, Application.targetFrameRate));
		Click("gatemenu/menu/setting");
		// The reopened panel must show the same choices it applied.
		Assert.Equal(("1280x720", "60", true), (Text("gatemenu" + Set + "/Resolution/Text"), Text("gatemenu" + Set + "/Frame/Text"), Get<UnityEngine.UI.Toggle>("gatemenu" + Set + "/is_window").isOn));
	}

	[Fact]
	public void MusicAndSoundsPlayAtTheSetVolumeAndTheGameScreensSettingsLeadBackToTheTitle()
	{
		Engine.LoadScene("main_menu");
		Engine.Run(1);
		Assert.Equal("main_bg", audio_manager.InstanceAudioManager.bgmSource.Played.Last());
		Click("gatemenu/menu/setting");
		// Voice is set to 0.2 and music to 0.7 on the title. Both must still hold on the effects
		// source and the music source once a game starts.
		Engine.Set(Find("gatemenu" + Set + "/VoiceSlider"), "0.2");
		Engine.Set(Find("gatemenu" + Set + "/BGMSlider"), "0.7");
		Click("gatemenu" + Set + "/close");
		Click("gatemenu/menu/newgame");
		Click("gatemenu/Panel_restart(Clone)/start", 2);
		audio_manager audio = audio_manager.InstanceAudioManager;
		Assert.Equal(("bgm_age1", 0.7f), (audio.bgmSource.Played.Last(), audio.bgmSource.volume));
		Click(Hud + "/naodong_button");
		Click(Hud + "/map/naodonglist_0(Clone)/naodong0");
		// A tile click plays its sound on the effects source at the 0.2 set on the title.
		Assert.Equal(("naodong_click", 0.2f), (audio.audioSource.Played.Last(), audio.audioSource.volume));

		Click(Hud + "/Button_pause");
		// A change made in the pause menu's settings applies to the music at once.
		Engine.Set(Find(Hud + Set + "/BGMSlider"), "0.4");
		Assert.Equal(0.4f, audio.bgmSource.volume);
		Click(Hud + Set + "/back_main", 1);
		Assert.Equal("main_menu", Engine.ActiveScene);
		// The manager is fetched again after the scene change; it must play the title's music at
		// the 0.4 set in the game.
		audio = audio_manager.InstanceAudioManager;
		Assert.Equal(("main_bg", 0.4f), (audio.bgmSource.Played.Last(), audio.bgmSource.volume));
	}

	[Fact]
	public void TheFirstRoundsTransitionsRunToTheirEndAndTheGuidesFirstStepAddsTheFirstTask()
	{
		Engine.LoadScene("main_menu");
		Engine.Run(1);
		Click("gatemenu/menu/newgame");
		// Eight seconds after start plus five more bring the hospital transition, which waits for
		// a click.
		Click("gatemenu/Panel_restart(Clone)/start", 8);
		Engine.Run(5); // the hospital waits for a click
		// Thirteen seconds after the click run the transition until the birth text shows.
		Click(Hud + "/Panel_transition_yiyuanchusheng(Clone)/bg", 13);
		Assert.Equal("你..出生了", Text(Hud + "/Panel_transition_birth(Clone)/Text"));
		Click(Hud + "/Panel_transition_birth(Clone)");
		// After the last click, no child of the HUD whose name starts with Panel_transition is
		// left.
		Assert.DoesNotContain(Find(Hud).transform.Cast<Transform>(), t => t.name.StartsWith("Panel_transition"));

		// Task 1001 is absent before the first guide step, is added by clicking that step, and is
		// then listed under its own id.
		Assert.False(task_manager.InstanceManager.TaskDictionary.ContainsKey(1001));
		Click(Hud + "/guide_player(Clone)/0", 1);
		Assert.True(task_manager.InstanceManager.TaskDictionary.ContainsKey(1001));
		Assert.Equal("Smart start", Text(Hud + "/Panel_mainplay/mask/task/list_task/1001/name"));
		Click(Hud + "/guide_player(Clone)/1", 1);
		Assert.DoesNotContain(Find(Hud).transform.Cast<Transform>(), t => t.name == "guide_player(Clone)");
	}

	[Fact]
	public void AnAchievementReachesBothStoresAnalyticsAreSentAndTheDlcComedyStaysLocked()
	{
		// Each store stub keeps a private static set named achieved. Both sets are cleared so
		// achievements from earlier tests stay out of the exact comparisons at the end.
		foreach (System.Type store in new[] { typeof(Steamworks.SteamUserStats), typeof(rail.rail_api) })
			((HashSet<string>)store.GetField("achieved", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		// The events recorded so far are counted, so only this test's events are inspected.
		int sent = GameAnalytics.Events.Count;
		// Round 3 offers the comedies 5001 and 5003; 5003 is the WeGame pre-order DLC's.
		Continue(new JObject { ["Round_current"] = 3 });
		// The DLC check reports the DLC as not owned, so only comedy5001 of the two appears in the
		// action list.
		Assert.False(wegame.Instance.wegameDlc);
		Assert.Equal(new[] { "comedy5001" }, Find(Hud + "/action/list").transform.Cast<Transform>().Select(t => t.name).Where(n => n.StartsWith("comedy")));
		string[] events = GameAnalytics.Events.Skip(sent).ToArray();
		// Startup events for both stores and the open event of comedy 5001 must be among the new
		// events.
		Assert.Subset(events.ToHashSet(), new HashSet<string> { "design Start:Up:steam", "design Start:Up:wegame", "design Comedy:Open:5001" });
		Assert.DoesNotContain("design Comedy:Open:5003", events);
		// As the election, the essay contest, the red packets, the lottery, the talent show and the girls grant theirs.
		global_data.InstanceGlobalData.SetAchievement("Class cadre");
		// One call reaches both stores, and each records the name exactly once.
		Assert.Equal(new[] { "Class cadre" }, Steamworks.SteamUserStats.Achieved);
		Assert.Equal(new[] { "Class cadre" }, rail.rail_api.Achieved);
	}

	[Fact]
	public void TheWegameDlcChecksResultArrivesAndTheDlcStaysUnowned()
	{
		Continue(new JObject { ["Round_current"] = 3 });
		// Update pumps the rail events once InitRail has initialized rail; the check's result is then taken.
		Assert.True((bool)typeof(wegame).GetField("isInit", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(wegame.Instance));
		// The rail stub's private event queue must be empty after the frames have run.
		Assert.Empty((System.Collections.IList)typeof(rail.rail_api).GetField("events", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
		Assert.False(wegame.Instance.wegameDlc);
		// Without the DLC, comedy5003 stays out of the action list.
		Assert.DoesNotContain("comedy5003", Find(Hud + "/action/list").transform.Cast<Transform>().Select(t => t.name));
	}

	[Fact]
	public void TheWegameCloudStorageKeepsChineseText()
	{
		Continue(new JObject { ["Round_current"] = 3 });
		// A value written through wegame's storage must read back as the same Chinese text.
		wegame.Instance.WriteStorage("family", "林家");
		Assert.Equal("林家", wegame.Instance.ReadStorage("family"));
	}
}
