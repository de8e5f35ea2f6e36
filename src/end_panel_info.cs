using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;

/// <summary>
/// The ending screen ("UIpanel/Panel_end_info", made by ending_manager.makeending): the job reached, the exam score
/// and the university; its button opens the blind date, which ends the generation.
/// </summary>
public class end_panel_info : MonoBehaviour
{
	public GameObject BlinddateGameObject;

	void Start()
	{
		ending end = ending_manager.InstanceEndingManager.resultfinal;
		transform.Find("job").GetComponent<Text>().text = end.job;
		transform.Find("score").GetComponent<Text>().text = PlayerPrefs.GetInt("gaokao_score").ToString();
		transform.Find("university").GetComponent<Text>().text = PlayerPrefs.GetString("university_name");
		if (end.dialogue != 0)
		{
			dialogue.InstanceDialogue.start_dialogue(end.dialogue);
		}
		transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
		{
			Instantiate(BlinddateGameObject, transform.parent);
			Destroy(gameObject);
		});
	}

	/// <summary>Back to the title menu, where Continue raises the next generation.</summary>
	public static void generation_start()
	{
		SceneManager.LoadScene("main_menu");
	}

	/// <summary>
	/// Saves the record of the next generation: the family's name, talents and what was unlocked once stay, the
	/// game's lists start empty, and the child becomes the father.
	/// </summary>
	public static void reset_record()
	{
		record_data old = record_manager.InstanceManagerRecord.CurrentRecord;
		player_data child = player_data.Player_data_instance;
		record_data rec = new record_data
		{
			Name = old.Name,
			Generations = old.Generations + 1,
			family_IQ_round = old.family_IQ_round,
			family_EQ_round = old.family_EQ_round,
			family_ImaginationRound = old.family_ImaginationRound,
			family_MemoryRound = old.family_MemoryRound,
			family_StaminationRound = old.family_StaminationRound,
			RecordcomedyInts = old.RecordcomedyInts,
			RecordTrickDictionary = old.RecordTrickDictionary,
			Player = new JObject
			{
				["father_job"] = ending_manager.InstanceEndingManager.resultfinal.id,
				["father_name"] = child.self_name,
				["father_status"] = new JArray(child.status),
			},
		};
		record_manager.InstanceManagerRecord.CurrentRecord = rec;
		IOHelper.SetData(record_manager.SavePath, rec);
	}
}
