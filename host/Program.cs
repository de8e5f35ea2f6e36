// The start example: does the engine's part headless. Points Resources at the repo's Resources/, registers the
// game's scenes (GameScenes), loads "main_menu" and runs frames on typed commands from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string dir = AppContext.BaseDirectory;
		while (dir != null && !Directory.Exists(Path.Combine(dir, "Resources", "config"))) dir = Path.GetDirectoryName(dir);
		Engine.ResourcesRoot = Path.Combine(dir ?? ".", "Resources");
		// Register adds "main_menu" among the scenes, so it runs before the load.
		GameScenes.Register();
		Engine.LoadScene("main_menu");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// Splits only at the first space, so "set menu/a b 0.5" gives "set" and "menu/a b
			// 0.5".
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			string arg = words.Length > 1 ? words[1] : "";
			try
			{
				// Only "quit" returns false; an exception is printed and reading goes on.
				if (!Run(words[0], arg)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
			}
		}
	}

	static bool Run(string command, string arg)
	{
		switch (command)
		{
			case "quit": return false;
			// Invariant culture reads "0.5" the same in any locale.
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
			case "show": Console.Write(Engine.Show(arg == "" ? null : Engine.Find(arg))); return true;
			case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
			case "click": Engine.Click(Engine.Find(arg)); break;
			case "enter": Engine.PointerEnter(Engine.Find(arg)); break;
			case "exit": Engine.PointerExit(Engine.Find(arg)); break;
			case "down": Engine.PointerDown(Engine.Find(arg)); break;
			case "up": Engine.PointerUp(Engine.Find(arg)); break;
			case "set":
				// The value is the text after the last space, so the object's name may hold
				// spaces.
				int cut = arg.LastIndexOf(' ');
				Engine.Set(Engine.Find(arg.Substring(0, cut)), arg.Substring(cut + 1));
				break;
			default: Console.WriteLine("unknown command: " + command); return true;
		}
		// Commands that break here get one Step after acting; "wait", "show" and unknown ones
		// return before it.
		Engine.Step();
		return true;
	}
}
