/*
 * Tracks a popularity value for each girl, keyed by girl id, plus one alertness score, and reacts
 * to the girl button by starting a chat picked from the alertness band. On Start the dictionary is
 * rebuilt from the current save record or, when that record holds no girls, filled with every girl
 * id from the XML table at zero. choose draws two distinct gift ids and one protagonist-popularity
 * id.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;
using UnityEngine;

public class girlmanager : MonoBehaviour
{
    private static girlmanager instanceGirlmanager;

    public Dictionary<int, int> girlsDictionary;

    public GameObject PanelGameObject;

    public int alertness = 0;

    // 警戒等级程度
    int[] level = { 20, 40, 60, 80, 100 };

    int[] chatId = { 715001, 714001, 713001, 712001 };

    public static girlmanager InstanceGirlmanager
    {
        get { if (instanceGirlmanager == null) instanceGirlmanager = new girlmanager(); return instanceGirlmanager; }

        set { instanceGirlmanager = value; }
    }

    public Dictionary<int, int> GirlsDictionary
    {
        get
        {
            return girlsDictionary;
        }

        set
        {
            girlsDictionary = value;
        }
    }

    // 初始化 
    public void init()
    {
        GirlsDictionary = new Dictionary<int, int>();
        List<int> IDList = ReadXml.GetIDList("girl");
        foreach (var girlId in IDList)
        {
            GirlsDictionary.Add(girlId, 0);
        }

        alertness = 0;
    }

    /// <summary>
    /// 随机挑选两种礼物 + 一种主角自己人气
    /// </summary>
    public List<int> choose()
    {
        List<int> personLike = new List<int>();

        // The loop stops only after two different type-0 gift ids have been drawn, so that table
        // must list at least two.
        while (personLike.Count < 2)
        {
            int randomNum = UnityEngine.Random.Range(0, ReadXml.GetIDList("girl_gift", "type", 0.ToString()).Count);
            if (!personLike.Contains(ReadXml.GetIDList("girl_gift", "type", 0.ToString())[randomNum]))
            {
                personLike.Add(ReadXml.GetIDList("girl_gift", "type", 0.ToString())[randomNum]);
            }
        }

        // 主角人气
        int randomIndex = UnityEngine.Random.Range(0, ReadXml.GetIDList("girl_gift", "type", 1.ToString()).Count);
        personLike.Add(ReadXml.GetIDList("girl_gift", "type", 1.ToString())[randomIndex]);

        return personLike;
    }

    // 警戒提示方法
    public void alert_talk()
    {
        // Example: alertness 55 lies in (40,60], so i is 2 and chat 714001 starts; above 100 chat
        // 711001 starts, while 20 or less starts no chat.
        if (alertness > level[level.Length - 1])
        {
            chat_manager.InstanceChatManager.start_chat(711001);
        }
        else
        {
            GameObject panel = Instantiate(PanelGameObject, transform.position, Quaternion.identity, this.transform);
            for (int i = 1; i < level.Length; i++)
            {
                if (alertness <= level[i] && alertness > level[i - 1])
                {
                    chat_manager.InstanceChatManager.start_chat(chatId[i - 1]);
                    return;
                }
            }
         
        }
    }

    // Use this for initialization
    void Start()
    {
        InstanceGirlmanager = this;

        gameObject.transform.Find("button_girl").gameObject.GetComponent<Button>().onClick.AddListener(() => {

            alert_talk();
        });

        if (record_manager.InstanceManagerRecord.CurrentRecord.GirlsDictionary.Count == 0)
        {
            // 初始化人气信息
            init();
        }
        else
        {
            // Entries are copied into a new dictionary, so later changes here do not alter the
            // record's own dictionary object.
            GirlsDictionary = new Dictionary<int, int>();
            foreach (var item in record_manager.InstanceManagerRecord.CurrentRecord.GirlsDictionary)
            {
                InstanceGirlmanager.GirlsDictionary.Add(item.Key, item.Value);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
