/*
 * Shows the skill tree. init lists one entry per skill type found among learned and unlockable
 * skills, each with a slider showing the learned share from value_percent, and clicking an entry
 * calls show_info. show_info fills the info pane for that type, listing learned and unlockable
 * skill names plus a ??? placeholder for each remaining skill of the type. Start runs init and
 * opens the skill tree guide the first time per record.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class panel_skilltree : MonoBehaviour
{
    /// <summary>
    /// Prefab for one type entry in the left grid; item_skilltree is the prefab for one skill line
    /// in the info list.
    /// </summary>
    public GameObject item_type;
    public GameObject item_skilltree;
    
	public void init()
    {
        //遍历

        //用一个集合收集Dictionary的type值
        List<string> types = new List<string>();
        // Types are gathered from both dictionaries only when something has been learned;
        // otherwise types stays empty and the type 0 entry is used.
        if (skill_manager.InstanceManager.LearnedDictionary.Count!=0)
        {
            
            List<SerializableDictionary<int, skill>> dicts = new List<SerializableDictionary<int, skill>>()
            {
                skill_manager.InstanceManager.LearnedDictionary,
                skill_manager.InstanceManager.UnlockDictionary,
            };

            foreach (SerializableDictionary<int, skill> dict in dicts)
            {
                foreach (KeyValuePair<int, skill> item in dict)
                {
                    string type = ReadXml.GetData("skill", item.Key).GetString("type");
                    if (!types.Contains(type))
                    {
                        types.Add(type);
                    }

                }
            }
        }
       
       //定义一个list 收集有技能的类型编号
        List<string> ownedTypes = new List<string>();
        //循环遍历所有类型技能
        for (int i = 0; i < 100; i++)
        {
            // Scanning 0 to 99 orders the types numerically and drops any outside that range; for
            // example, types {"3","1"} give ownedTypes ["1","3"].
            if (types.Contains(i.ToString()))
            {
                ownedTypes.Add(i.ToString());
            }
        }
        //实例化预制体

        if (ownedTypes.Count !=0)
        {
            foreach (string value in ownedTypes)
            {
                GameObject typeObject = Instantiate(item_type, transform.Find("Panel").Find("mask").Find("list").Find("grid").gameObject.transform.position, Quaternion.identity, transform.Find("Panel").Find("mask").Find("list").Find("grid").gameObject.transform);

                // The entry's name holds the type number, which the slider value and click handler
                // parse back.
                typeObject.name = (value);
                typeObject.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/"+ReadXml.GetData("skill_type", int.Parse(value)).GetString("image"), typeof(Sprite)) as Sprite;
                typeObject.transform.Find("Text").GetComponent<Text>().text = (ReadXml.GetData("skill_type", int.Parse(value)).GetString("name"));
                typeObject.transform.Find("Slider").GetComponent<Slider>().value =(value_percent(int.Parse(typeObject.name)));
                typeObject.transform.GetComponent<Button>().onClick.AddListener(delegate
                {
                    show_info(int.Parse(typeObject.name));
                });

            }

        }
        else 
        {
            // With no owned types, a single type 0 entry is shown instead.
            GameObject typeObject = Instantiate(item_type, transform.Find("Panel").Find("mask").Find("list").Find("grid").gameObject.transform.position, Quaternion.identity, transform.Find("Panel").Find("mask").Find("list").Find("grid").gameObject.transform);

            typeObject.name = 0+"";
            typeObject.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/" + ReadXml.GetData("skill_type",  0).GetString("image"), typeof(Sprite)) as Sprite;
            typeObject.transform.Find("Text").GetComponent<Text>().text = (ReadXml.GetData("skill_type", 0).GetString("name"));
            typeObject.transform.Find("Slider").GetComponent<Slider>().value = (value_percent(int.Parse(typeObject.name)));
            typeObject.transform.GetComponent<Button>().onClick.AddListener(delegate
            {
                show_info(int.Parse(typeObject.name));
            });

        }
        //如果点击类符，默认显示第一个已获得左边
        if (ownedTypes.Count > 0)
        {
            // The info pane opens on the lowest owned type, or on type 0.
            show_info(int.Parse(ownedTypes[0]));
        }
        else
        {
            show_info(0);
        }
      

        // Close destroys the whole skill tree object.
        gameObject.transform.Find("close").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Destroy(this.gameObject);

        });

    }

    /// <summary>
    /// Counts learned skills whose type field equals type and divides by the number of table rows
    /// of that type; for example, 2 learned of 5 gives 0.4.
    /// </summary>
    public float value_percent(int type)
    {
       List<int> typeSkillIds=  ReadXml.GetIDList("skill", "type", type.ToString());

        int learnedNumber = 0;
        foreach (KeyValuePair<int, skill> pair in skill_manager.InstanceManager.LearnedDictionary)
        {
            if (pair.Value.type == type)
            {
                learnedNumber = learnedNumber + 1;
            } 
        }

        return ((float)learnedNumber) / typeSkillIds.Count;
    }

    public void   show_info(int type)
    {
        //显示标题和文本
        XmlData data = ReadXml.GetData("skill_type", type);
        transform.Find("Panel/info/tyep").GetComponent<Text>().text = data.GetString("name");
        transform.Find("Panel/info/Image").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/" + data.GetString("image"), typeof(Sprite)) as Sprite;
        transform.Find("Panel/info/desc").GetComponent<Text>().text =
        data.GetString("desc");
        // Destroy is deferred to frame end, so childCount and GetChild(i) stay valid throughout
        // this loop.
        for (int i = 0; i < gameObject.transform.Find("Panel/info/mask/list/list").childCount; i++)
        {
            Destroy(gameObject.transform.Find("Panel/info/mask/list/list").GetChild(i).gameObject);
        }

       // Learned skills are listed before unlockable ones, each in its dictionary's order.
       List<SerializableDictionary<int, skill>> dicts = new List<SerializableDictionary<int, skill>>()
            {
                skill_manager.InstanceManager.LearnedDictionary,
                skill_manager.InstanceManager.UnlockDictionary,
            };

        //获取已经习得和可学习的技能，展示这一类型的技能名称
        foreach (SerializableDictionary<int, skill> dict in dicts)
        {
            foreach (KeyValuePair<int, skill> item in dict)
            {
                int  skillType = ReadXml.GetData("skill", item.Key).GetInt("type");
                //类型如果一样 输出技能
                if(skillType==type)
                {
                    GameObject skillItem = Instantiate(item_skilltree, transform.Find("Panel/info/mask/list/list"));
                    
                    skillItem.transform.Find("Text").gameObject.GetComponent<Text>().text = ReadXml.GetData("skill", item.Key).GetString("name");

                }

            }
        }
        int count = 0;
        // Counts table skills of this type that are in neither dictionary, and each becomes a ???
        // line. Example: 5 skills with 2 learned and 1 unlockable give 3 names and 2 placeholders.
        foreach (int id in ReadXml.GetIDList("skill", "type", type.ToString()))
        {
            //统计剩下值；
            ///理论是遍历完所有的加总基本值-上面已经输出的数值
            if (!skill_manager.InstanceManager.UnlockDictionary.ContainsKey(id) && !skill_manager.InstanceManager.LearnedDictionary.ContainsKey(id))
            {
                count += 1;

            }
        }

        if (count!=0 )
        {
            for (int i = 0; i < count; i++)
            {
                GameObject skillItem = Instantiate(item_skilltree, transform.Find("Panel").Find("info").Find("mask").Find("list").Find("list"));
                skillItem.transform.Find("Text").gameObject.GetComponent<Text>().text = ("???");


            }

        }

    }

   /// <summary>
   /// Appends the names of unlockable skills of type straight after the prefix, with no separator.
   /// If none match, the prefix alone is replaced by a fixed no-skills message.
   /// </summary>
   public string get_unlockskill(int type)
    { //输出未学技能名称；
        string word = "可学习：";

        foreach (KeyValuePair<int, skill> pair in skill_manager.InstanceManager.UnlockDictionary)
        {

            if (ReadXml.GetData("skill", pair.Key).GetInt("type")== type)
            {
                word = word+ ReadXml.GetData("skill", pair.Key).GetString("name");
            }
            
           
        }
        if (word == "可学习：")
        {
            word = "暂无可学习技能";
        }
        return word;

    }








    // Use this for initialization
    void Start()
    {
		init();
        // Record id 101 marks the skill tree guide as seen for the current record, so the guide
        // opens only once.
        if (!record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(101))
        {
			record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(101);
			print(101);
			guide_manager.InstanceGuideManager.start_normal_panel((GameObject)Resources.Load("UIpanel/Panel_guide_skilltree"));
        }

    }

    // Update is called once per frame
    void Update()
    {
    }
}
