/*
 * Exercises the game screen's side systems on a continued save: UIManager's panel stack, the board
 * tiles and their saved map, the shop and lottery, part-time work, the face reward, gifts to
 * girls, the review puzzle and mail. Begin writes a record holding only the round, since several
 * systems appear only from certain rounds, and then continues it. Continue can also be called on
 * its own to reload what the game itself saved. Most tests set player_data fields through PD
 * before clicking, then compare the data and the text the HUD shows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameAnalyticsSDK;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The side systems of the game screen: UIManager's panels, the naodong board, shop and lottery, part-time
/// work, face reward, girls, the review and mail.</summary>
public class SideTests : TestGame
{
	/// <summary>Continues a saved game at the given round from the title menu.</summary>
	static void Begin(int round)
	{
		Engine.LoadScene("main_menu");
		// The record holds only Round_current, which decides which HUD systems are shown.
		IOHelper.SetData(record_manager.SavePath, new record_data { Player = new JObject { ["Round_current"] = round } });
		Continue();
	}

	static void Continue()
	{
		// Clears MessageCenter's listeners before the reload, as the base constructor does at each
		// test's start.
		MessageCenter.ClearAllListener();
		Engine.LoadScene("main_menu");
		Engine.Run(1);
		Click("gatemenu/menu/newgame");
		Click("gatemenu/Panel_newgame(Clone)/continue", 2);
	}

	/// <summary>Hovers the face reward icon and clicks the button it made (0 ask the parents, 1 part-time work).</summary>
	static void FaceButton(int index)
	{
		Engine.PointerEnter(Find(Hud + "/face_reward"));
		Engine.Run(0.2f);
		// The buttons made by the hover come after the icon's first child, hence index + 1: 0 asks
		// the parents and 1 opens work.
		Engine.Click(Find(Hud + "/face_reward").transform.GetChild(index + 1).gameObject);
		Engine.Run(1);
	}

	[Fact]
	public void EachPanelIsPushedFromItsHudButtonAndClosed()
	{
		Begin(10);
		PD.Iq = 12;
		// For each of the four HUD buttons, the matching panel must be on top of the stack while
		// open. Closing it must leave only the base panel.
		foreach (string p in new[] { "task", "skill", "player_data", "activity" })
		{
			// player_data is the only button whose panel name differs from its own:
			// Panel_player_info.
			string panel = "Canvas/" + (p == "player_data" ? "Panel_player_info" : "Panel_" + p) + "(Clone)";
			Click(Hud + "/Button_" + p);
			Assert.Same(Find(panel).GetComponent<BasePanel>(), UIManager.instance.panelStack.Peek());
			// The info panel shows the IQ of 12 set just before.
			if (p == "player_data") Assert.Equal("12", Text(panel + "/IQ"));
			Click(panel + "/close");
			// Substring(7) drops the "Canvas/" prefix so GameObject.Find gets the bare name. For
			// example, "Canvas/Panel_task(Clone)" becomes "Panel_task(Clone)".
			Assert.Null(GameObject.Find(panel.Substring(7)));
			Assert.Single(UIManager.instance.panelStack);
		}
		// The HUD's hover tips still show, the wisdom panel's and the profile's friend and shadow parts'.
		Click(Hud + "/personal_info_button");
		// Each part's hover must activate the shared tips object; the part name is the failure
		// message.
		foreach (string part in new[] { "panel_wisdom", "Panel_info(Clone)/friend", "Panel_info(Clone)/shadow" })
		{
			Engine.PointerEnter(Find(Hud + "/" + part));
			Engine.Run(0.1f);
			Assert.True(Find("tips_property_manager/PaneltipsGameObject(Clone)").activeSelf, part);
			Engine.PointerExit(Find(Hud + "/" + part));
			Engine.Run(0.1f);
		}
	}

	[Fact]
	public void ADugTileRaisesItsStatAndTheSavedBoardComesBackTheSame()
	{
		Begin(3);
		Click(Hud + "/naodong_button");
		naodong[] tiles = Find(Hud + "/map/naodonglist_0(Clone)").GetComponentsInChildren<naodong>();
		// Board writes each tile as type:value:magic in child order, so the whole board can be
		// compared as one string after the reload.
		string Board() { return string.Join(" ", tiles.Select(n => n.valueType + ":" + n.value + ":" + n.magic_type)); }
		string before = Board();
		// An unlocked wisdom tile without magic is chosen so the gain is exactly its value.
		naodong tile = tiles.First(n => n.cur_state == naodong.State.Unlock && n.valueType == NaodongValueType.Wisdom && n.magic_type == 0);
		Click(Hud + "/map/naodonglist_0(Clone)/" + tile.name);
		Assert.Equal(naodong.State.Done, tile.cur_state);
		// Wisdom equals the tile's value, so the dig adds onto a start of zero.
		Assert.Equal(tile.value, PD.Wisdom);
		// Digging spends potential, which a new game shows as 40.
		Assert.True(PD.Potentiality < 40);
		Assert.Equal(tile.value.ToString(), Text(Hud + "/panel_wisdom/Text"));
		// The saved map file holds 12 entries under key "1", one for each tile of the board.
		Assert.Equal(12, JObject.Parse(File.ReadAllText(Application.persistentDataPath + DEF.PATH_SAVE_NAODONG_MAP))["1"].Count());
		// The same round continued: the saved board gives each tile its own id again.
		Continue();
		Click(Hud + "/naodong_button");
		tiles = Find(Hud + "/map/naodonglist_0(Clone)").GetComponentsInChildren<naodong>();
		// tiles was fetched again because the scene was rebuilt. Each tile must come back with the
		// same type, value and magic.
		Assert.Equal(before, Board());
		Assert.Equal(12, map_init.Instance.NaodongMaps[1].Count);
	}

	/// <summary>Round 1 spends potential only on the board, so digging all of it must bring the plan (below 10).</summary>
	[Theory, MemberData(nameof(Seeds))]
	public void DiggingTheFirstBoardLeadsToThePlan(int seed)
	{
		// Each seed gives a different board. The two guide steps are clicked first so the board
		// can be used.
		UnityEngine.Random.InitState(seed);
		StartGame();
		Engine.Run(3);
		Click(Hud + "/guide_player(Clone)/0", 1);
		Click(Hud + "/guide_player(Clone)/1", 1);
		Click(Hud + "/naodong_button");
		// 36 clicks go three times over the 12 tiles named naodong0 to naodong11, so tiles
		// unlocked by earlier digs are reached too. For example, i = 13 clicks naodong1 again.
		for (int i = 0; i < 36; i++) Click(Hud + "/map/naodonglist_0(Clone)/naodong" + i % 12, 1);
		Assert.True(PD.Potentiality < 10, PD.Potentiality + " potential left");
		Assert.True(Find(Hud + "/plan_button").activeSelf);
	}

	/// <summary>
	/// Seeds 0 to 19, one test case each.
	/// </summary>
	public static IEnumerable<object[]> Seeds() { return Enumerable.Range(0, 20).Select(s => new object[] { s }); }

	[Fact]
	public void AnItemBoughtCostsItsPriceAndGivesItsEffect()
	{
		Begin(10);
		// With 100 money, the 50 left shows that item 2 costs 50.
		PD.Money = 100;
		Click(Hud + "/button_shop", 2);
		string item = Hud + "/Panel_shop(Clone)/mask/Rect/list/2";
		// Hovering the item shows its info, and pressing down on it buys it.
		Engine.PointerEnter(Find(item));
		Engine.Run(0.2f);
		Assert.Equal("Game box", Text(Hud + "/Panel_shop(Clone)/info/name"));
		Engine.PointerDown(Find(item));
		Engine.Run(0.5f);
		Assert.Equal(50, PD.Money);
		Assert.Equal("50", Text(Hud + "/panel_money/Text"));
		// The purchase adds lifeprocess 720001 and records a money sink event of 50 tagged with
		// item 2.
		Assert.Contains(lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList, l => l.Id == 720001);
		Assert.Equal("resource Sink money 50 shopItem 2", GameAnalytics.Events.Last(e => e.StartsWith("resource")));
		// A one-time item is not sold twice.
		Click(Hud + "/Panel_shop(Clone)/info/buy");
		Assert.Equal(50, PD.Money);
		// BoughtList holds item 2 only once after the second buy attempt.
		Assert.Equal(new[] { 2 }, shop.InstanceShop.BoughtList);
	}

	[Fact]
	public void ALotteryTicketKeptOverTheWeekPaysByItsNumbers()
	{
		Begin(11);
		PD.Money = 100;
		// One ticket may be bought; it costs 40, leaving 60 of the 100.
		PD.lotteryCount = 1;
		Click(Hud + "/button_shop", 2);
		Click(Hud + "/Panel_shop(Clone)/Image_Lottery");
		Click(Hud + "/Panel_Lottery(Clone)/Image_Buy", 3);
		Assert.Equal(60, PD.Money);
		int[] ticket = PD.lotteryNum;
		// The ticket holds four distinct numbers from 1 to 30.
		Assert.Equal(4, ticket.Distinct().Count(n => n >= 1 && n <= 30));
		Assert.Equal(ticket[0].ToString(), Text(Hud + "/Panel_Lottery(Clone)/Text_Num1"));
		// The draw comes next week: three of the ticket's numbers drawn pay half the 400 pot.
		PD.lotteryRewardNum = new[] { ticket[2], ticket[0], Enumerable.Range(1, 30).First(n => !ticket.Contains(n)), ticket[1] };
		// The game saves, and continuing loads the ticket and draw back from the record.
		record_manager.InstanceManagerRecord.save_data();
		Continue();
		Assert.Equal(ticket, PD.lotteryNum);
		Click(Hud + "/button_shop", 2);
		// Opening the lottery with a draw present pays out, clears the ticket and resets the count
		// to 0.
		Click(Hud + "/Panel_shop(Clone)/Image_Lottery", 4);
		Assert.Equal(260, PD.Money);
		Assert.Null(PD.lotteryNum);
		Assert.Equal(0, PD.lotteryCount);
		Assert.Equal(ticket[2].ToString(), Text(Hud + "/Panel_Lottery(Clone)/Image_Paper/Text_Paper1"));
	}

	[Fact]
	public void AJobWorkedPaysMoney()
	{
		Begin(12);
		// The work panel opens with Sell papers selected.
		FaceButton(1);
		string work = Hud + "/Panel_work(Clone)";
		Assert.Equal("Sell papers", Text(work + "/info/name"));
		// Twelve seconds run the job to its end.
		Click(work + "/info/Button", 12);
		Assert.Equal(30, PD.Potentiality);
		panel_working working = Get<panel_working>(work + "/PanelworkinGameObject(Clone)");
		Assert.True(working.is_done);
		Assert.True(PD.Money >= 20);
		// Pay is 20 times the multiplier, rounded up. For example, 1.12 gives 22.4, which becomes
		// 23.
		Assert.Equal(Mathf.CeilToInt(20 * working.Multiplier), PD.Money);
		Assert.Equal(PD.Money.ToString(), Text(Hud + "/panel_money/Text"));
		// A multiplier of 1.3 reached by three boosts of 0.1 pays 1.3 times the money, not one more.
		working.Multiplier = 1f;
		for (int i = 0; i < 3; i++) working.Multiplier += 0.1f;
		int money = PD.Money;
		// done() is called directly to pay once more at the set multiplier; the pay must be 26,
		// which is 20 × 1.3.
		working.done();
		Assert.Equal("1.3", working.ValueText.text);
		Assert.Equal(money + 26, PD.Money);
		// Clicking the finished working panel ends the work.
		Click(work + "/PanelworkinGameObject(Clone)", 2);
		Assert.False(panel_work.InstancePanelWork.isWorking);
	}

	[Fact]
	public void TheLastJobConsumedLeavesAnEmptyListThatStillOpens()
	{
		Begin(12);
		// The job list is replaced by job 1003 alone. Working it pays 50 at once and leaves the
		// list empty.
		workmanager.InstanceWorkmanager.MyworkInts = new List<int> { 1003 };
		FaceButton(1);
		string work = Hud + "/Panel_work(Clone)";
		Click(work + "/info/Button");
		Assert.Equal(50, PD.Money);
		Assert.Equal(0, Find(work + "/mask/Rect/list").transform.childCount);
		// A second click on the empty list changes nothing.
		Click(work + "/info/Button");
		Assert.Equal(50, PD.Money);
		FaceButton(1);
		// Opening the work panel again on an empty list must log no error.
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AJobOfAnotherTypePaysAtOnceAndLeavesTheListAndThePanelUsable()
	{
		Begin(12);
		// Job 1003 is added after the usual jobs. Choosing it pays 50 at once and takes 20
		// potential.
		workmanager.InstanceWorkmanager.MyworkInts.Add(1003);
		FaceButton(1);
		string work = Hud + "/Panel_work(Clone)";
		Click(work + "/mask/Rect/list/1003");
		Click(work + "/info/Button");
		Assert.Equal(50, PD.Money);
		Assert.Equal(20, PD.Potentiality);
		// Job 1003 leaves the list, and the info falls back to Sell papers, which still starts its
		// timed work.
		Assert.Equal(new[] { "1001", "1002" }, Find(work + "/mask/Rect/list").transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal("Sell papers", Text(work + "/info/name"));
		Click(work + "/info/Button");
		Assert.NotNull(Find(work + "/PanelworkinGameObject(Clone)"));
	}

	[Fact]
	public void HoveringTheFaceRewardIconKeepsItsOwnParts()
	{
		Begin(12);
		GameObject icon = Find(Hud + "/face_reward");
		GameObject cue = icon.transform.Find("cue").gameObject;
		// Two hover-and-leave cycles and a third hover must keep the icon's cue child and exactly
		// four children, so repeated hovers neither destroy its parts nor pile up buttons.
		for (int i = 0; i < 2; i++)
		{
			Engine.PointerEnter(icon);
			Engine.Run(0.2f);
			Engine.PointerExit(icon);
			Engine.Run(0.2f);
		}
		Engine.PointerEnter(icon);
		Engine.Run(0.2f);
		Assert.False(cue == null);
		Assert.Equal(4, icon.transform.childCount);
	}

	[Fact]
	public void APotentialSpriteIsCollectedOnce()
	{
		Begin(10);
		// A bare potential_sprite is created on its own. Two hovers must add 2 potential only once
		// and destroy the object.
		GameObject sprite = new GameObject("potential_sprite");
		sprite.AddComponent<potential_sprite>();
		Engine.Run(0.1f);
		float potential = PD.Potentiality;
		Engine.PointerEnter(sprite);
		Engine.Run(0.1f);
		Engine.PointerEnter(sprite);
		Engine.Run(1);
		Assert.Equal(potential + 2, PD.Potentiality);
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(sprite == null);
	}

	[Fact]
	public void AFaceRewardCardWonGivesItsReward()
	{
		Begin(12);
		PD.Face = 100;
		// Face 100 and two reward times let the first card, Zoo, be claimed. This records id 1,
		// adds lifeprocess 730001, updates the remaining count text and hides the card's button.
		facereward_manager.InstanceFacerewardManager.RewardTimes = 2;
		FaceButton(0);
		string card = Hud + "/Panel_facereward(Clone)/main/item1";
		Assert.Equal("Zoo", Text(card + "/name"));
		Click(card + "/Button", 1);
		Assert.Equal(new[] { 1 }, facereward_manager.InstanceFacerewardManager.AlreadyIds);
		Assert.Contains(lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList, l => l.Id == 730001);
		Assert.Equal("可向父母索取1次", Text(Hud + "/Panel_facereward(Clone)/main/reward_time"));
		Assert.Equal("OK, we go.", Text(Hud + "/Panel_facereward(Clone)/spine/Text"));
		Assert.False(Find(card + "/Button").activeSelf);
	}

	[Fact]
	public void AGiftRaisesAGirlsAffection()
	{
		Begin(28);
		PD.Money = 100;
		Click(Hud + "/button_girl");
		Assert.Equal("Lily", Text(Hud + "/Panel_girls(Clone)/Panel/list/1001/Button_Name/Text_Name"));
		// Round 28 shows the girls; clicking the first background opens a chat and leaves
		// potential at 20.
		Click(Hud + "/Panel_girls(Clone)/Panel/Bgs/bg_bg1");
		Assert.Equal(20, PD.Potentiality);
		XmlList gifts = ReadXml.GetList("girl_gift");
		// Gift(i) finds the gift table row whose name matches the text on chat button i.
		XmlData Gift(int i) { return gifts.Get(ReadXml.GetIDList("girl_gift").First(id => gifts.Get(id).GetString("name") == Text(Hud + "/ChatGameObject(Clone)/Panel/Button" + i + "/Text"))); }
		// The button whose gift gives girl 1001 the highest total of specific plus base affection
		// is chosen. For example, totals of 5, 12 and 8 choose button 2.
		int best = Enumerable.Range(1, 3).OrderBy(i => -Gift(i).GetInt("girl1001") - Gift(i).GetInt("base_loving")).First();
		XmlData gift = Gift(best);
		Click(Hud + "/ChatGameObject(Clone)/Panel/Button" + best);
		// Affection starts at 0, so it must equal the gift's total.
		Assert.Equal(gift.GetInt("girl1001") + gift.GetInt("base_loving"), girlmanager.InstanceGirlmanager.GirlsDictionary[1001]);
		Assert.True(girlmanager.InstanceGirlmanager.GirlsDictionary[1001] > 0);
		Assert.Equal(100 - gift.GetInt("needmoney"), PD.Money);
	}

	[Fact]
	public void AGiftNeverLowersAffectionAboveItsCap()
	{
		Begin(28);
		PD.Money = 100;
		Click(Hud + "/button_girl");
		// Affection is set to 150 before the chat opens.
		girlmanager.InstanceGirlmanager.GirlsDictionary[1001] = 150;
		Click(Hud + "/Panel_girls(Clone)/Panel/Bgs/bg_bg1");
		// The best gift, capped at 100 or less, keeps the 150 already earned.
		XmlList gifts = ReadXml.GetList("girl_gift");
		int Gain(int i) { XmlData g = gifts.Get(ReadXml.GetIDList("girl_gift").First(id => gifts.Get(id).GetString("name") == Text(Hud + "/ChatGameObject(Clone)/Panel/Button" + i + "/Text"))); return g.GetInt("girl1001") + g.GetInt("base_loving"); }
		int best = Enumerable.Range(1, 3).OrderBy(i => -Gain(i)).First();
		// A positive gain makes the unchanged 150 meaningful, and money below 100 shows the gift
		// was given.
		Assert.True(Gain(best) > 0);
		Click(Hud + "/ChatGameObject(Clone)/Panel/Button" + best);
		Assert.True(PD.Money < 100);
		Assert.Equal(150, girlmanager.InstanceGirlmanager.GirlsDictionary[1001]);
	}

	[Fact]
	public void EveryNaodongBoardCanBeDrawnForANewSlot()
	{
		Begin(3);
		map_init map = map_init.Instance;
		var drawn = new HashSet<int>();
		// curDateListNum is swept from 100 to 129. Each randomlist call picks a board, and all
		// three boards of SceneList must be picked.
		for (map.curDateListNum = 100; map.curDateListNum < 130; map.curDateListNum++)
		{
			map.randomlist();
			drawn.Add(map.SceneList.IndexOf(map.NaodongListGameObject));
		}
		Assert.Equal(new[] { 0, 1, 2 }, drawn.OrderBy(i => i));
	}

	/// <summary>The review the week's end opens every fifth round (myplayer.CheckReview, from endweek).</summary>
	static panel_review Review()
	{
		myplayer.instanceMyplayer.CheckReview();
		Engine.Run(1);
		return panel_review.InstancePanelReview;
	}

	static List<int> Tiles(panel_review review)
	{
		// The ids of the review row's tiles, in child order.
		return review.ListGameObject.transform.Cast<Transform>().Select(t => t.GetComponent<review_point>().id).ToList();
	}

	[Fact]
	public void AReviewQuestionAnsweredGivesWisdom()
	{
		Begin(10);
		panel_review review = Review();
		GameObject[] answers = { review.answer1, review.answer2, review.answer3 };
		GameObject answer = null;
		// At most 19 clicks, stopping as soon as any answer's question is satisfied.
		for (int k = 0; k < 19 && answer == null; k++)
		{
			// The player clicks away the tile that brings three equal ones together, a merged one costing 2 like any.
			List<int> ids = Tiles(review);
			// pick is the first index whose removal leaves three equal neighbours in the remaining
			// eight; if there is none, FirstOrDefault gives 0. For example, in 1, 2, 1, 1,
			// removing the 2 at index 1 brings 1, 1, 1 together.
			int pick = Enumerable.Range(0, 9).FirstOrDefault(i => { var l = ids.Where((_, j) => j != i).ToList(); return Enumerable.Range(0, 6).Any(j => l[j] == l[j + 1] && l[j] == l[j + 2]); });
			float potential = PD.Potentiality;
			Engine.Click(review.ListGameObject.transform.GetChild(pick).gameObject);
			Engine.Run(2);
			Assert.Equal(potential - 2, PD.Potentiality);
			// check_question is asked for each answer, using the number in its name.
			answer = answers.FirstOrDefault(a => review.check_question(int.Parse(a.name)));
		}
		XmlData question = ReadXml.GetData("review_question", int.Parse(answer.name));
		// The satisfied answer shows the "on" sprite, whose name is the last part of the resource
		// path.
		Assert.Equal("UI/review/review_button_on".Split('/').Last(), answer.GetComponent<Image>().sprite.name);
		Engine.Click(answer);
		Engine.Run(1);
		// Wisdom rises from 0 to the question's reward, and the HUD shows the same text.
		Assert.Equal(float.Parse(question.GetString("reward")), PD.Wisdom);
		Assert.Equal(question.GetString("reward"), Text(Hud + "/panel_wisdom/Text"));
	}

	[Fact]
	public void AQuestionMissingOneOfTwoEqualTilesGivesNothing()
	{
		Begin(10);
		panel_review review = Review();
		GameObject answer = new[] { review.answer1, review.answer2, review.answer3 }.First(a => a.name == "2");
		// Question 2 wants 1002, 3001 and 3001; the row holds 1002 and a single 3001.
		int[] row = { 1002, 3001, 1001, 2001, 1001, 2001, 1001, 2001, 1001 };
		// init sets each tile's id directly, giving a known row.
		for (int i = 0; i < 9; i++) review.ListGameObject.transform.GetChild(i).GetComponent<review_point>().init(row[i]);
		Engine.Click(answer);
		Engine.Run(1);
		// A miss gives no wisdom and leaves the row untouched.
		Assert.Equal(0, PD.Wisdom);
		Assert.Equal(row, Tiles(review));
		// With 3001 at index 2, the row starts 1002, 3001, 3001. Answering gives 30 wisdom,
		// removes those three tiles, and moves the six after them to the front.
		review.ListGameObject.transform.GetChild(2).GetComponent<review_point>().init(3001);
		Engine.Click(answer);
		Engine.Run(1);
		Assert.Equal(30, PD.Wisdom);
		Assert.Equal(new[] { 2001, 1001, 2001, 1001, 2001, 1001 }, Tiles(review).Take(6));
	}

	[Fact]
	public void TheMailOfAnOpeningTaskIsShownAndTaken()
	{
		Begin(13);
		// The week's end hands on to week 14, which opens task 1003 (its open effect sends mail 10031).
		week_player.instance.week_start(14);
		Engine.Run(1);
		string mail = "Canvas/Panel_mail(Clone)/mail/10031";
		Assert.Equal("New wish", Text(mail + "/title"));
		// The reward text is compared as the game builds it, trailing space included.
		Assert.Equal("记忆力 ", Text(mail + "/reward"));
		// The mail panel goes on top of the stack. Taking the mail empties the mail stack and pops
		// the panel, leaving a single panel.
		Assert.IsType<Panel_mail>(UIManager.instance.panelStack.Peek());
		Click("Canvas/Panel_mail(Clone)/mail/Button");
		Assert.Empty(mail_manager.InstanceManager.MailstackMails);
		Assert.Null(GameObject.Find("Panel_mail(Clone)"));
		Assert.Single(UIManager.instance.panelStack);
	}
}
