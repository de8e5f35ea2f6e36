/*
 * Handles one trick read from the "trick" table. create builds a data-only instance for lookups
 * such as rank. createItem fills a list item in the trick panel, and createItem_starshow fills a
 * variant that shows starshow_value only when the save record flags the trick. Hovering shows desc
 * as a tooltip at tipPos, and moving the pointer away closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class trick:MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
	public int id;
	public string name;
	public int rank;

	public int value;
	public string desc;
	public int maxround;
	public int attack;
	public string trick_dialogue;
    /// <summary>
    /// Tooltip position, which createItem_starshow moves.
    /// </summary>
    Vector3 tipPos = new Vector3(686, 415, 0);
	/// <summary>
	/// Returns an object made with new and filled from the table, used only as data.
	/// </summary>
	public static trick create(int id)
	{

			trick curTrick = new trick();
			InitData(curTrick,id);
			return curTrick;
	}

	static void InitData(trick curTrick,int id)
	{
        XmlData data = ReadXml.GetData("trick", id);
        curTrick.id = id;
        curTrick.name = data.GetString("name");
        curTrick.rank = data.GetInt("rank");

        curTrick.value = data.GetInt("value");
        curTrick.desc = data.GetString("desc");
        curTrick.maxround = data.GetInt("maxround");
        curTrick.attack = data.GetInt("attack");
        curTrick.trick_dialogue = data.GetString("trick_dialogue");
	}

	//发出信号，生成一个对应的item
	public void createItem(int id)
	{
		InitData(this,id);
		// Reaches the item_manager_trick four parents up (list, scroll, mask, panel), so the item
		// must sit directly under that panel's list. Rank 1 uses BgSprites[0].
		GetComponent<Image>().sprite =transform.parent.parent.parent.parent.GetComponent<item_manager_trick>().BgSprites[rank-1];
		gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text=name;


            // Shows the rounds left: maxround 20 at round 15 shows 5.
            gameObject.transform.Find("lefttime").GetComponent<Text>().text=(maxround-player_data.Player_data_instance.Round_current).ToString();





	}

    public  void createItem_starshow(int id)
    {
        InitData(this, id);
        tipPos = new Vector3(486, 380, 0);
        gameObject.transform.Find("Text").gameObject.GetComponent<Text>().text = name;

        gameObject.transform.Find("lefttime").GetComponent<Text>().text = (maxround - player_data.Player_data_instance.Round_current).ToString();
        // Ids missing from RecordTrickDictionary keep the prefab's value text. A false flag shows
        // "??", and a true flag shows the table's starshow_value.
        if (record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.ContainsKey(id))
        {
            if (!record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary[id])
            {
				print(record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary[id]);
				this.transform.Find("value").GetComponent<Text>().text="??";
            }
            else {
                this.transform.Find("value").GetComponent<Text>().text = ReadXml.GetData("trick", id).GetString("starshow_value");
            }
        }
    }
	/// <summary>
	/// Runs before the item's first frame update, after a create call made in the same frame, so
	/// this label with the round suffix replaces the one set there.
	/// </summary>
	void Start () {

        gameObject.transform.Find("lefttime").gameObject.SetActive(true);
		gameObject.transform.Find("lefttime").GetComponent<Text>().text=(maxround-player_data.Player_data_instance.Round_current).ToString()+"回合";

	}

	// Update is called once per frame
	void Update () {
	
	}

    public void OnPointerEnter(PointerEventData eventData)
    {
        Vector3 v = new Vector3(470, this.gameObject.transform.GetComponent<RectTransform>().anchoredPosition.y, 0);

        // Shows the trick's description at tipPos.
        tips_property_manager.instance.hangOverTipsShow(desc, tipPos);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Closes the tooltip opened on pointer enter.
        tips_property_manager.instance.hangOverTipsclose();
    }
}
