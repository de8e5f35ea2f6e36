/*
 * Lets the player pick a career ideal from the end types linked to learned skills. init reads each
 * learned skill's end_type, keeps each value once and adds one button per end type under
 * mask/rect/list, named by its ID; with no learned skills it adds a single button for end type 0.
 * A click calls choose, which stores the ID as the player's ideal, logs an analytics design event,
 * adds the announcement as an email and shows it in a chat.
 */
using GameAnalyticsSDK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class panel_career : MonoBehaviour
{
    public GameObject ItemGameObject;

    public panel_career()
    {
    }

    public void choose(int id)
    {
        player_data.Player_data_instance.ideal = id;
        GameAnalytics.NewDesignEvent(begin_analytic.CareerChoose + id);
        string content = "似乎目前的理想是成为" + ReadXml.GetData("end_type", id).GetString("title") + "呢！";
        chat_manager.InstanceChatManager.start_chat(0x4269, 0, 0, delegate {
            // The panel is destroyed only when the chat completes, while the email is added
            // straight away.
            UnityEngine.Object.Destroy(base.gameObject);
        }, content, null);
        emailbox.InstanceEmailbox.Addemail(content);
    }

    public void init()
    {
        List<int> endTypes = new List<int>();
        foreach (KeyValuePair<int, skill> pair in skill_manager.InstanceManager.LearnedDictionary)
        {
            int endType = ReadXml.GetData("skill", pair.Key).GetInt("end_type");
            if (!endTypes.Contains(endType))
            {
                endTypes.Add(endType);
            }
        }
        foreach (int endTypeId in endTypes)
        {
            GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.ItemGameObject, base.gameObject.transform.position, Quaternion.identity, base.gameObject.transform.Find("mask").Find("rect").Find("list"));
            item.name = endTypeId.ToString();
            item.transform.Find("Text").GetComponent<Text>().text = ReadXml.GetData("end_type", endTypeId).GetString("title");
            item.GetComponent<Button>().onClick.AddListener(delegate {
                choose(int.Parse(item.name));
            });
        }
        if (endTypes.Count == 0)
        {
            GameObject item = UnityEngine.Object.Instantiate<GameObject>(this.ItemGameObject, base.gameObject.transform.position, Quaternion.identity, base.gameObject.transform.Find("mask").Find("rect").Find("list"));
            item.name = 0.ToString();
            item.transform.Find("Text").GetComponent<Text>().text = ReadXml.GetData("end_type", 0).GetString("title");
            item.GetComponent<Button>().onClick.AddListener(delegate {
                choose(int.Parse(item.name));
            });
        }
        chat_manager.InstanceChatManager.start_chat(ReadXml.GetRandomID("chat", "type", "900000"), 910000, 0, null, null, null);
    }

    private void Start()
    {
        this.init();
    }
}
