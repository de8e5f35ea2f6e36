/*
 * Decides how a playthrough ends and records the result. gaokao turns the player's subject values
 * into a capped, randomly scaled exam score and picks a university from the "university" table,
 * storing both in PlayerPrefs. makeending runs gaokao, filters the "ending" table through
 * ending.is_condition_id and keeps the highest matching id, preferring endings of the player's
 * ideal type. It then saves that id and job, reports analytics, adds the ending's round bonuses to
 * the current family record and opens the end panel. make_badend skips all of this and shows a
 * separate panel. Start registers the shared instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

public class ending_manager : MonoBehaviour {

	/// <summary>
	/// Set only by the first instance whose Start runs; later instances leave it unchanged.
	/// </summary>
	public  static ending_manager InstanceEndingManager;

	public List<int> EndingList;
	public List<int> IdList;
	public List<int> ResultList;
    /// <summary>
    /// makeending only calls Add on this list and never creates it, so it must already exist, for
    /// example as a serialized Inspector field.
    /// </summary>
    public List<int> idealresultList;
	public ending resultfinal;
	/// <summary>
	/// Runs the exam (the endings' min_score is checked against its score), picks the ending, stores
	/// ending id and job, reports stats, adds family round bonuses, then opens the end panel, in that order.
	/// </summary>
	public void makeending () {
		gaokao ();
        EndingList = new List<int>();
        ResultList = new List<int>();
		IdList = ReadXml.GetIDList("ending");
		// A default of ending 1; both selection branches below replace it.
		resultfinal = ending.create(1);
		foreach (int id in IdList) {
			id.ToString ();
			EndingList.Add (id);
        }
		foreach (int id in EndingList) {
			if (ending.is_condition_id (id)) {
                ResultList.Add (id);
                print(id);
            }
            // Each id is tested twice: once for ResultList and once with the extra flag for the
            // stricter ideal list.
            if(ending.is_condition_id (id,true))
            {
                idealresultList.Add(id);
            }
        }
        // If any id passes the stricter test, only those ids remain candidates. Otherwise every id
        // that passed the normal test stays.
        if(idealresultList.Count>0)
        {
            ResultList = idealresultList;
        }
        audio_manager.InstanceAudioManager.PlayBGM("end");
        var type_ending_list = new List<int> ();
		// Candidates whose "type" column equals the player's ideal are preferred over the rest.
		foreach (int id in ResultList) {
			if (ReadXml.GetData ("ending", id).GetInt ("type") == player_data.Player_data_instance.ideal) {
				type_ending_list.Add (id);
			}
		}
		if (type_ending_list.Count == 0) {
			// The second key never changes the order, so this simply takes the highest id. For
			// example, candidates 3, 7 and 5 give 7. ResultList must hold at least one id at this
			// point.
			var list_ending = from a in ResultList
				orderby a descending, a
				select a;
			resultfinal = ending.create (list_ending.ToList () [0]);
		} else {
			var list_ending_idea = from a in type_ending_list
				orderby a descending, a
				select a;
			resultfinal = ending.create (list_ending_idea.ToList () [0]);
		}
      

        // endstart reads "result_ending" back in its Start.
        PlayerPrefs.SetInt("result_ending", resultfinal.id);
        PlayerPrefs.SetString("job", resultfinal.job);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.AchievementJob + resultfinal.id);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.AchievementNaodongLevel+ player_data.Player_data_instance.naodong_level);
		// Stat events use the form generation:value, for example "1:80" after the event prefix.
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.EndIQ + player_data.Player_data_instance.Generations+":"+player_data.Player_data_instance.Iq);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.EndEQ + player_data.Player_data_instance.Generations+":"+player_data.Player_data_instance.Eq);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.EndStamination + player_data.Player_data_instance.Generations+":"+player_data.Player_data_instance.Stamination);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.EndMemory + player_data.Player_data_instance.Generations+":"+player_data.Player_data_instance.Memory);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.EndImagine + player_data.Player_data_instance.Generations+":"+player_data.Player_data_instance.Imagination);
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.EndCharm + player_data.Player_data_instance.Generations+":"+player_data.Player_data_instance.Charm);
        var endingdata = ReadXml.GetData("ending", resultfinal.id);
        // These are added to the record, not assigned, so each call to makeending adds the bonuses
        // again.
        record_manager.InstanceManagerRecord.CurrentRecord.family_IQ_round += endingdata.GetFloat("IQ_round");
        record_manager.InstanceManagerRecord.CurrentRecord.family_EQ_round += endingdata.GetFloat("EQ_round");
        record_manager.InstanceManagerRecord.CurrentRecord.family_ImaginationRound += endingdata.GetFloat("imagination_round");
        record_manager.InstanceManagerRecord.CurrentRecord.family_MemoryRound += endingdata.GetFloat("memory_round");
        record_manager.InstanceManagerRecord.CurrentRecord.family_StaminationRound += endingdata.GetFloat("stamination_round");
        print("current generation:" + record_manager.InstanceManagerRecord.CurrentRecord.Generations);
		// The end panel is parented to week_player and placed at its position.
		GameObject end_panel = (GameObject)Instantiate (Resources.Load("UIpanel/Panel_end_info"), week_player.instance.gameObject.transform.position, Quaternion.identity,week_player.instance.gameObject.transform);
	}

	/// <summary>
	/// Forces ending 1 without running the exam, the ending selection or any PlayerPrefs writes.
	/// </summary>
	public void make_badend()
	{
		resultfinal = ending.create (1);
		GameObject end_panel_bad = (GameObject)Instantiate (Resources.Load("UIpanel/Panel_end_info_bad"), week_player.instance.gameObject.transform.position, Quaternion.identity,week_player.instance.gameObject.transform);
	}

	public void gaokao()
	{
		int score_math, score_english , score_chinese, score_liberalarts, score_science;
		int score_final=50;
		// Each value is rounded up and capped: 150 for the three single subjects and 300 for the
		// two combined ones. A math value of 120.2 becomes 121.
		score_math = Mathf.Min (150, Mathf.CeilToInt((float)player_data.Player_data_instance.math));
		score_english = Mathf.Min (150, Mathf.CeilToInt((float)player_data.Player_data_instance.english));
		score_chinese = Mathf.Min (150, Mathf.CeilToInt((float)player_data.Player_data_instance.chinese));
		score_liberalarts = Mathf.Min (300, Mathf.CeilToInt((float)player_data.Player_data_instance.Liberalarts));
		score_science = Mathf.Min (300, Mathf.CeilToInt((float)player_data.Player_data_instance.science));
		if (player_data.Player_data_instance.gaokaotype == 1) {
			// The halving is done in float, so CeilToInt rounds up; 301+300 gives 301.
			score_final = score_math + score_english + score_chinese + Mathf.CeilToInt((float)(score_science + score_liberalarts) / 2);
		} else {
			score_final = score_math + score_english + score_chinese + Mathf.CeilToInt((float)(score_science + score_liberalarts) / 2);
		}

        // Scales by a random factor between 0.9 and 1.1, then rounds up and caps at 750. For
        // example, 600 × 1.05 gives 630.
        score_final = Mathf.Min(750, Mathf.CeilToInt(UnityEngine.Random.Range(0.9f, 1.1f) * score_final));
        PlayerPrefs.SetInt ("gaokao_score", score_final);
       

        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(begin_analytic.AchievementScore+ score_final);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(begin_analytic.AchievementGeneration + player_data.Player_data_instance.Generations);
        print ("gaokao:" + score_final);
		string university_name = string.Empty;
	
		List<int> university_ids = new List<int>();

		// Reads university rows 1 to 312 and keeps every id whose required score is at or below
		// the final score.
		for (int i = 1; i < 313; i++) {
			var score_university = ReadXml.GetData ("university", i).GetInt ("score");
			if (score_university <= score_final) {
				university_ids.Add (i);
			}
		}
		// Takes the lowest qualifying id, so at least one row must have a score no higher than
		// score_final.
		university_name = ReadXml.GetData ("university", university_ids.Min()).GetString ("name");
		print ("univ"+university_name);
        PlayerPrefs.SetString("university_name", university_name);
       
    }
	// Use this for initialization
	void Start ()
	{
        if(InstanceEndingManager==null)
        {
            InstanceEndingManager = this;
        }
    }
	
	// Update is called once per frame
	void Update ()
	{

    }
}
