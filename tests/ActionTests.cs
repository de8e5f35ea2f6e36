using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The week's actions and the chat: each button that week_data adds to the HUD opens its event, played
/// through clicks to its result; the chats on the way are typed out and clicked on.</summary>
public class ActionTests : TestGame
{
	const string List = Hud + "/action/list/";

	/// <summary>The game screen of a game saved in the round (through the title menu, so the stores take achievements):
	/// week_player.Start adds the round's actions from week_data.</summary>
	static void Week(int round, params int[] tricks)
	{
		Engine.LoadScene("main_menu");
		IOHelper.SetData(record_manager.SavePath, new record_data { LearnedTrickList = tricks.ToList(), Player = new JObject { ["Round_current"] = round } });
		StartGame();
	}

	/// <summary>Waits for the open chat to type its line, clicks it away and gives the line.</summary>
	static string Chat(float typing = 6)
	{
		Engine.Run(typing);
		GameObject chat = Find("Canvas/chat_manager").transform.GetChild(0).gameObject;
		string line = chat.transform.Find("Text").GetComponent<Text>().text;
		Click(chat);
		return line;
	}

	static void Click(GameObject go, float wait = 0.5f)
	{
		Engine.Click(go);
		Engine.Run(wait);
	}

	static GameObject Child(string path, int index = 0) { return Find(path).transform.GetChild(index).gameObject; }
	static string[] Buttons() { return Find(Hud + "/action/list").transform.Cast<Transform>().Select(b => b.name).ToArray(); }
	static bool Shown(string text) { return Find("Canvas").GetComponentsInChildren<Text>().Any(t => t.text == text); }
	static bool Achieved(string name) { return Steamworks.SteamUserStats.Achieved.Contains(name) && rail.rail_api.Achieved.Contains(name); }

	[Fact]
	public void FaceFightOfFiveRoundsAddsTheHpGapToFaceAndShowsTheReward()
	{
		Week(5, 8010001, 8010002);
		float face = PD.Face;
		Click(List + "facefight");
		Assert.Equal("Show them your talents to win face.", Chat());
		Assert.Equal("Aunt Wang wants to compare children.", Text(Hud + "/action/1/Text"));
		Click(Hud + "/action/1/confirm");
		// Each round the opponent speaks, then the first talent offered answers ("无可奈何" once none is left).
		for (int round = 0; round < 5; round++)
		{
			Engine.Run(8);
			Click(Child(Hud + "/action/Panel_fighting(Clone)/list"));
		}
		Engine.Run(5);
		Assert.False(GameObject.Find("Panel_fighting(Clone)"));
		// (100 - 6 - 7 - 8 - 9 - 10) - (30 - 10 - 15)
		Assert.Equal(face + 55, PD.Face);
		Assert.Equal(PD.Face.ToString(), Text(Hud + "/panel_face/Text"));
		Assert.Equal("+55", Text("Canvas/Panel_CommonReward(Clone)/Panel/Text"));
		Assert.Empty(action_manager.InstanceActionManager.FacefightList);
	}

	/// <summary>The opponent's HP reaching zero on the fifth round gives the HP gap to face once.</summary>
	[Fact]
	public void FaceFightWonOnTheFifthRoundAddsTheHpGapOnce()
	{
		Week(5, 8010001);
		float face = PD.Face;
		Click(List + "facefight");
		Chat();
		Click(Hud + "/action/1/confirm");
		Engine.Run(8);
		// As after four rounds: the opponent has 10 HP left, which the talent takes.
		panel_fight fight = Get<panel_fight>(Hud + "/action/Panel_fighting(Clone)");
		fight.Current_round = 4;
		fight.Hp_monster = 10;
		Click(Child(Hud + "/action/Panel_fighting(Clone)/list"), 5);
		Assert.False(GameObject.Find("Panel_fighting(Clone)"));
		Assert.Equal(face + 100 - 6, PD.Face);
	}

	[Fact]
	public void MessageShowsItsTextUntilClosed()
	{
		Week(3);
		Click(List + "message");
		GameObject panel = Find(Hud + "/PanelGameObject(Clone)");
		Assert.Equal("Grandma sends her love.\nBe good!", panel.transform.Find("Text").GetComponent<Text>().text);
		Click(panel.transform.Find("Button").gameObject);
		Assert.False(panel);
		Assert.DoesNotContain("message", Buttons());
	}

