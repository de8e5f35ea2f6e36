/*
 * Checks the ways into a game: a new game from the title, continuing a saved record, leaving a
 * game for the title, and a guide overlay whose target was rebuilt. Each test loads scenes through
 * Engine. It then asserts on UIManager's panel stack, on player_data through PD and on the HUD
 * texts.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The start: the title menu, new game and continue through "loading" to the game screen.</summary>
public class StartTests : TestGame
{
	[Fact]
	public void NewGameFromTheTitleMenuReachesTheGameScreenWithTheHudShowingThePlayer()
	{
		Engine.LoadScene("main_menu");
		Engine.Run(9);
		// After nine seconds, the opening object is gone.
		Assert.Null(GameObject.Find("opening"));
		Click("gatemenu/menu/newgame");
		Click("gatemenu/Panel_restart(Clone)/start", 2);
		Assert.Equal("Main", Engine.ActiveScene);
		Assert.IsType<Panel_mainMenu>(UIManager.instance.panelStack.Peek());
		Assert.Equal(1, PD.Round_current);
		// A new game starts at round 1 with 40 of 100 potential shown.
		Assert.Equal("40/100", Text(Hud + "/panel_potential/Text"));
		// The systems that open by later rounds are hidden.
		Assert.All(new[] { "panel_money", "button_shop", "button_girl", "face_reward", "panel_pressure", "panel_parentdream", "Panel_mainplay/Toggle_learn" },
			p => Assert.False(Find(Hud + "/" + p).activeSelf));
	}

	[Fact]
	public void ContinueLoadsTheSavedRecordIntoTheGameScreen()
	{
		Engine.LoadScene("main_menu");
		// The saved wisdom of 123.5 must show as 124 on the HUD, rounded.
		IOHelper.SetData(record_manager.SavePath, new record_data { Generations = 2, Player = new JObject { ["Round_current"] = 7, ["Wisdom"] = 123.5f } });
		Engine.LoadScene("main_menu");
		Engine.Run(1);
		Assert.True(Find("gatemenu/menu/collect/RedPoint").activeSelf);
		Click("gatemenu/menu/newgame");
		Click("gatemenu/Panel_newgame(Clone)/continue", 2);
		Assert.Equal(7, PD.Round_current);
		Assert.Equal(2, PD.Generations);
		Assert.Equal("124", Text(Hud + "/panel_wisdom/Text"));
	}

	[Fact]
	public void GoingBackToTheTitleLeavesNoHudListenerOnTheDestroyedGameScreen()
	{
		IOHelper.SetData(record_manager.SavePath, new record_data { Player = new JObject { ["Round_current"] = 12 } });
		StartGame(); // the money and the sliders show from round 12
		Assert.True(Find(Hud + "/panel_money").activeSelf);
		Engine.LoadScene("main_menu");
		// MessageCenter's private listeners dictionary is read by reflection. Every delegate whose
		// target is a destroyed MonoBehaviour, which compares equal to null, is named, and none
		// may be left.
		var listeners = (Dictionary<string, MessageCenter.delmsgdelivery>)typeof(MessageCenter)
			.GetField("listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Empty(listeners.Values.Where(d => d != null).SelectMany(d => d.GetInvocationList())
			.Select(d => d.Target).OfType<MonoBehaviour>().Where(mb => mb == null).Select(mb => mb.GetType().Name));
	}

	[Fact]
	public void AGuideStepWhoseTargetWasRebuiltAdvancesOncePerClick()
	{
		StartGame();
		GameObject a = new GameObject("guide_a"), b = new GameObject("guide_b"), step = new GameObject("0");
		step.SetActive(false);
		// Name is assigned while the step is inactive, before it is enabled.
		step.AddComponent<Panel_GuideBase>().Name = new[] { "guide_a", "guide_b" };
		step.SetActive(true);
		step.GetComponent<Panel_GuideBase>().AddListener();
		Object.Destroy(b);
		Engine.Run(0.1f);
		new GameObject("guide_b");
		Click("0"); // the overlay looks its targets up again
		// A single handler on guide_a after the click shows the fresh lookup did not add a second
		// one.
		Assert.Single(EventTriggerListener.Get(a).onClick.GetInvocationList());
	}
}
