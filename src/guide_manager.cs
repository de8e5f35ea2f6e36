/*
 * Drives the tutorial overlays: each guide is a prefab whose children, named by step number from
 * 0, are shown one at a time, with the step text typed in before the step takes input. Boolean
 * flags record which guides have run so each opens once, and the current and previous panel
 * objects let a new guide replace an old one. Guides start from Start in the first round of the
 * first generation, from the refresh_ui_data broadcast handled by receiveguide, and from calls
 * such as guide_process, playerinfo_direct and show_tips.
 */
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class guide_manager : MonoBehaviour {
    private static guide_manager instanceGuideManager;

    public GameObject guide_player;
    public GameObject guide_naodong;
    public GameObject guide_anpai_direct;
    public GameObject guide_anpai;
    public GameObject guide_lifeprocess;
    public GameObject guide_playerinfo_direct;
    public GameObject guide_playerinfo;
    public GameObject guide_skill;
    public GameObject guide_trick;
    public GameObject guide_facereward;
    public GameObject guide_fightchoose;
    public GameObject guide_parentdream;
    public GameObject TipsGameObject;

    //播放过第一轮引导
    /// <summary>
    ///  已经进行过第1轮引导
    /// </summary>
    public bool is_guide_player;
    /// <summary>
    /// 已经进行过脑洞汇集引导
    /// </summary>
    public bool is_guide_naodong;
    /// <summary>
    /// 已经进行过安排直接完毕直接引导
    /// </summary>
    public bool is_guide_anpaidirect;
    /// <summary>
    /// 已经进行过技能引导
    /// </summary>
    public bool is_guide_skill;
    /// <summary>
    /// 已经进行过计谋引导
    /// </summary>
    public bool is_guide_trick;
    /// <summary>
    /// 已经进行过初见引导
    /// </summary>
    public bool is_guide_facereward;
    /// <summary>
    /// 已经进行过安排引导
    /// </summary>
    public bool is_guide_anpai;
    /// <summary>
    /// 已经进行过人生进度引导
    /// </summary>
    public bool is_guide_lifeprocess;
    /// <summary>
    /// 已经进行过人物面板引导
    /// </summary>
    public bool is_guide_playerinfo;
    /// <summary>
    /// 已经进行过父母梦想引导
    /// </summary>
    public bool is_guide_parentdream;
    /// <summary>
    /// 已经进行过外貌争吵引导
    /// </summary>
    public bool is_guide_facefight;
    /// <summary>
    /// 已经进行过满星引导
    /// </summary>
    public bool is_guide_starshow;
    /// <summary>
    /// 已经进行过商店引导
    /// </summary>
    public bool is_guide_shop;
    /// <summary>
    /// 已经进行过女友引导
    /// </summary>
    public bool is_guide_girl;

    /// <summary>
    /// 当前引导点索引
    /// </summary>
    public int current_index;
    /// <summary>
    ///当前引导数量
    /// </summary>
    public int current_count;
    /// <summary>
    /// The panel currently shown and the one it replaced; next_point works on last_panel whenever
    /// it is set and falls back to current_panel otherwise.
    /// </summary>
    GameObject current_panel;
    GameObject last_panel;

    /// <summary>
    /// 是否已经显示过提示
    /// </summary>
    public bool is_show_tips;

    public static guide_manager InstanceGuideManager
    {
        get { if (instanceGuideManager == null) instanceGuideManager = new guide_manager(); return instanceGuideManager; }

        set { instanceGuideManager = value; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void init()
    {

    }

    /// <summary>
    /// Opens the first-round guide: step 0's button is wired to add_task_guide, and the previous
    /// panel is kept alive in last_panel rather than destroyed.
    /// </summary>
    public void start_panel(GameObject panelGameObject)
    {
        GameObject guidePanel = Instantiate(panelGameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);
        last_panel = current_panel;
        current_panel = guidePanel;
        current_count = guidePanel.transform.childCount;

        // The plan button stays hidden until receiveguide shows it again for the first-round plan
        // guide.
        transform.Find("plan_button").gameObject.SetActive(false);

        current_panel.transform.Find("0").gameObject.GetComponent<Button>().onClick.AddListener(() => {
            add_task_guide();
        });
        // Hides every step so only step 0 shows; the prefab's children must be named 0 to
        // childCount-1 with no gaps.
        for (int i = 0; i < current_count; i++)
        {
            guidePanel.transform.Find(i.ToString()).gameObject.SetActive(false);

        }
        set_active(guidePanel.transform.Find(0.ToString()).gameObject);
    }
    public void start_normal_panel(GameObject panelGameObject)
    {
        GameObject guidePanel = Instantiate(panelGameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);
        last_panel = current_panel;
        // The replaced panel is destroyed here, unlike in start_panel and start_playerinfo_panel.
        if (last_panel)
        {
            Destroy(last_panel);
        }
        current_panel = guidePanel;
        current_count = guidePanel.transform.childCount;

        for (int i = 0; i < current_count; i++)
        {
            guidePanel.transform.Find(i.ToString()).gameObject.SetActive(false);
        }
        set_active(guidePanel.transform.Find(0.ToString()).gameObject);
    }

    public void start_playerinfo_panel(GameObject panelGameObject)
    {
        GameObject guidePanel = Instantiate(panelGameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);
        last_panel = current_panel;
        current_panel = guidePanel;
        current_count = guidePanel.transform.childCount;

        // This guide skips the hide-and-type sequence: step 0 gets its listeners at once, and its
        // extra listener opens the player-info guide only the first time.
        Panel_GuideBase panel_GuideBase = guidePanel.transform.Find("0").GetComponent<Panel_GuideBase>();
        panel_GuideBase.AddListener();
        panel_GuideBase.AddOtherListener((GameObject go) => {
            if (!InstanceGuideManager.is_guide_playerinfo)
            {
                InstanceGuideManager.start_normal_panel(guide_playerinfo);
                InstanceGuideManager.is_guide_playerinfo = true;
            }


        });
    }
    /// <summary>
    /// 下一引导点
    /// </summary>
    /// <param name="index">点索引（从0开始）</param>
    public void next_point(int index)
    {
        // Example: for a panel with steps 0, 1 and 2, next_point(1) shows step 2, while
        // next_point(2) finds no child named 3 and destroys the panel.
        GameObject panel = last_panel ? last_panel : current_panel;
        if (panel.transform.Find((index + 1).ToString()))
        {
            set_active(panel.transform.Find((index + 1).ToString()).gameObject);
        }
        else
        {
            Destroy(panel.gameObject);
        }

    }

    public void set_active(GameObject stepGameObject)
    {
        stepGameObject.SetActive(true);
        // The cursor stays hidden while the text types in and is shown again in the tween's
        // completion callback.
        Cursor.visible = false;
        // Each step needs an Image child holding a Text; its text is captured, cleared, then typed
        // back over 0.5 seconds with DOTween's DOText.
        string fullText = stepGameObject.transform.Find("Image").transform.Find("Text").GetComponent<Text>().text;
        stepGameObject.transform.Find("Image").transform.Find("Text").GetComponent<Text>().text = string.Empty;
        Tweener tweener = stepGameObject.transform.Find("Image").transform.Find("Text").GetComponent<Text>().DOText(fullText, 0.5f);
        // The step's Panel_GuideBase listener is attached only once typing has finished.
        tweener.OnComplete(() => {
            Cursor.visible = true;
            stepGameObject.GetComponent<Panel_GuideBase>().AddListener();
        });
    }
    public void add_task_guide()
    {
        // Task 1001 is added only when absent, so repeated clicks neither add it twice nor clear
        // the open list again.
        if (!task_manager.InstanceManager.TaskDictionary.ContainsKey(1001))
        {
            task_manager.InstanceManager.add_task(1001, true);
            lifeprocess_manager.InstanceLifeprocessManager.Task_open_list.Clear();
        }
        // This broadcast also reaches receiveguide, which may open the next guide.
        MessageCenter.sendMessage("refresh_ui_data", null);

    }

    public void playerinfo_direct()
    {
        start_playerinfo_panel(guide_playerinfo_direct);
        print("444");
    }
    // Use this for initialization
    void Start()
    {
        InstanceGuideManager = this;
        // Only the first round of the first generation gets the opening guide and the open-eye
        // transition, which is loaded from Resources and left under this object.
        if (player_data.Player_data_instance.Generations == 1 && player_data.Player_data_instance.Round_current == 1)
        {
            start_panel(guide_player);
            GameObject transition_PanelGameObject = Instantiate(Resources.Load("UI/transition/Panel_transition_openeye") as GameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);
        }

        // The listener is registered before the broadcast, so receiveguide runs once at startup;
        // OnDestroy removes it again.
        MessageCenter.AddMsgListener("refresh_ui_data", receiveguide);
        MessageCenter.sendMessage("refresh_ui_data", null);
    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", receiveguide);
    }

    void receiveguide(keyValueUpdate keyValue)
    {
        // Two independent checks; each sets its flag after opening its guide, so a later broadcast
        // does not open the same guide again.
        if (player_data.Player_data_instance.Generations == 1 && player_data.Player_data_instance.Round_current == 1 && player_data.Player_data_instance.Potentiality < 10 && !is_guide_anpaidirect)
        {
            print("plan button");
            // Re-shows the plan button that start_panel hid when the first round began.
            transform.Find("plan_button").gameObject.SetActive(true);
            start_normal_panel(guide_anpai_direct);
            is_guide_anpaidirect = true;
        }
        if (player_data.Player_data_instance.Generations == 1 && player_data.Player_data_instance.Round_current == 8 && !is_guide_parentdream)
        {
            start_normal_panel(guide_parentdream);
            is_guide_parentdream = true;
        }
    }

    public void guide_process()
    {
        // Opens the life-progress guide once, only in round 2 of the first generation.
        if (player_data.Player_data_instance.Generations == 1 && player_data.Player_data_instance.Round_current == 2 && !is_guide_lifeprocess)
        {
            start_normal_panel(guide_lifeprocess);
            is_guide_lifeprocess = true;
        }
    }

    public void guide_naodong_type(int type)
    {

    }

    public void show_tips()
    {
        // Tips appear only when the round is at most 6 and not 1, and one at a time, since
        // is_show_tips stays true until the fade ends.
        if ((player_data.Player_data_instance.Round_current <= 6) && player_data.Player_data_instance.Round_current != 1 && !is_show_tips)
        {
            is_show_tips = true;
            var tip = Instantiate(TipsGameObject, transform.parent.transform.position, Quaternion.identity, transform.parent.transform);
            // The tip fades to full alpha over 2 seconds, then to 0.2 over 0.5 seconds, after
            // which the flag clears and the tip is destroyed.
            tip.GetComponent<Image>().DOFade(1, 2).OnComplete(() => {
                tip.GetComponent<Image>().DOFade(0.2f, 0.5f).OnComplete(() =>
                {
                    is_show_tips = false;
                    Destroy(tip);
                });
            });
        }
    }
    // Update is called once per frame
    void Update() {

    }
}
