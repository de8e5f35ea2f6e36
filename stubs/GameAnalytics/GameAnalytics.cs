// Stand-in for the GameAnalytics SDK (namespace GameAnalyticsSDK): each event is printed and kept in a list instead
// of being sent. Not the real package.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType { Sink = 2 }

	public static class GameAnalytics
	{
		static readonly List<string> events = new List<string>();
		/// <summary>The events sent so far, as printed after "GameAnalytics: ", for tests.</summary>
		public static IReadOnlyList<string> Events { get { return events; } }
		static void Send(string e) { events.Add(e); Debug.Log("GameAnalytics: " + e); }
		public static void NewDesignEvent(string eventName) { Send("design " + eventName); }
		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
			Send("resource " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
		}
	}
}
