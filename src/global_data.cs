using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene script for what the whole game shares: achievements sent to the store SDKs, and the words barred from names.
/// </summary>
public class global_data : MonoBehaviour
{
	public static global_data InstanceGlobalData;
	public List<string> BanwordList = new List<string> { "fuck", "shit", "bitch", "傻逼", "操你", "妈的" };

	void Awake()
	{
		InstanceGlobalData = this;
	}

	/// <summary>
	/// Unlocks the achievement of that name on each store whose manager is running (Steam or WeGame).
	/// </summary>
	public void SetAchievement(string name)
	{
		if (SteamManager.Instance && SteamManager.Initialized)
			SteamManager.Instance.SetAchievement(name);
		if (wegame.Instance)
			wegame.Instance.MakeAchievement(name);
	}
}
