// Stand-in for Steamworks.NET (namespace Steamworks): a Steam client that is always running and owns the game;
// achievements are kept in memory and each one set is printed. Not the real package.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Steamworks
{
	public struct AppId_t { public static readonly AppId_t Invalid; }
	public struct GameOverlayActivated_t { }
	public sealed class Callback<T> { }
	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

	public static class SteamAPI
	{
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID) { return false; }
		public static bool Init() { return true; }
		public static void RunCallbacks() { }
		public static void Shutdown() { }
	}
	public static class Packsize { public static bool Test() { return true; } }
	public static class DllCheck { public static bool Test() { return true; } }
	public static class SteamClient { public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction) { } }
	public static class SteamFriends { public static string GetPersonaName() { return "Player"; } }

	public static class SteamUserStats
	{
		static readonly HashSet<string> achieved = new HashSet<string>();
		/// <summary>The achievements set so far, for tests.</summary>
		public static IReadOnlyCollection<string> Achieved { get { return achieved; } }
		public static bool RequestCurrentStats() { return true; }
		public static bool SetAchievement(string pchName)
		{
			if (achieved.Add(pchName)) Debug.Log("Steam achievement: " + pchName);
			return true;
		}
		public static bool StoreStats() { return true; }
	}
}
