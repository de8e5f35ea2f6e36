using Newtonsoft.Json.Linq;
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
		Assert.Null(GameObject.Find("opening"));
		Click("gatemenu/menu/newgame");
		Click("gatemenu/Panel_restart(Clone)/start", 2);
		Assert.Equal("Main", Engine.ActiveScene);
		Assert.IsType<Panel_mainMenu>(UIManager.instance.panelStack.Peek());
		Assert.Equal(1, PD.Round_current);
		Assert.Equal("40/100", Text(Hud + "/panel_potential/Text"));
		// The systems that open by later rounds are hidden.
		Assert.All(new[] { "panel_money", "button_shop", "button_girl", "face_reward", "panel_pressure", "panel_parentdream", "Panel_mainplay/Toggle_learn" },
			p => Assert.False(Find(Hud + "/" + p).activeSelf));
	}

	[Fact]
	public void ContinueLoadsTheSavedRecordIntoTheGameScreen()
	{
		Engine.LoadScene("main_menu");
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
}