	[Fact]
	public void NameRefusesABannedWordThenNamesTheChild()
	{
		Week(2);
		Click(List + "name");
		const string panel = Hud + "/NamePanel(Clone)";
		Engine.Set(Find(panel + "/InputField"), "shitty");
		Click(panel + "/Button");
		Assert.Equal("", Get<InputField>(panel + "/InputField").text);
		Assert.Equal("", PD.self_name);
		Engine.Set(Find(panel + "/InputField"), "Lily");
		Click(panel + "/Button");
		Assert.False(GameObject.Find("NamePanel(Clone)"));
		Assert.Equal("Lily", PD.self_name);
		Assert.Equal("Lily", Record.Name);
	}

	/// <summary>The chat: a first Space speeds the typing up, the next closes the typed chat and applies its effect,
	/// once; a later Space does nothing more.</summary>
	[Fact]
	public void FlowerChatAdvancedBySpaceAppliesItsEffectOnce()
	{
		Week(9);
		float wisdom = PD.Wisdom;
		Click(List + "flower", 0.2f);
		Engine.PressKey(KeyCode.Space);
		Engine.Run(0.6f);
		Assert.True(Shown("A red flower for you!"));
		Engine.PressKey(KeyCode.Space);
		Engine.Run(0.5f);
		Engine.PressKey(KeyCode.Space);
		Engine.Run(0.5f);
		Assert.Equal(0, Find("Canvas/chat_manager").transform.childCount);
		Assert.Equal(wisdom + 10, PD.Wisdom);
	}

	/// <summary>A chat started as the game screen is built, before the chat manager's Start has run.</summary>
	[Fact]
	public void ChatStartedBeforeTheChatManagerStartsIsShown()
	{
		Engine.LoadScene("Main");
		bool closed = false;
		chat_manager.InstanceChatManager.start_chat(620004, 0, 0, () => closed = true, "Hello!");
		Assert.Equal("Hello!", Chat());
		Assert.True(closed);
	}

	[Fact]
	public void ScoreChatGivesMoney()
	{
		Week(17);
		int money = PD.Money;
		Click(List + "score");
		Assert.Equal("Full marks on the test!", Chat());
		Assert.Equal(money + 20, PD.Money);
	}

	[Fact]
	public void FatherTaskWeekGivesTheTaskAndDadTellsIt()
	{
		Week(15);
		week_player.instance.week_start(16);
		Engine.Run(0.5f);
		int task = ReadXml.GetData("ending", PD.father_job).GetInt("task1");
		Assert.True(task_manager.InstanceManager.TaskDictionary.ContainsKey(task));
		Click(List + "fathertask");
		Assert.Equal(ReadXml.GetData("task", task).GetString("desc"), Chat());
		Assert.DoesNotContain("fathertask", Buttons());
	}

	[Fact]
	public void QuestionRefusesAnUnmetAnswerAndAppliesTheChosenOnesEffect()
	{
		Week(11);
		float iq = PD.Iq, eq = PD.Eq;
		Click(List + "question", 2.5f);
		const string panel = Hud + "/QuestionPanel(Clone)";
		Assert.Equal("What is 2 + 3?", Text(panel + "/Panel/question"));
		Click(panel + "/Panel/Button3");
		Assert.True(Shown("不满足条件！还想有这种操作？？"));
		Click(panel + "/Panel/Button1", 2);
		Assert.Equal("Right! Good job.", Text(panel + "/Panel/question"));
		Assert.Equal((iq + 2, eq + 2), (PD.Iq, PD.Eq));
		Click(panel);
		Assert.False(GameObject.Find("QuestionPanel(Clone)"));
	}

	[Fact]
	public void ComedyPlaysOnceAndTheDlcOneStaysLocked()
	{
		Week(3);
		Assert.Equal(new[] { "message", "comedy5001" }, Buttons());
		Click(List + "comedy5001");
		Assert.Equal("A funny thing happened today.", Chat());
		Assert.Contains(5001, Record.RecordcomedyInts);
		week_player.instance.week_start(4);
		Engine.Run(0.5f);
		Assert.DoesNotContain("comedy5001", Buttons());
	}

