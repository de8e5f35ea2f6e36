// Stand-in for the WeGame rail SDK (namespace rail): starts without a restart; achievements are kept in memory and
// each one made is printed; no DLC is ever installed, so a DLC check result reports nothing; files live in memory
// (there is no cloud storage here). Events queued by the async calls reach their callbacks in RailFireEvents.
// Not the real package.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace rail
{
	public enum RailResult { kSuccess, kFailure }
	public enum RAILEventID { kRailEventDlcCheckAllDlcsStateReadyResult }
	public delegate void RailEventCallBackHandler(RAILEventID event_id, EventBase data);
	public class EventBase { public RailResult result; }
	public class CheckAllDlcsStateReadyResult : EventBase { }
	public class PlayerAchievementReceived : EventBase { }
	public class RailGameID { public ulong id_; }
	public class RailID { public RailID(ulong id) { } }
	public class RailDlcID { public RailDlcID(ulong id) { } }

	public interface IRailComponent { void Release(); }
	public interface IRailFile : IRailComponent
	{
		uint GetSize();
		uint Read(byte[] buff, uint buff_size, out RailResult result);
		uint Write(byte[] buff, uint buff_size, out RailResult result);
		void Close();
	}
	public interface IRailStorageHelper
	{
		IRailFile OpenFile(string filename);
		IRailFile CreateFile(string filename);
		bool IsFileExist(string filename);
	}
	public interface IRailPlayerAchievement
	{
		RailResult AsyncRequestAchievement(string user_data);
		RailResult HasAchieved(string name, out bool achieved);
		RailResult MakeAchievement(string name);
		RailResult AsyncStoreAchievement(string user_data);
	}
	public interface IRailAchievementHelper { IRailPlayerAchievement CreatePlayerAchievement(RailID player); }
	public interface IRailDlcHelper
	{
		RailResult AsyncCheckAllDlcsStateReady(string user_data);
		bool IsDlcInstalled(RailDlcID dlc_id);
	}
	public interface IRailFactory
	{
		IRailAchievementHelper RailAchievementHelper();
		IRailDlcHelper RailDlcHelper();
		IRailStorageHelper RailStorageHelper();
	}

	public class RailCallBackHelper
	{
		public static readonly RailCallBackHelper Instance = new RailCallBackHelper();
		internal readonly Dictionary<RAILEventID, RailEventCallBackHandler> handlers = new Dictionary<RAILEventID, RailEventCallBackHandler>();
		public void RegisterCallback(RAILEventID event_id, RailEventCallBackHandler handler) { handlers[event_id] = handler; }
		public void UnregisterCallback(RAILEventID event_id) { handlers.Remove(event_id); }
	}

	public static class rail_api
	{
		static readonly HashSet<string> achieved = new HashSet<string>();
		static readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
		static readonly List<(RAILEventID id, EventBase data)> events = new List<(RAILEventID, EventBase)>();
		static bool initialized;
		/// <summary>The achievements made so far, for tests.</summary>
		public static IReadOnlyCollection<string> Achieved { get { return achieved; } }

		public static bool RailNeedRestartAppForCheckingEnvironment(RailGameID game_id, int argc, string[] argv) { return false; }
		// True once an earlier call initialized rail: the game's first call asks whether it already is.
		public static bool RailInitialize() { bool was = initialized; initialized = true; return was; }
		public static void RailFinalize() { initialized = false; }
		public static IRailFactory RailFactory() { return new Rail(); }
		public static void RailFireEvents()
		{
			var due = events.ToArray();
			events.Clear();
			foreach (var e in due)
				if (RailCallBackHelper.Instance.handlers.TryGetValue(e.id, out RailEventCallBackHandler h)) h(e.id, e.data);
		}

		class Rail : IRailFactory, IRailAchievementHelper, IRailPlayerAchievement, IRailDlcHelper, IRailStorageHelper
		{
			public IRailAchievementHelper RailAchievementHelper() { return this; }
			public IRailDlcHelper RailDlcHelper() { return this; }
			public IRailStorageHelper RailStorageHelper() { return this; }
			public IRailPlayerAchievement CreatePlayerAchievement(RailID player) { return this; }
			public RailResult AsyncRequestAchievement(string user_data) { return RailResult.kSuccess; }
			public RailResult HasAchieved(string name, out bool has) { has = achieved.Contains(name); return RailResult.kSuccess; }
			public RailResult MakeAchievement(string name)
			{
				if (achieved.Add(name)) Debug.Log("WeGame achievement: " + name);
				return RailResult.kSuccess;
			}
			public RailResult AsyncStoreAchievement(string user_data) { return RailResult.kSuccess; }
			public RailResult AsyncCheckAllDlcsStateReady(string user_data)
			{
				events.Add((RAILEventID.kRailEventDlcCheckAllDlcsStateReadyResult, new CheckAllDlcsStateReadyResult { result = RailResult.kSuccess }));
				return RailResult.kSuccess;
			}
			public bool IsDlcInstalled(RailDlcID dlc_id) { return false; }
			public IRailFile OpenFile(string filename) { return files.ContainsKey(filename) ? new File(filename) : null; }
			public IRailFile CreateFile(string filename) { files[filename] = new byte[0]; return new File(filename); }
			public bool IsFileExist(string filename) { return files.ContainsKey(filename); }
		}

		class File : IRailFile
		{
			readonly string name;
			public File(string name) { this.name = name; }
			public uint GetSize() { return (uint)files[name].Length; }
			public uint Read(byte[] buff, uint buff_size, out RailResult result)
			{
				uint n = Math.Min(buff_size, GetSize());
				Array.Copy(files[name], buff, n);
				result = RailResult.kSuccess;
				return n;
			}
			public uint Write(byte[] buff, uint buff_size, out RailResult result)
			{
				files[name] = buff.Take((int)buff_size).ToArray();
				result = RailResult.kSuccess;
				return buff_size;
			}
			public void Close() { }
			public void Release() { }
		}
	}
}
