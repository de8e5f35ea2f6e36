/*
 * Shows the trick collection as pages of twelve entries built from the trick table, with next and
 * back buttons, a page label and a completion percentage taken from the player's record. Entries
 * that the record already holds show their name and first family bonus; the others show a
 * placeholder name and where the trick is learned. Start loads the id list, sets the page count
 * and index, then renders page zero. Each button moves the index through Current_index, which
 * clamps it before show redraws.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
public class Panel_trickmap : MonoBehaviour {
    public GameObject ListGameObject;
    public GameObject ItemGameObject;
    private int current_index = 0;
    public List<int> AlltrickInts;
    private int page_count = 0;

    private string[] roundColumns = new string[]{
        "IQ_round",//智商
        "EQ_round",//情商
        "imagination_round",//想象力
        "memory_round",//记忆力
        "stamination_round"//体格
    };

    private string[] descs = new string[]{
        "家族智商天赋+",//智商
        "家族情商天赋+",//情商
        "家族想象力天赋+",//想象力
        "家族记忆力天赋+",//记忆力
        "家族体魄天赋+"//体格
    };


    /// <summary>
    /// Clamps the index to the range 0 to pages−1. With 30 tricks, ceil(30/12) = 3 pages, so values
    /// stay within 0..2. With no tricks, the upper bound becomes Mathf.Max(0, -1) = 0.
    /// </summary>
    public int Current_index
    {
        get { return current_index; }
        set
        {
            if (value <= 0) value = 0;//下限
            if (value >= Mathf.CeilToInt(AlltrickInts.Count / 12f) - 1) value = Mathf.Max(0, Mathf.CeilToInt(AlltrickInts.Count / 12f) - 1);//上限
            current_index = value;
        }
    }


    public void create_item(int trickid)
    {


        GameObject item = Instantiate(ItemGameObject, ListGameObject.transform);
        XmlData xmlData = ReadXml.GetData("trick", trickid);

        if(record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.ContainsKey(trickid)){

            //name

        item.transform.Find("name").GetComponent<Text>().text = xmlData.GetString("name");

        //desc 按照 智商情商想象记忆体魄 依次查询
        string desc = string.Empty;
        // Only the first column whose value is not the string "0" is shown. For example, IQ "0"
        // and EQ "3" give the EQ label followed by 3, and later columns are ignored.
        for (int i = 0; i < roundColumns.Length; ++i)
        {
            string bonus = xmlData.GetString(roundColumns[i]);
            if (bonus != "0")
            {
                desc = descs[i] + bonus;
                break;
            }
        }

        item.transform.Find("desc").GetComponent<Text>().text = desc;
        }else{
            item.transform.Find("name").GetComponent<Text>().text = "？？？";
            item.transform.Find("desc").GetComponent<Text>().text = "通过安排：" + xmlData.GetString("origin") + "领悟";
        }
    }


    public void show(int index)
    {
        // Destroy is deferred to the end of the frame, so childCount stays the same during the
        // loop and every old entry is removed before the new page's items take effect.
        if (ListGameObject.transform.childCount != 0)
        {
            for (int i = 0; i < ListGameObject.transform.childCount; ++i)
            {
                Destroy(ListGameObject.transform.GetChild(i).gameObject);
            }
        }

        // For 30 tricks, page index 2 covers list positions 24..29, with the Min stopping at the
        // end of the list.
        for (int i = index * 12; i < Mathf.Min(12 + index * 12, AlltrickInts.Count); ++i)
        {
            create_item(AlltrickInts[i]);
        }


        transform.Find("Text").GetComponent<Text>().text = (Current_index + 1).ToString() + "/" + page_count;
    }


    void Start () {
        //close
        transform.Find("close").GetComponent<Button>().onClick.AddListener(delegate()
        {
            Destroy(gameObject);
        });

        AlltrickInts = ReadXml.GetIDList("trick");
        page_count = Mathf.CeilToInt(AlltrickInts.Count / 12f);
        Current_index = 0;
        show(Current_index);

        // Multiplying by 100f first makes the division run in floating point; 5 of 30 gives
        // 16.666…, which is rounded to 16.67.
        double percent = System.Math.Round(100f * record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.Count / AlltrickInts.Count, 2);
        transform.Find("percent").GetComponent<Text>().text = "图鉴完成度：" + percent + "%"
        +" (" + record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.Count + "/" + AlltrickInts.Count + ")";

        transform.Find("Text").GetComponent<Text>().text = (Current_index + 1).ToString() + "/" + page_count;

        //next
        transform.Find("next").gameObject.GetComponent<Button>().onClick.AddListener(delegate()
        {
            Current_index++;
            show(Current_index);
        });

        //back
        transform.Find("back").gameObject.GetComponent<Button>().onClick.AddListener(delegate()
        {
            Current_index--;
            show(Current_index);
        });


        //图鉴点过一次就不再提醒
        if(!record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(103)){
            record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(103);
            guide_manager.InstanceGuideManager.start_normal_panel((GameObject)Resources.Load("UIpanel/Panel_guide_trickMap"));
        }



    }
	
}