	[Fact]
	public void TalentShowWithAScoreAboveTheBaseGivesTheFirstAward()
	{
		Week(7, 8010001);
		PD.Iq = PD.Charm = PD.Imagination = PD.Memory = 200;
		float wisdom = PD.Wisdom, face = PD.Face;
		Click(List + "starshow", 2);
		const string panel = Hud + "/Panel_starshow(Clone)";
		// Singing scores 40 x 0.75..1.25 + 1, within (30, 60] of show 1.
		Click(Child(panel + "/mask/list"));
		Click(panel + "/ConfirmGameObject(Clone)/Button");
		string[] host = { "Welcome to the talent show!", "好了，下面有请Bob", "接下来的是Jill", "最终，还有我们的带来的Singing", "And the award goes to...", "Time for the results." };
		foreach (string line in host) Assert.Equal(line, Chat());
		Engine.Run(1);
		Assert.Equal("Singing", Text(panel + "/screen_star/name"));
		foreach (string line in new[] { "恭喜恭喜！", "What a show!", "Now the grand prize!" }) Assert.Equal(line, Chat());
		Engine.Run(1);
		Assert.Equal("Ballet", Text(panel + "/screen_star/name"));
		Assert.Equal("See you next year!", Chat());
		Assert.Equal("Talent shows bring wisdom and face.", Chat());
		Assert.Equal(0, Find("Canvas/chat_manager").transform.childCount);
		Assert.False(GameObject.Find("Panel_starshow(Clone)"));
		Assert.Equal((wisdom + 200, face + 100), (PD.Wisdom, PD.Face));
		Assert.True(Achieved("First-handed"));
		Assert.True(Shown("好了，今年的中国有特长就到这里，我们下期再见！"));
	}

	[Fact]
	public void ClassCadreElectionWonGivesWisdomAndTheAchievement()
	{
		Week(18);
		PD.Charm = 5000;
		float wisdom = PD.Wisdom;
		Click(List + "candidate", 2.5f);
		const string panel = Hud + "/Panel_candidate(Clone)";
		Assert.StartsWith("这次选班干部", Chat());
		// Four rounds of the three candidates' turns; on its own turn the child helps classmates.
		for (int turn = 0; turn < 12; turn++)
		{
			Engine.Run(5);
			GameObject skills = Find(panel + "/Panel/player3/trigger_list");
			if (skills.transform.childCount > 0 && skills.activeSelf) Click(Child(panel + "/Panel/player3/trigger_list").transform.Find("Text").gameObject, 5);
			Click(panel + "/Mask");
		}
		Assert.Equal("当前剩余1回合", Text(panel + "/Text"));
		Assert.Equal("这次班干部选举的结果很明显，我们给掌声鼓励下！", Chat());
		Assert.False(GameObject.Find("Panel_candidate(Clone)"));
		Assert.Equal(wisdom + 20 * 18, PD.Wisdom);
		Assert.True(Achieved("Class cadre"));
	}

	[Fact]
	public void EssayContestWrittenWellGivesTheGoldAward()
	{
		Week(20);
		PD.Iq = PD.Eq = PD.Imagination = PD.Memory = 20000;
		float wisdom = PD.Wisdom;
		Click(List + "composition");
		const string panel = Hud + "/Panel_composite(Clone)";
		Assert.Equal("Write an essay for the contest.", Chat());
		Chat();
		Assert.Equal("My family!", Chat());
		Assert.Equal("现在能想到的，大概就是这些题材了。。。", Chat());
		Assert.Equal("My family", Text(panel + "/title"));
		Assert.Equal(3, Find(panel + "/buttons").transform.childCount);
		Click(Child(panel + "/buttons"), 1);
		Assert.Equal("接下来，我这次要用什么风格写作呢？", Chat());
		Click(Child(panel + "/buttons"), 1);
		Assert.Equal("那就这样开始写吧！", Chat());
		Engine.Run(40);
		Assert.Equal("完成了！不知道会得到什么奖呢？", Chat());
		Assert.False(GameObject.Find("Panel_composite(Clone)"));
		Assert.Equal(wisdom + 1000, PD.Wisdom);
		Assert.True(Achieved("No first"));
	}

