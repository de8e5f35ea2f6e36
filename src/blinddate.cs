/*
 * Describes one blind date entry. create builds an instance and copies the name, description,
 * type, status and money requirements, per-attribute round values and base win rate from the
 * blinddate XML record with the given id.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

public class blinddate : MonoBehaviour
{
    public int id;
    public string name;
    public int type;
    public string desc;

    public int need_status;
    public int need_money;

    /// <summary>
    /// Per-attribute round values, each read as an integer from the record column of the same name.
    /// </summary>
    public int IQ_round;
    public int EQ_round;
    public int imagination_round;
    public int memory_round;
    public int stamination_round;
    public int base_winrate;

    public static blinddate create(int id)
    {
        // Created with new instead of AddComponent, so this instance belongs to no GameObject and
        // only carries the loaded values.
        blinddate result = new blinddate();
        result.id = id;
        XmlData xmldata = ReadXml.GetData("blinddate", id);
        result.name = xmldata.GetString("name");
        result.desc = xmldata.GetString("desc");
        result.type = xmldata.GetInt("type");
        result.need_status = xmldata.GetInt("need_status");
        result.need_money = xmldata.GetInt("need_money");
        result.IQ_round = xmldata.GetInt("IQ_round");
        result.EQ_round = xmldata.GetInt("EQ_round");
        result.imagination_round = xmldata.GetInt("imagination_round");
        result.memory_round = xmldata.GetInt("memory_round");
        result.stamination_round = xmldata.GetInt("stamination_round");
        result.base_winrate = xmldata.GetInt("base_winrate");

        return result;


    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
