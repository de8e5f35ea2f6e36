/*
 * Checks whether the player qualifies for a row of the ending table. create builds an ending
 * object from a row, and is_condition tests it against the player's learned skills and stats.
 * is_condition_id reads the row directly by id and also requires the stored gaokao_score and, when
 * asked, a matching ideal type. Both checks read the shared skill_manager and player_data
 * instances, so those must already be set.
 */
using System;
using UnityEngine;

public class ending : MonoBehaviour
{
    public int id;
    public string name;
    public int rank;
    public int contain_skill1;
    public int contain_skill2;
    public int contain_skill3;
    public int min_IQ;
    public int min_EQ;
    public int min_imagination;
    public int min_memory;
    public int min_stamination;
    public int min_charm;
    public int min_confidence;
    public string job;
    public int IQ_round;
    public int EQ_round;
    public int imagination_round;
    public int memory_round;
    public int stamination_round;
    public int dialogue;
    public string graph;
    public int min_score;
    public int idealid;

    /// <summary>
    /// Each field is read from the ending row with the given id through ReadXml, so the object
    /// holds the row's values at the time of the call.
    /// </summary>
    public static ending create(int id)
    {
        ending end = new ending();
        XmlData row = ReadXml.GetData("ending", id);

        end.id = id;
        end.name = row.GetString("name").ToString();
        end.rank = row.GetInt("rank");
        end.contain_skill1 = row.GetInt("contain_skill1");
        end.contain_skill2 = row.GetInt("contain_skill2");
        end.contain_skill3 = row.GetInt("contain_skill3");
        end.min_IQ = row.GetInt("min_IQ");
        end.min_EQ = row.GetInt("min_EQ");
        end.min_imagination = row.GetInt("min_imagination");
        end.min_memory = row.GetInt("min_memory");
        end.min_stamination = row.GetInt("min_stamination");
        end.min_charm = row.GetInt("min_charm");
        end.min_confidence = row.GetInt("min_confidence");
        end.job = row.GetString("name");
        end.IQ_round = row.GetInt("IQ_round");
        end.EQ_round = row.GetInt("EQ_round");
        end.imagination_round = row.GetInt("imagination_round");
        end.memory_round = row.GetInt("memory_round");
        end.stamination_round = row.GetInt("stamination_round");
        end.dialogue = row.GetInt("dialogue");
        end.graph = row.GetString("graph");
        end.min_score = row.GetInt("min_score");
        return end;
    }

    /// <summary>
    /// A skill column of 0 means no skill is required; any other value must be a key in
    /// LearnedDictionary. After that, all seven stats must reach their minimums with &gt;=, so
    /// min_IQ 50 passes at Iq 50 and fails at 49. Unlike is_condition_id, this check ignores
    /// min_score and the ideal type.
    /// </summary>
    public bool is_condition()
    {
        if (((this.contain_skill1 == 0) || skill_manager.InstanceManager.LearnedDictionary.ContainsKey(this.contain_skill1)) && (((this.contain_skill2 == 0) || skill_manager.InstanceManager.LearnedDictionary.ContainsKey(this.contain_skill2)) && ((this.contain_skill3 == 0) || skill_manager.InstanceManager.LearnedDictionary.ContainsKey(this.contain_skill3))))
        {
            if (((((((player_data.Player_data_instance.Iq >= this.min_IQ) && (player_data.Player_data_instance.Eq >= this.min_EQ)) && (player_data.Player_data_instance.Imagination >= this.min_imagination)) && (player_data.Player_data_instance.Memory >= this.min_memory)) && (player_data.Player_data_instance.Stamination >= this.min_stamination)) && (player_data.Player_data_instance.Charm >= this.min_charm)) && (player_data.Player_data_instance.Confidence >= this.min_confidence))
            {
                return true;
            }
        }
        return false;
    }

    public static bool is_condition_id(int id, bool is_ideal = false)
    {
        // The row is fetched again on every call, and each of the three skill columns is read
        // twice in the test below.
        XmlData xmldata = ReadXml.GetData("ending", id);
        int min_IQ = xmldata.GetInt("min_IQ");
        int min_EQ = xmldata.GetInt("min_EQ");
        int min_imagination = xmldata.GetInt("min_imagination");
        int min_memory = xmldata.GetInt("min_memory");
        int min_stamination = xmldata.GetInt("min_stamination");
        int min_charm = xmldata.GetInt("min_charm");
        int min_confidence = xmldata.GetInt("min_confidence");
        int min_score = xmldata.GetInt("min_score");
        // Same skill rule as is_condition: 0 skips the requirement, and any other value must be a
        // learned skill.
        if (((xmldata.GetInt("contain_skill1") == 0) || skill_manager.InstanceManager.LearnedDictionary.ContainsKey(xmldata.GetInt("contain_skill1"))) && (((xmldata.GetInt("contain_skill2") == 0) || skill_manager.InstanceManager.LearnedDictionary.ContainsKey(xmldata.GetInt("contain_skill2"))) && ((xmldata.GetInt("contain_skill3") == 0) || skill_manager.InstanceManager.LearnedDictionary.ContainsKey(xmldata.GetInt("contain_skill3")))))
        {
            // Besides the seven stats, the gaokao_score preference must reach min_score.
            // PlayerPrefs.GetInt returns 0 when the key is absent, so without a saved score only
            // rows with min_score 0 or below pass.
            if ((((((player_data.Player_data_instance.Iq >= min_IQ) && (player_data.Player_data_instance.Eq >= min_EQ)) && ((player_data.Player_data_instance.Imagination >= min_imagination) && (player_data.Player_data_instance.Memory >= min_memory))) && ((player_data.Player_data_instance.Stamination >= min_stamination) && (player_data.Player_data_instance.Charm >= min_charm))) && (player_data.Player_data_instance.Confidence >= min_confidence)) && (UnityEngine.PlayerPrefs.GetInt("gaokao_score") >= min_score))
            {
                // With is_ideal set, meeting the thresholds is not enough: the player's ideal must
                // also equal the row's type column, or the method falls through to false.
                if (is_ideal)
                {
                    if (player_data.Player_data_instance.ideal == xmldata.GetInt("type"))
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }
        }
        return false;

    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
