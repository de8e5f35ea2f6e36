/*
 * Xunit tests that drive the game through its UI with the TestGame helpers: clicks on scene paths,
 * Space presses and engine runs. Each test builds its own start, either a new game past the guide
 * or a save record written to record_manager.SavePath before the game screen loads. It then plays
 * part or all of a week and checks the shared player data PD, the manager singletons, the mail
 * texts, the HUD and the save file. Several tests reload through the title menu's continue button
 * and compare against state captured before the reload.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The weekly loop from the game screen: the plan, the week's nine steps and its end, tasks, skills,
/// talents, and the save that continue loads.</summary>
public class WeekTests : TestGame
{
	/// <summary>
	/// Plan is the planning panel under the HUD, and Step is the button each of the week's steps is
	/// advanced with.
	/// </summary>
	const string Plan = Hud + "/Panel_plan(Clone)", Step = "Canvas/lifeprocess_manager/Panel_process_table_1(Clone)/Button";
	const string Learn = Hud + "/Panel_mainplay/mask/learn/list_learn", Tasks = Hud + "/Panel_mainplay/mask/task/list_task";
	const string Talents = "Canvas/chat_manager/Panel_trick(Clone)/mask/scroll/list";

	/// <summary>A new game (from the title menu, or the game screen at once) past the opening guide (which adds task
	/// 1001), potential spent so the plan button shows.</summary>
	static void NewGame(bool title = false)
	{
		// Title loads the main menu scene and clicks new game, then the restart panel's start
		// button.
		if (title) Title("Panel_restart(Clone)/start");
		else StartGame();
		Engine.Run(3);
		Click(Hud + "/guide_player(Clone)/0", 1);
		Click(Hud + "/guide_player(Clone)/1", 1);
		// Setting PD alone does not change the screen; the refresh_ui_data message makes the HUD
		// reread the values, the same pattern the task and price tests use after editing PD.
		PD.Potentiality = 5;
		MessageCenter.sendMessage("refresh_ui_data");
	}

	/// <summary>The game screen of a saved game with these fields of the child.</summary>
	static void Saved(record_data rec, JObject player)
	{
		// The given JObject replaces the whole player, so only the listed fields are set; the
		// record must be on disk before StartGame so the screen comes up from it.
		rec.Player = player;
		IOHelper.SetData(record_manager.SavePath, rec);
		StartGame();
	}

	/// <summary>The plan opened, six of the selected course arranged, the week started and stepped to its end.</summary>
	static void PlayWeek()
	{
		Click(Hud + "/plan_button");
		// Six arrangements fill the plan; the first test shows that five leave the start button
		// disabled.
		for (int i = 0; i < 6; i++) Click(Plan + "/info/Button_Arrange");
		Click(Plan + "/Panel/Button_start", 1);
		// Nine step clicks reach the week's end, and the extra engine run lets its end processing
		// finish before the caller asserts.
		for (int i = 0; i < 9; i++) Click(Step, 1);
		Engine.Run(1);
	}

	/// <summary>
	/// Pressing Space advances a step like the Step button, with one engine run for it to take
	/// effect.
	/// </summary>
	static void Key()
	{
		Engine.PressKey(KeyCode.Space);
		Engine.Run(1);
	}

	static void Title(string button)
	{
		Engine.LoadScene("main_menu");
		Engine.Run(1);
		Click("gatemenu/menu/newgame");
		Click("gatemenu/" + button, 2);
	}

	/// <summary>
	/// Returns the names of the direct children in order, or, given a text path, the Text of that
	/// grandchild under each; a child without it throws because Find returns null.
	/// </summary>
	static string[] Children(string path, string text = null)
	{
		return Find(path).transform.Cast<Transform>().Select(t => text == null ? t.name : t.Find(text).GetComponent<Text>().text).ToArray();
	}

	/// <summary>
	/// GetComponentsInChildren skips inactive objects by default, so only mails currently shown are
	/// returned.
	/// </summary>
	static string[] Mails() { return Find(Hud + "/emailbox").GetComponentsInChildren<Text>().Select(t => t.text).ToArray(); }

	[Fact]
	public void APlanOfSixCoursesRunsNineStepsOfTheirEffectsAndTheNextWeekStartsWithItsActions()
	{
		NewGame();
		Click(Hud + "/plan_button");
		Assert.Equal("Reading", Text(Plan + "/info/name"));
		// The sort list opens on the first click.
		Assert.False(Find(Plan + "/Sort/List").activeSelf);
		Click(Plan + "/Sort");
		Assert.True(Find(Plan + "/Sort/List").activeSelf);
		for (int i = 0; i < 5; i++) Click(Plan + "/info/Button_Arrange");
		Assert.False(Get<Button>(Plan + "/Panel/Button_start").interactable);
		Click(Plan + "/info/Button_Arrange");
		Assert.Equal("Reading", Text(Plan + "/list_plan/5/Text"));
		Assert.True(Get<Button>(Plan + "/Panel/Button_start").interactable);
		Click(Plan + "/Panel/Button_start", 1);
		Assert.Null(GameObject.Find("Panel_plan(Clone)"));
		Assert.False(Get<CanvasGroup>(Hud + "/plan_button").interactable);
		Assert.Contains(Text("Canvas/lifeprocess_manager/Panel_process_table_1(Clone)/head"), new[] { "Reading", "Nap" });
		// Eight presses still leave round 1; the ninth at 92 ends the week.
		for (int i = 0; i < 8; i++) Key();
		Assert.Equal(1, PD.Round_current);
		// Six readings (wisdom 5, face, IQ and memory 1, pressure 2) and three naps (stamina 1, pressure -2).
		Assert.Equal(new float[] { 30, 6, 6, 6, 3, 6 }, new[] { PD.Wisdom, PD.Face, PD.Iq, PD.Memory, PD.Stamination, PD.Pressure });
		Key();
		// The next week adds each stat's gain a round.
		Assert.Equal(2, PD.Round_current);
		// IQ and memory 6 → 7 and stamina 3 → 4, each one gain on entering round 2.
		Assert.Equal(new float[] { 7, 7, 4 }, new[] { PD.Iq, PD.Memory, PD.Stamination });
		Assert.Equal("7", Text(Hud + "/panel_property/property_value_update/property_IQ/value"));
		Assert.Equal("30", Text(Hud + "/panel_wisdom/Text"));
		Assert.Equal("3", Text(Hud + "/left_round"));
		Assert.True(Get<CanvasGroup>(Hud + "/plan_button").interactable);
		Assert.Equal(new[] { "name" }, Children(Hud + "/action/list"));
		Assert.Equal(new[] { 1001 }, task_manager.InstanceManager.TaskDictionary.Keys);
		// The save file itself is read, so the week's end must have written round 2 to disk.
		Assert.Equal(2, (int)JObject.Parse(File.ReadAllText(record_manager.SavePath))["Player"]["Round_current"]);
	}

	[Fact]
	public void ATaskReachedIsCompletedForItsReward()
	{
		NewGame();
		// Task 1001's button shows IQ progress against 5 and stays disabled until the goal is met.
		Assert.Equal("智商：0/5", Text(Tasks + "/1001/Button/Text"));
		Assert.False(Get<Button>(Tasks + "/1001/Button").interactable);
		PD.Iq = 5;
		MessageCenter.sendMessage("refresh_ui_data");
		Assert.Equal("完成", Text(Tasks + "/1001/Button/Text"));
		Click(Tasks + "/1001/Button", 2);
		// Raising IQ to 5 met the task, and the reward then takes IQ to 6 and wisdom to 20.
		Assert.Equal(new float[] { 20, 6 }, new[] { PD.Wisdom, PD.Iq });
		Assert.Empty(task_manager.InstanceManager.TaskDictionary);
		Assert.Empty(Children(Tasks));
		Assert.Contains("完成了父母的期望：Smart start", Mails());
		// Its reward opens the morning run: listed in the activity panel, used for its potential and its effect.
		Click(Hud + "/Button_activity");
		const string Run = "Canvas/Panel_activity(Clone)/item_list/1";
		Assert.Equal("Morning run", Text(Run + "/name"));
		PD.Potentiality = 7;
		Click(Run + "/Button");
		// Worked: potential 7 − 5 = 2 and wisdom 20 + 10 = 30; the second use at 2 potential
		// fails, leaves both unchanged and sends the shortage mail.
		Assert.Equal(new float[] { 2, 30 }, new[] { PD.Potentiality, PD.Wisdom });
		Click(Run + "/Button");
		Assert.Equal(new float[] { 2, 30 }, new[] { PD.Potentiality, PD.Wisdom });
		Assert.Contains("行动力不足，无法进行当前活动！下一回合可恢复行动力！", Mails());
	}

	[Fact]
	public void ATaskPastItsDeadlineIsLostAtTheWeeksEndForItsPenaltyOnce()
	{
		NewGame();
		// Round 4 puts the week's end past task 1001's deadline.
		PD.Round_current = 4;
		PlayWeek();
		// The week: pressure +12 -6, parent dream +12; the lost task: pressure +5, parent dream -5.
		Assert.Equal(new float[] { 11, 7 }, new[] { PD.Pressure, PD.Parentdream });
		Assert.Empty(task_manager.InstanceManager.TaskDictionary);
		Assert.Empty(Children(Tasks));
		// Single requires exactly one mail with that text, so the penalty is reported only once.
		Assert.Single(Mails(), "Pressure:5");
	}

	[Fact]
	public void ASkillUnlockedIsLearnedForItsWisdomAndGivesItsRewardAndCourse()
	{
		// The record unlocks skill 8020001; imagination 20 keeps its price at the floor of 20 (see
		// the price test).
		Saved(new record_data { UnlockskillList = { 8020001 } }, new JObject { ["Round_current"] = 4, ["Wisdom"] = 100, ["Imagination"] = 20 });
		Click(Hud + "/Panel_mainplay/Toggle_learn");
		Assert.Equal("Drawing", Text(Learn + "/8020001/name"));
		Assert.Equal("20", Text(Learn + "/8020001/Button/Text"));
		Click(Learn + "/8020001/Button", 2);
		// 100 - 20 for the skill, + 10 its reward.
		Assert.Equal(90, PD.Wisdom);
		Assert.Equal(new[] { 8020001 }, skill_manager.InstanceManager.LearnedDictionary.Keys);
		Assert.Empty(skill_manager.InstanceManager.UnlockDictionary);
		// Once learned, the skill's entry leaves the learn list and only the skill tree button
		// remains.
		Assert.Equal(new[] { "skilltree_button(Clone)" }, Children(Learn));
		Assert.Contains("已学会：Drawing", Mails());
		// Learning adds the skill's course to the current life processes that the plan draws from.
		Assert.Contains(8020001, lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList.Select(l => l.Id));
		// The skill tree lists the learned skill's category, the skill and its category's unknown ones.
		Click(Learn + "/skilltree_button(Clone)/Button_skill");
		const string Tree = "Canvas/chat_manager/Panel_skilltree(Clone)/Panel";
		Assert.Equal(new[] { ReadXml.GetData("skill", 8020001).GetString("type") }, Children(Tree + "/mask/list/grid"));
		Assert.Equal(new[] { "Drawing" }, Children(Tree + "/info/mask/list/list", "Text"));
	}

	[Fact]
	public void ATalentGainedIsListedAndExpiresAtTheEndOfItsLastRound()
	{
		Saved(new record_data { LearnedTrickList = { 8030001, 8010001 }, RecordcomedyInts = { 5001 } }, new JObject { ["Round_current"] = 19, ["Pressure"] = 50, ["Parentdream"] = 50 });
		// The round is raised after loading, so the list shows the remaining rounds from round 20:
		// 25 for Poems and 0 for Singing, which then expires at this week's end.
		PD.Round_current = 20;
		Click(Hud + "/Panel_mainplay/Toggle_learn");
		Click(Learn + "/skilltree_button(Clone)/Button_trick", 1);
		Assert.Equal(new[] { "Poems", "Singing" }, Children(Talents, "Text"));
		Assert.Equal(new[] { "25回合", "0回合" }, Children(Talents, "lefttime"));
		PlayWeek();
		// The week's readings may teach another talent.
		Assert.DoesNotContain(8010001, trick_manager.InstanceManager.LearnedTricks.Keys);
		Assert.Contains(8030001, trick_manager.InstanceManager.LearnedTricks.Keys);
		Assert.DoesNotContain("Singing", Children(Talents, "Text"));
		Assert.Contains("Singing已经无法再继续为父母赢得面子了！", Mails());
	}

	[Fact]
	public void ATalentIsGainedAndRecordedByArrangingTheCourseItsCatalogueNames()
	{
		// Course 8030001 is in the saved course list so it can be picked in the plan's learn panel
		// before arranging.
		Saved(new record_data { LifeprocessList = { 8010001, 8030001 }, RecordcomedyInts = { 5001 } }, new JObject { ["Round_current"] = 19, ["Pressure"] = 50, ["Parentdream"] = 50 });
		Click(Hud + "/plan_button");
		Click(Plan + "/Panel_plan_learn/Panel/list/8030001");
		for (int i = 0; i < 6; i++) Click(Plan + "/info/Button_Arrange");
		Click(Plan + "/Panel/Button_start", 1);
		for (int i = 0; i < 9; i++) Click(Step, 1);
		// The catalogue ties talent 8030001 to the Chinese course, which is the link this test
		// relies on.
		Assert.Equal("Chinese", ReadXml.GetData("trick", 8030001).GetString("origin"));
		Assert.Contains(8030001, trick_manager.InstanceManager.LearnedTricks.Keys);
		Assert.True(Record.RecordTrickDictionary.ContainsKey(8030001));
	}

	[Fact]
	public void AWeeksEndIsSavedWithTheNextWeeksUnlocksAndContinueRestoresIt()
	{
		NewGame(true);
		// Round 3 makes the week end at 4, the round where Drawing opens in the skill panel.
		PD.Round_current = 3;
		PlayWeek();
		Assert.Equal("Drawing", Text("Canvas/lifeprocess_manager/Panel_open_skill(Clone)/list/skill_open_item(Clone)/name"));
		// PD and the four id lists are captured before continue so the reload can be compared
		// field by field.
		JObject player = JObject.FromObject(PD);
		var lists = new { Ids = Ids(), Maps = map_init.Instance.NaodongMaps };
		Title("Panel_newgame(Clone)/continue");
		Assert.Equal(4, PD.Round_current);
		Assert.Equal(player.ToString(), JObject.FromObject(PD).ToString());
		Assert.Equal(PD.Wisdom.ToString(), Text(Hud + "/panel_wisdom/Text"));
		Assert.Equal(new[] { "1001" }, Children(Tasks));
		Assert.Equal(lists.Ids, Ids());
		Click(Hud + "/Panel_mainplay/Toggle_learn");
		// After continue, the learn list also holds the unlocked skill 8020001.
		Assert.Equal(new[] { "skilltree_button(Clone)", "8020001" }, Children(Learn));
		Click(Hud + "/naodong_button");
		Assert.Equal(lists.Maps, map_init.Instance.NaodongMaps);
	}

	[Fact]
	public void TheShopOpensAtItsRoundWithThePocketMoneyOnceAndStaysOpenOnContinue()
	{
		// Round 9 makes the week end at round 10, where the shop opens.
		Saved(new record_data { RecordcomedyInts = { 5001 } }, new JObject { ["Round_current"] = 9, ["Pressure"] = 50, ["Parentdream"] = 50 });
		Assert.False(Find(Hud + "/button_shop").activeSelf);
		// The week's flower first (its chat), then the week.
		Click(Hud + "/action/list/flower");
		for (int i = 0; i < 3; i++) Key();
		PlayWeek();
		Assert.Equal(10, PD.Round_current);
		// The week's events may give money too.
		float money = PD.Money;
		// The pocket money comes from the ending catalogue entry for the father's job.
		Assert.True(money >= ReadXml.GetData("ending", PD.father_job).GetInt("pocket_money"));
		Assert.True(Find(Hud + "/button_shop").activeSelf);
		Title("Panel_newgame(Clone)/continue");
		Assert.True(Find(Hud + "/button_shop").activeSelf && Find(Hud + "/panel_money").activeSelf);
		Assert.False(Find(Hud + "/button_girl").activeSelf);
		// Continue must not pay the pocket money again, so the money is unchanged.
		Assert.Equal(money, PD.Money);
	}

	[Fact]
	public void AQuitAndContinueKeepsTheWeeksLotteryTicket()
	{
		Saved(new record_data { RecordcomedyInts = { 5001 } }, new JObject { ["Round_current"] = 11, ["Pressure"] = 50, ["Parentdream"] = 50 });
		// The week's question answered first, then the week.
		Click(Hud + "/action/list/question", 2.5f);
		Click(Hud + "/QuestionPanel(Clone)/Panel/Button1", 2);
		Click(Hud + "/QuestionPanel(Clone)");
		PlayWeek();
		// One lottery ticket comes from the week, and the check after continue shows it was saved.
		Assert.Equal(1, PD.lotteryCount);
		Title("Panel_newgame(Clone)/continue");
		Assert.Equal(12, PD.Round_current);
		Assert.Equal(1, PD.lotteryCount);
	}

	[Fact]
	public void ASkillsPriceFallsAsTheStatsItTrainsRise()
	{
		Saved(new record_data { UnlockskillList = { 8020001 } }, new JObject { ["Round_current"] = 4, ["Wisdom"] = 100, ["Imagination"] = 1 });
		Click(Hud + "/Panel_mainplay/Toggle_learn");
		// 20 wisdom times (value 10 / (1 + imagination))^2.2, at least once.
		Assert.Equal("690", Text(Learn + "/8020001/Button/Text"));
		Click(Learn + "/8020001/Button");
		// At a price of 690 the click cannot be paid from 100 wisdom, so wisdom stays 100.
		Assert.Equal(100, PD.Wisdom);
		PD.Imagination = 4;
		MessageCenter.sendMessage("refresh_ui_data");
		Assert.Equal("92", Text(Learn + "/8020001/Button/Text"));
		Assert.True(Get<Button>(Learn + "/8020001/Button").interactable);
	}

	[Fact]
	public void ASkillPressedTwiceWhileItIsLearnedIsPaidOnce()
	{
		Saved(new record_data { UnlockskillList = { 8020001 } }, new JObject { ["Round_current"] = 4, ["Wisdom"] = 100, ["Imagination"] = 20 });
		Click(Hud + "/Panel_mainplay/Toggle_learn");
		// The second press comes before the first learn finishes; wisdom 90 is the same as one
		// learn (100 − 20 + 10).
		Click(Learn + "/8020001/Button", 0);
		Click(Learn + "/8020001/Button", 2);
		Assert.Equal(90, PD.Wisdom);
	}

	[Fact]
	public void ALifeEventIsDescribedByTheStatsItChanges()
	{
		Assert.Equal(ReadXml.GetString("Stamination") + "+1", lifeprocess.create(3000).valuestring());
		// A lifeprocess with no stat changes is described by the NothingChange string.
		Assert.Equal(ReadXml.GetString("NothingChange"), new lifeprocess().valuestring());
	}

	[Fact]
	public void AHeartStateCanBeAnyOfItsType()
	{
		StartGame();
		var states = new System.Collections.Generic.HashSet<int>();
		// The states are random, so forty draws are taken and their union must equal every status
		// id of type 1.
		for (int i = 0; i < 40; i++)
		{
			PD.status.Clear();
			lifeprocess.create(3000).addstatus(1);
			states.UnionWith(PD.status);
		}
		Assert.Equal(ReadXml.GetIDList("status", "type", "1").OrderBy(id => id), states.OrderBy(id => id));
	}

	[Fact]
	public void ATalentStaysUntilTheWeekOfItsLastRound()
	{
		// Talent 8010001 survives the week from round 19 to 20; the expiry test shows it is
		// dropped at round 20's end.
		Saved(new record_data { LearnedTrickList = { 8010001 }, RecordcomedyInts = { 5001 } }, new JObject { ["Round_current"] = 19, ["Pressure"] = 50, ["Parentdream"] = 50 });
		PlayWeek();
		Assert.Equal(20, PD.Round_current);
		Assert.Contains(8010001, trick_manager.InstanceManager.LearnedTricks.Keys);
	}

	/// <summary>
	/// Joins the course ids, talents, tasks and unlocked skills, each in list order, into one
	/// string so a reload can be compared in a single assert.
	/// </summary>
	static string Ids()
	{
		return string.Join(",", lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList.Select(l => l.Id))
			+ ";" + string.Join(",", trick_manager.InstanceManager.LearnedTricks.Keys) + ";" + string.Join(",", task_manager.InstanceManager.TaskDictionary.Keys) + ";" + string.Join(",", skill_manager.InstanceManager.UnlockDictionary.Keys);
	}
}
