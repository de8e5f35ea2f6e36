using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as the host does: a fresh engine and data folder, the repo's Resources, a fixed seed.</summary>
public abstract class TestGame
{
	protected TestGame()
	{
		Engine.Reset();
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "Resources", "config"))) dir = Path.GetDirectoryName(dir);
		Engine.ResourcesRoot = Path.Combine(dir, "Resources");
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
		UnityEngine.Random.InitState(7);
	}
}
