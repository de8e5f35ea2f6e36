/*
 * Keeps one save record for the whole run and stores it as a file under the persistent data path.
 * The record is read only on the first use of CurrentRecord, so whichever script reads it first
 * (player_data.Awake, for one) is when the file is loaded. save_data refreshes the record's game
 * lists and child state from the running managers, then writes the record whole.
 * end_panel_info.reset_record sets CurrentRecord to a new record and writes it itself.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json.Linq;

/// <summary>
/// Holds the save record: read from the save file when first needed (a new record when there is none), written
/// back by save_data with the managers' current lists and the child's state.
/// </summary>
public class record_manager : MonoBehaviour
{
	static record_manager instanceManagerRecord;
	record_data currentRecord;

	public static record_manager InstanceManagerRecord
	{
		get
		{
			if (instanceManagerRecord == null) instanceManagerRecord = new record_manager();
			return instanceManagerRecord;
		}
		set { instanceManagerRecord = value; }
	}

	public static string SavePath { get { return Application.persistentDataPath + DEF.PATH_SAVE_GAME; } }

	public record_data CurrentRecord
	{
		get
		{
			if (currentRecord == null)
				currentRecord = File.Exists(SavePath) ? (record_data)IOHelper.GetData(SavePath, typeof(record_data)) : new record_data();
			return currentRecord;
		}
		set { currentRecord = value; }
	}

	void Awake()
	{
		InstanceManagerRecord = this;
	}

	public void save_data()
	{
		// Only the game lists, RewardTimes and Player are replaced; the family's name, generation,
		// talents, comedies and tricks stay as they are in the record.
		record_data rec = CurrentRecord;
		// Each list is copied with ToList or a new Dictionary, so changes the managers make after
		// this call reach the file only at the next save_data.
		rec.LifeprocessList = lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList.Select(l => l.Id).ToList();
		rec.LearnedTrickList = trick_manager.InstanceManager.LearnedTricks.Keys.ToList();
		rec.WorksList = workmanager.InstanceWorkmanager.MyworkInts.ToList();
		rec.UnlockskillList = skill_manager.InstanceManager.UnlockDictionary.Keys.ToList();
		rec.LearnedskillList = skill_manager.InstanceManager.LearnedDictionary.Keys.ToList();
		rec.TaskList = task_manager.InstanceManager.TaskDictionary.Keys.ToList();
		rec.StoryeventList = storyevent_manager.InstanceManager.MainDictionary.Keys.ToList();
		rec.BoughtList = shop.InstanceShop.BoughtList.ToList();
		rec.FacefightList = action_manager.InstanceActionManager.FacefightList.ToList();
		rec.GirlsDictionary = new Dictionary<int, int>(girlmanager.InstanceGirlmanager.GirlsDictionary);
		rec.AlreadyIds = facereward_manager.InstanceFacerewardManager.AlreadyIds.ToList();
		rec.RewardTimes = facereward_manager.InstanceFacerewardManager.RewardTimes;
		// player_data serializes its fields, so the [NonSerialized] HUD objects and mood strings
		// stay out; player_data.Awake populates the child back from this object.
		rec.Player = JObject.FromObject(player_data.Player_data_instance);
		IOHelper.SetData(SavePath, rec);
	}
}
