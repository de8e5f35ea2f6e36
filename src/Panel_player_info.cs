/*
 * Builds a player profile panel on demand and fills it from the player_data, record_manager,
 * skill_manager and ReadXml singletons. Clicking the personal_info_button child first makes a
 * fresh copy of the prefab through create_panel and then calls showvalue. The order matters
 * because every lookup in showvalue goes through PanelGameObject. showvalue writes the name, age,
 * portrait, personality, top friends, father details and a list of development suggestions. next
 * and back page through those suggestions, sharing the index field with show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Panel_player_info : MonoBehaviour
{
    public GameObject ButtonGameObject;
    public GameObject PrefabGameObject;
    /// <summary>
    /// Holds the most recently created panel; showvalue, show, next and back all read it.
    /// </summary>
    public GameObject PanelGameObject;
    /// <summary>
    /// Position of the suggestion on display; showvalue resets it to 0, and next and back wrap it
    /// within the list.
    /// </summary>
    public int index;

    public void create_panel()
    {
        // The copy is parented to this object and placed at its position; its close button
        // destroys it.
        PanelGameObject = Instantiate(PrefabGameObject, transform.position, Quaternion.identity, this.gameObject.transform);
        PanelGameObject.transform.Find("close").GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(PanelGameObject);
        });
        lib_ui.open_panel(PanelGameObject);
    }

    //更新信息
    public void showvalue()
    {
        //基础
        PanelGameObject.transform.Find("family_name").GetComponent<Text>().text = record_manager.InstanceManagerRecord.CurrentRecord.Name + "(第" + player_data.Player_data_instance.Generations + "代)";
        PanelGameObject.transform.Find("name").GetComponent<Text>().text = player_data.Player_data_instance.self_name;
        PanelGameObject.transform.Find("age").GetComponent<Text>().text = player_data.Player_data_instance.age + "岁";

        // The bar shrinks as the absolute Shadow grows: Shadow 30 or -30 gives a fill of (100 -
        // 30) / 100 = 0.7, and the text shows 30.
        PanelGameObject.transform.Find("shadow").transform.Find("fill").transform.Find("Image").GetComponent<Image>().fillAmount = (100f - Mathf.Abs(player_data.Player_data_instance.Shadow)) / 100f;
        PanelGameObject.transform.Find("shadow").transform.Find("Text").GetComponent<Text>().text = "心理阴影面积：" + Mathf.Abs(player_data.Player_data_instance.Shadow) + "平方米";
        PanelGameObject.transform.Find("school").GetComponent<Text>().text = player_data.Player_data_instance.school;
        //头像
        string headName = "head1";
        // Each later check overwrites the earlier one, so the last threshold passed picks the
        // portrait. A round past start_xiaoxue_round but not past start_xiaoxuezhong_round loads
        // head7; at or before start_youeryuan_round it stays head1.
        if (player_data.Player_data_instance.Round_current > player_data.start_youeryuan_round)
        {
            headName = "head3";
        }
        if (player_data.Player_data_instance.Round_current > player_data.start_xiaoxue_round)
        {
            headName = "head7";
        }
        if (player_data.Player_data_instance.Round_current > player_data.start_xiaoxuezhong_round)
        {
            headName = "head10";
        }
        if (player_data.Player_data_instance.Round_current > player_data.start_chuzhong_round)
        {
            headName = "head13";
        }
        if (player_data.Player_data_instance.Round_current > player_data.start_gaozhong_round)
        {
            headName = "head16";
        }
        PanelGameObject.transform.Find("head").GetComponent<Image>().sprite = Resources.Load("UI/player_info/" + headName, typeof(Sprite)) as Sprite;
        //性格
        string status_text = string.Empty;
        // An empty status list shows the default phrase; otherwise the status names are joined,
        // each followed by a space.
        if (player_data.Player_data_instance.status.Count == 0)
        {
            status_text = "童心依旧，天真烂漫";
        }
        foreach (int i in player_data.Player_data_instance.status)
        {
            status_text += ReadXml.GetData("status", i).GetString("name") + " ";
        }
        PanelGameObject.transform.Find("shadow").Find("status").GetComponent<Text>().text = status_text;
        //交友

        List<KeyValuePair<int, int>> friendsSorted = player_data.Player_data_instance.FriendlistDictionary.OrderByDescending(s => s.Value).ToList();

        for (int i = 1; i <= 3; i++)
        {
            string friend_name = ReadXml.GetData("friend", friendsSorted.ToList()[i - 1].Key).GetString("name");
            PanelGameObject.transform.Find("friend").Find(i.ToString()).GetComponent<Text>().text = friend_name;
        }
        //家庭
        PanelGameObject.transform.Find("parent").Find("name").GetComponent<Text>().text = "父亲：" + player_data.Player_data_instance.father_name;
        // The father's job id is looked up in the ending table, which supplies both the job name
        // and its monthly pocket money.
        PanelGameObject.transform.Find("parent").Find("job").GetComponent<Text>().text = "职业：" + ReadXml.GetData("ending", player_data.Player_data_instance.father_job).GetString("name") +
        "（零用钱" + ReadXml.GetData("ending", player_data.Player_data_instance.father_job).GetString("pocket_money") + "元/月）";
        string fatherStatusText = "性格特征：";
        foreach (int i in player_data.Player_data_instance.father_status)
        {
            fatherStatusText += ReadXml.GetData("status", i).GetString("name") + " ";
        }
        // The default phrase is appended after the prefix only when the father has no status
        // entries.
        if (player_data.Player_data_instance.father_status.Count == 0)
        {
            fatherStatusText += "高深莫测，无法捉摸！";
        }
        PanelGameObject.transform.Find("parent").Find("status").GetComponent<Text>().text = fatherStatusText;
        //发展
        List<string> suggestList = new List<string>();
        // Learning any one of these three skills unlocks the subject advice.
        if (skill_manager.InstanceManager.LearnedDictionary.ContainsKey(8030001) ||
            skill_manager.InstanceManager.LearnedDictionary.ContainsKey(8040001) ||
            skill_manager.InstanceManager.LearnedDictionary.ContainsKey(8050001))
        {
            Dictionary<string, int> subjectScores = new Dictionary<string, int>();
            subjectScores.Add("语文", player_data.Player_data_instance.chinese);
            subjectScores.Add("英语", player_data.Player_data_instance.english);
            subjectScores.Add("数学", player_data.Player_data_instance.math);
            // OrderByDescending keeps ties in insertion order: chinese 80, english 80, math 60
            // names 语文 strongest and 数学 weakest. Index 2 is always the lowest of the three.
            var subjectsSorted = subjectScores.OrderByDescending(s => s.Value);
            print(subjectsSorted.ToList()[0].Key);
            suggestList.Add(subjectsSorted.ToList()[0].Key + "目前是你的优势学科，可以继续学习发展壮大！");
            suggestList.Add(subjectsSorted.ToList()[2].Key + "目前是你的弱势学科，需要补足！");
        }
        if (skill_manager.InstanceManager.LearnedDictionary.ContainsKey(8060001) ||
            skill_manager.InstanceManager.LearnedDictionary.ContainsKey(8070001))
        {
            // A tie between science and Liberalarts counts as 理科.
            if (player_data.Player_data_instance.science >= player_data.Player_data_instance.Liberalarts)
            {
                suggestList.Add("目前理科比较有优势");
            }
            else
            {
                suggestList.Add("目前文科比较有优势");
            }
        }
        // Each unlocked skill adds its unlock_suggest text.
        foreach (KeyValuePair<int, skill> item in skill_manager.InstanceManager.UnlockDictionary)
        {
            suggestList.Add(ReadXml.GetData("skill", item.Key).GetString("unlock_suggest"));
        }
        // Keeps at least one entry so that show never indexes an empty list.
        if (suggestList.Count == 0)
        {
            suggestList.Add("目前没有什么好的建议，顺其自然吧！");
        }
        index = 0;
        show(suggestList, 0);
        // The lambdas capture this call's suggestList; the buttons belong to the panel just
        // created, so each panel gets one pair of listeners.
        PanelGameObject.transform.Find("develop").Find("next").gameObject.GetComponent<Button>().onClick.AddListener(() => { next(suggestList); });
        PanelGameObject.transform.Find("develop").Find("back").gameObject.GetComponent<Button>().onClick.AddListener(() => { back(suggestList); });
    }

    /// <summary>
    /// The index parameter shadows the field; the counter shows index + 1 over Count, e.g. "1/3".
    /// </summary>
    public void show(List<string> suggestList, int index)
    {
        PanelGameObject.transform.Find("develop").Find("desc").GetComponent<Text>().text = suggestList[index];
        PanelGameObject.transform.Find("develop").Find("Text").GetComponent<Text>().text = (index + 1).ToString() + "/" + suggestList.Count;
    }

    public void next(List<string> suggestList)
    {
        // Wraps around: with three suggestions, next from 2 goes to 0.
        if (index == suggestList.Count - 1)
        {
            index = 0;
        }
        else
        {
            index += 1;
        }
        show(suggestList, index);
    }

    public void back(List<string> suggestList)
    {
        // back from 0 goes to the last entry, 2 when there are three.
        if (index == 0)
        {
            index = suggestList.Count - 1;
        }
        else
        {
            index -= 1;
        }
        show(suggestList, index);
    }

    private void Start()
    {
        ButtonGameObject = gameObject.transform.Find("personal_info_button").gameObject;
        //初始化
        ButtonGameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            create_panel();
            showvalue();
        });
    }
}