	/// <summary>An inspiration clicked late in its 2 s still flies to the stats and gives its gain (with the
	/// child's stats at 0 the writing itself gives nothing).</summary>
	[Fact]
	public void EssayInspirationClickedLateGivesItsGain()
	{
		Week(20);
		PD.Iq = PD.Eq = PD.Imagination = PD.Memory = 0;
		Click(List + "composition");
		const string panel = Hud + "/Panel_composite(Clone)";
		for (int chat = 0; chat < 4; chat++) Chat();
		Click(Child(panel + "/buttons"), 1);
		Chat();
		Click(Child(panel + "/buttons"), 1);
		Engine.Run(6);
		Engine.Click(Child("Canvas/chat_manager"));
		while (Find(panel + "/list").transform.childCount == 0) Engine.Step();
		Panel_composite essay = Get<Panel_composite>(panel);
		int score = essay.Logic + essay.Imagination + essay.Conception + essay.Skill;
		Engine.Run(1.85f);
		Click(Child(panel + "/list"), 1);
		Assert.True(essay.Logic + essay.Imagination + essay.Conception + essay.Skill > score);
	}

	/// <summary>The red packet of round 13 from its button to the start of its first round.</summary>
	static string RedPacket()
	{
		Week(13);
		Click(List + "redpacket");
		Assert.Equal("Keep the red packet money safe!", Chat());
		Engine.Run(2);
		Assert.Equal("Here is a red packet.", Chat());
		Engine.Run(0.6f);
		return Hud + "/Panel_RedPacket(Clone)";
	}

	[Fact]
	public void RedPacketKeptInTheBandGivesItsMoneyAndTheSecondIsTakenByMom()
	{
		string panel = RedPacket();
		int money = PD.Money;
		// Tap whenever the meter sinks under 0.45 (the band is 0.3..0.6) until the 15 s run out.
		Slider meter = Get<Slider>(panel + "/Image_Bg/Slider");
		for (int frame = 0; frame < 19 * 30 && !GameObject.Find("Panel_CommonReward(Clone)"); frame++)
		{
			if (meter.value < 0.45f && frame % 10 == 0) Engine.Click(Find(panel + "/Image_Bg"));
			Engine.Step();
		}
		Assert.Equal("+100", Text(panel + "/Panel_CommonReward(Clone)/Panel/Text"));
		Assert.Equal(money + 100, PD.Money);
		Assert.Equal(PD.Money.ToString(), Text(Hud + "/panel_money/Text"));
		Assert.True(Achieved("Red envelope"));
		Click(panel + "/Panel_CommonReward(Clone)");
		Assert.Equal("Take this red packet.", Chat());
		// Untouched, the meter sinks under the band: Mom keeps the second packet.
		Engine.Run(19);
		Assert.Equal("Mom keeps the money for you.", Chat());
		Assert.False(GameObject.Find("Panel_RedPacket(Clone)"));
		Assert.Equal(money + 100, PD.Money);
	}

	/// <summary>Taps in a row build on each other (the boost decays by 0.018 a frame), so five of them throw the
	/// meter over the top at once and the uncle takes the packet.</summary>
	[Fact]
	public void RedPacketQuickTapsBuildUpOverTheTop()
	{
		string panel = RedPacket();
		for (int tap = 0; tap < 5; tap++)
		{
			Engine.Click(Find(panel + "/Image_Bg"));
			Engine.Step();
		}
		Engine.Run(0.3f);
		Assert.Equal(1, Get<Slider>(panel + "/Image_Bg/Slider").value, 3);
		Assert.Equal("Ha, the money is mine!", Chat());
	}

	[Fact]
	public void CareerChoiceSetsTheIdealFromTheLearnedSkills()
	{
		Week(36);
		foreach (int s in new[] { 8050001, 8020001 }) skill_manager.InstanceManager.LearnedDictionary.Add(s, skill.create(s));
		Click(List + "career");
		Assert.Equal("What do I want to be?", Chat());
		Assert.Equal("Choose your dream.", Chat());
		const string list = Hud + "/Panel_career(Clone)/mask/rect/list";
		Assert.Equal(new[] { "Engineer", "Artist" }, Find(list).GetComponentsInChildren<Text>().Select(t => t.text));
		Click(list + "/3");
		Assert.Equal("似乎目前的理想是成为Artist呢！", Chat());
		Assert.False(GameObject.Find("Panel_career(Clone)"));
		Assert.Equal(3, PD.ideal);
	}

	[Fact]
	public void PlanStaysShutWhileTheWeeksActionsAreLeft()
	{
		Week(3);
		Click(Hud + "/plan_button");
		Assert.False(GameObject.Find("Panel_plan(Clone)"));
		Assert.True(Shown("还有事情没处理完呢！"));
		Click(List + "message");
		Click(List + "comedy5001");
		Chat();
		Click(Hud + "/plan_button");
		Assert.True(GameObject.Find("Panel_plan(Clone)"));
	}
}
