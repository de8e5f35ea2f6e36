/*
 * Shows one scene-map prefab at a time as a child of this object, chosen from SceneList for each
 * slot number in curDateListNum, and hides or shows it together with the background and button
 * while refreshing the title and mood texts. ListType remembers which SceneList index each slot
 * used, and NaodongMaps holds one list per slot. Both are loaded from persistent files in Start
 * through GetMap, and only when the saved round matches the current one; SaveMap writes them back.
 * Awake builds the id lists for each level band. Start instantiates the first map and finds the
 * button and background, so the show and hide methods depend on Start having run.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class map_init : MonoBehaviour
{

    private static map_init instance;
    public GameObject NaodongListGameObject;
    public GameObject naodong;
    public GameObject currentNaodongListGameObject;
    public GameObject ButtonGameObject;
    public GameObject BgGameObject;
    private List<int> idList;
    public List<GameObject> SceneList;
    public XmlDocument DocData;
    private Text titleText;
    private Text moodText;
    /// <summary>
    /// Keyed by slot number. MapsAdd gives each new slot an empty list, and SaveMap persists the
    /// whole dictionary.
    /// </summary>
    public Dictionary<int, List<int>> NaodongMaps;
    /// <summary>
    /// Maps a slot number to a SceneList index, so a slot that was already visited restores the
    /// same scene instead of rolling a new one.
    /// </summary>
    private Dictionary<int, int> ListType;
    /// <summary>
    /// Current slot number. Start sets it to 1, change_listOfNaodong resets it to 0, and
    /// change_normal_naodonglist increments it before it picks a scene.
    /// </summary>
    public int curDateListNum { get; set; }
    public GameObject mood { get; set;}
    private int sceneIndex = 1;

    string saveMapPath;
    string saveTypePath;



    /// <summary>
    /// One id list per level band; entry i-1 covers levels above NaodongLevel[i-1] up to
    /// NaodongLevel[i].
    /// </summary>
    public static List<List<int>> idLists { get; private set; }
    public static map_init Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new map_init();
            }

            return instance;
        }
        set { instance = value; }
    }

    public static List<int> IdList { get; private set; }

    //建立地图列表
    public void randomlist()
    {

        // Only picks the prefab into NaodongListGameObject; the caller instantiates it.
        if (ListType.ContainsKey(curDateListNum))
        {
            sceneIndex = ListType[curDateListNum];
        }
        else
        {
            // Random.Range over ints excludes the upper bound, so any SceneList entry can be picked.
            sceneIndex = Random.Range(0, SceneList.Count);
        }
        NaodongListGameObject = SceneList[sceneIndex];
    }

    //下一个脑洞是场景升级
    public void next_naodong_level()
    {
        // Records whether the map is visible before the swap, because change_normal_naodonglist
        // always ends hidden; the check at the end restores that visibility.
        int activeNum;
        if (currentNaodongListGameObject.activeSelf == true)
        { activeNum = 1; }
        else
        {
            activeNum = 0;
        }
        // The level is raised before the swap so that update_text inside it already shows the new
        // level.
        player_data.Player_data_instance.naodong_level++;
        change_normal_naodonglist();
        player_data.Player_data_instance.Potentiality =player_data.Player_data_instance.Potentiality + 50;
        MessageCenter.sendMessage("refresh_ui_data");
        // The bonus grows by 0.03 per level. update_text shows it as a percentage, so a value of
        // 1.5 gives CeilToInt(150 - 100) = 50.
        player_data.Player_data_instance.naodong_add_value =player_data.Player_data_instance.naodong_add_value + 0.03f;
        if (activeNum == 1)
        {
            set_naodonglist(true);
        }
        else
        {
            set_naodonglist(false);
        }
    }

    //根据日期更换脑洞地图
    public void change_listOfNaodong()
    {
        print(" 根据日期更换情况实际情况，将naodonglist更换");
        if (player_data.Player_data_instance.Round_current % 1 == 0)
        {
            // Clearing both dictionaries drops every recorded slot choice, so numbering restarts
            // from 0 and the next swap rolls a fresh scene for slot 1.
            NaodongMaps.Clear();
            ListType.Clear();
            curDateListNum = 0;
            next_naodong_level();

        }

        set_naodonglist(false);
    }

    //更换下一个脑洞地图
    public void change_normal_naodonglist()
    {
        // Incremented first so that MapsAdd below records the choice under the new slot.
        curDateListNum += 1;
        set_naodonglist(true);
        print(" set_naodonglist(true=================);");
        // Destroy is deferred to the end of the frame, so removing tagged children inside this
        // index loop does not change childCount during the loop.
        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            GameObject oldList = this.gameObject.transform.GetChild(i).gameObject;
            if (oldList.gameObject.tag == "naodonglist")
            {
                Destroy(oldList);
            }
        }
        randomlist();

        // Runs after randomlist so the recorded index is the one just chosen; only the first visit
        // to a slot is stored.
        MapsAdd();
        currentNaodongListGameObject = Instantiate(NaodongListGameObject, this.transform.position, Quaternion.identity, this.gameObject.transform);


        update_text();
        set_naodonglist(false);

    }

    //场景UI参数更新
    public void update_text()
    {
        // When the bonus differs from 1, the PropertyAdd format shows the level and the percentage
        // bonus; otherwise PropertyNone shows the level only.
        string title;
        if (player_data.Player_data_instance.naodong_add_value != 1)
        {
            title = string.Format(ReadXml.GetString("Naodong_PropertyAdd"), player_data.Player_data_instance.naodong_level, Mathf.CeilToInt(player_data.Player_data_instance.naodong_add_value * 100 - 100));
        }
        else
        {
            title = string.Format(ReadXml.GetString("Naodong_PropertyNone"), player_data.Player_data_instance.naodong_level);
        }
        titleText.text = title;
        // The mood panel appears only after week_player.mood_start_round.
        if (player_data.Player_data_instance.Round_current > week_player.mood_start_round)
        {
            mood.SetActive(true);
            refresh_mood();
        }
        else
        {
            mood.SetActive(false);
        }
    }

    public void refresh_mood()
    {
        // The mood text is looked up by casting CurrentMood to an index into moodStr.
        string moodString = ReadXml.GetString(player_data.Player_data_instance.moodStr[(int)player_data.Player_data_instance.CurrentMood]);
        moodText.text = moodString;
        // The handlers are assigned with =, so each refresh replaces the previous ones. The detail
        // text is read at hover time and so reflects the mood at that moment.
        EventTriggerListener.Get(mood).onEnter = (go) =>
        {
            string detailString= ReadXml.GetString(player_data.Player_data_instance.moodDetailStr[(int)player_data.Player_data_instance.CurrentMood]);
            tips_property_manager.instance.panel_tips(detailString,mood);
        };
        EventTriggerListener.Get(mood).onExit = (go) =>
        {
            tips_property_manager.instance.remove_paneltips();
        };
    }

    //创建所有脑洞的id列表
    private void InitIDList()
    {
        // Builds NaodongLevel.Length - 1 lists. Each one gathers the ids of the XML "naodong"
        // entries whose type appears in NaodongLevelID for that band.
        idLists = new List<List<int>>();
        for (int i = 1; i < DEF.NaodongLevel.Length; i++)
        {
            List<int> levelIds = new List<int>();
            foreach (int type in DEF.NaodongLevelID[i - 1])
            {
                levelIds.AddRange(ReadXml.GetIDList("naodong", "type", type.ToString()));

            }
            idLists.Add(levelIds);

        }
    }

    //增减id后场景自动变更
    public void idlist_change()
    {
        int naodongLevel = player_data.Player_data_instance.naodong_level;
        IdList = new List<int>();
        for (int i = 1; i < DEF.NaodongLevel.Length; i++)
        {
            // With band bounds 0, 5 and 10, level 7 matches i = 2 and takes idLists[1]. If no band
            // matches, IdList stays empty. On a match it refers to the same list object as the
            // idLists entry.
            if (naodongLevel > DEF.NaodongLevel[i - 1] && naodongLevel <= DEF.NaodongLevel[i])
            {
                IdList = idLists[i - 1];
                break;
            }
        }

    }

    //根据bool显示或隐藏场景地图
    public void set_naodonglist(bool value)
    {
        // Needs Start to have assigned the current map, the background and the button.
        currentNaodongListGameObject.gameObject.SetActive(value);
        BgGameObject.gameObject.SetActive(value);
        ButtonGameObject.gameObject.SetActive(value);
        update_text();
    }






    void Awake()
    {
		// The id lists are built before idlist_change reads them. The mood object found here is
		// used by update_text.
		InitIDList();
		idlist_change();
		titleText = transform.Find("bg/Text").GetComponent<Text>();
		mood = transform.Find("bg/Image_MoodBg").gameObject;
		moodText = mood.transform.Find("Text_Mood").GetComponent<Text>();

	}

    //获取脑洞map内容
    private void GetMap()
    {
        // Both dictionaries start empty. When the saved round differs from the current one, the
        // method returns early and the saved files are ignored. A missing file is created holding
        // the empty dictionary.
        NaodongMaps = new Dictionary<int, List<int>>();
        ListType = new Dictionary<int, int>();
        if (PlayerPrefs.HasKey("CurrentRound"))
        {
            if (PlayerPrefs.GetInt("CurrentRound") != player_data.Player_data_instance.Round_current)
            {
                return;
            }
        }

        if (File.Exists(saveMapPath))
        {
            NaodongMaps = IOHelper.GetData(saveMapPath, typeof(Dictionary<int, List<int>>)) as Dictionary<int, List<int>>;
        }
        else
        {
            IOHelper.SetData(saveMapPath, NaodongMaps);
        }

        if (File.Exists(saveTypePath))
        {
            ListType = IOHelper.GetData(saveTypePath, typeof(Dictionary<int, int>)) as Dictionary<int, int>;
        }
        else
        {
            IOHelper.SetData(saveTypePath, ListType);
        }
	}
    //储存地图
    public void SaveMap()
    {
        // The round is stored so that GetMap accepts these files only while the round is
        // unchanged.
        File.Delete(saveMapPath);
        File.Delete(saveTypePath);
        IOHelper.SetData(saveMapPath, NaodongMaps);
        IOHelper.SetData(saveTypePath, ListType);
        PlayerPrefs.SetInt("CurrentRound", player_data.Player_data_instance.Round_current);
    }

    //地图列表增加
    private void MapsAdd()
    {
        // Only the first visit to a slot is recorded; later calls leave the original choice in
        // place.
        if (!NaodongMaps.ContainsKey(curDateListNum))
        {
            NaodongMaps.Add(curDateListNum, new List<int>());
            ListType.Add(curDateListNum, sceneIndex);
        }
    }







    void Start()
    {
		// The paths are set here so GetMap below can read them.
		saveMapPath = Application.persistentDataPath + DEF.PATH_SAVE_NAODONG_MAP;
		saveTypePath = Application.persistentDataPath + DEF.PATH_SAVE_NAODONG_TYPE;
		// The singleton is assigned in Start, so Instance read before Start creates a new
		// instance through new.
		Instance = this;
        GetMap();
        curDateListNum = 1;
        // Reuses the saved scene for slot 1 if there is one. Otherwise it looks up the prefab
        // assigned in the inspector, and IndexOf gives -1 when that prefab is not in SceneList.
        if (ListType.ContainsKey(curDateListNum))
        {
            sceneIndex = ListType[curDateListNum];
            NaodongListGameObject = SceneList[sceneIndex];
        }
        else
        {
            sceneIndex = SceneList.IndexOf(NaodongListGameObject);
        }

        List<int> idList = ReadXml.GetIDList("naodong");
        currentNaodongListGameObject = Instantiate(NaodongListGameObject, new Vector3(0, 0, 0), Quaternion.identity, this.transform);
        ButtonGameObject = gameObject.transform.Find("Button").gameObject;
        // Clicking the button only hides the map.
        ButtonGameObject.GetComponent<Button>().onClick.AddListener(delegate { set_naodonglist(false);});
        BgGameObject = gameObject.transform.Find("bg").gameObject;
        set_naodonglist(false);
        // The starting slot is recorded after sceneIndex has been set above.
        MapsAdd();
        print("重新start了一次");
    }

    void Update () {
    }
}
