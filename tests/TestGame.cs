using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as the host does: a fresh engine and data folder, the repo's Resources, a fixed seed,
/// and the game's scenes registered; static state a scene would have reset is reset. After the test, no exception
/// may have been thrown by the game's code.</summary>
public abstract class TestGame : IDisposable
{
	protected const string Hud = "Canvas/MainMenu(Clone)";
	protected static player_data PD { get { return player_data.Player_data_instance; } }
	protected static record_data Record { get { return record_manager.InstanceManagerRecord.CurrentRecord; } }

	protected TestGame()
	{
		Engine.Reset();
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Resources", "config"))) dir = Path.GetDirectoryName(dir);
		Engine.ResourcesRoot = Path.Combine(dir, "Resources");
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		UnityEngine.Random.InitState(7);
		MessageCenter.ClearAllListener();
		UIManager.instance.panelStack = new Stack<BasePanel>();
		typeof(SteamManager).GetField("s_EverInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		GameScenes.Register();
	}

	public void Dispose()
	{
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The game screen of a new game (or of the saved one), after its first frames.</summary>
	protected static void StartGame()
	{
		Engine.LoadScene("Main");
		Engine.Run(1);
	}

	protected static GameObject Find(string path) { return Engine.Find(path); }
	protected static T Get<T>(string path) { return Engine.Find(path).GetComponent<T>(); }
	protected static string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }

	/// <summary>A mouse click on the object at path, then the given seconds of frames.</summary>
	protected static void Click(string path, float wait = 0.5f)
	{
		Engine.Click(Engine.Find(path));
		Engine.Run(wait);
	}
}
