/*
 * Builds the plan-arranging panel, where the player picks study or amuse activities from a
 * sortable list and fills up to six plan slots held in lifeprocess_manager's PlanLifeprocesses.
 * Start wires the slot, tab, clear, close, help and sort controls, then calls change_panel.
 * change_panel runs refresh_panel, which uses processlist_sort to filter and order the activities
 * and rebuild the item list. Clicking an item goes through click_id: the first click shows its
 * details in the info area, and a second click on the same item calls add_plan. add_plan and
 * delete_plan edit the shared plan list, then init_plan_item redraws every slot, the next-round
 * button and currentIndex.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Panel_plan : MonoBehaviour
{
    /// <summary>
    /// Backing field for InstancePanelPlan; Start assigns the live component here.
    /// </summary>
    private static Panel_plan instancePanelPlan;

    public static Panel_plan InstancePanelPlan
    {
        get
        {
            if (instancePanelPlan == null)
                instancePanelPlan = new Panel_plan();

            return instancePanelPlan;
        }
        set
        {
            instancePanelPlan = value;
        }
    }



    /// <summary>
    /// Parent of the plan slots; Start reads its children into list_plan_gameobject.
    /// </summary>
    public GameObject list_plan;

    /// <summary>
    /// Slot objects in sibling order, where slot i displays PlanLifeprocesses[i]. Start binds
    /// buttons to indices 0 to 5, so at least six children are expected.
    /// </summary>
    public List< GameObject > list_plan_gameobject;
    /// <summary>
    /// Number of filled slots, recomputed by init_plan_item; add_plan refuses new entries once it
    /// reaches 6.
    /// </summary>
    public int currentIndex;
    public GameObject Panel_plan_learn;
    public GameObject Panel_plan_amuse;
    public GameObject item_learn;
    public GameObject button_learn_gameobject;
    public GameObject button_amuse_gameobject;
    public GameObject button_start;

    public GameObject EffectGameObject;
    private GameObject PanelhelpGameObject;
    private GameObject help;

    /// <summary>
    /// Activity list the panel filters and shows. Start points it at the manager's list, and
    /// refresh_panel replaces it with an Id-ordered copy.
    /// </summary>
    public List<lifeprocess> CurrentLifeprocesseslList;

    /**** info *****/

    public int current_id;
    public Text NameText;
    public Text DescText;
    public Text Desc2Text;
    public Text TypeText;
    public Image IconImage;
    public Button SelectButton;

    /// <summary>
    /// The values line up with sortNames and with the switch in processlist_sort, so a dropdown
    /// position is also the case number.
    /// </summary>
    enum SortType
    {
        All,
        Recommend,
        IQ,
        EQ,
        Stamination,
        Memory,
        Imagineation,
        Charm
    }

    /// <summary>
    /// Read from player_data in Start; refresh_panel reads and stores the sort index in player_data
    /// rather than in this field.
    /// </summary>
    public int sort_index = 1;

    /// <summary>
    /// Affair type being listed, compared against lifeprocess.LifeAffair values; Start opens
    /// whichever type this holds.
    /// </summary>
    public int current_type = 1;

    private GameObject amuseRedPoint;

    /// <summary>
    /// Dropdown filled in Start with one entry per sortNames key, each calling
    /// refresh_panel(GameObject).
    /// </summary>
    private DropdownGrid sort;
    readonly string[] sortNames = new string[]
    {
        "Plan_All",
        "Plan_Recommend",
        "Plan_IQ",
        "Plan_EQ",
        "Plan_Stamination",
        "Plan_Memory",
        "Plan_Imagineation",
        "Plan_Charm"
    };

    /// <summary>
    /// Resolves child objects by fixed names; this runs before Start, which relies on the tab
    /// buttons and the sort dropdown found here.
    /// </summary>
    private void Awake()
    {
        Panel_plan_learn = transform.Find("Panel_plan_learn").gameObject;
        Panel_plan_amuse = transform.Find("Panel_plan_amuse").gameObject;
        PanelhelpGameObject = transform.Find("plan_help").gameObject;
        help = transform.Find("help").gameObject;
        button_learn_gameobject = Panel_plan_learn.transform.Find("Button_learn").gameObject;
        button_amuse_gameobject = Panel_plan_amuse.transform.Find("Button_Amuse").gameObject;
        amuseRedPoint = button_amuse_gameobject.transform.Find("AmuseRedPoint").gameObject;

        sort = transform.Find("Sort").GetComponent<DropdownGrid>();
    }

    /// <summary>
    /// The panel argument is not read: refresh_panel picks the panel from the type alone and
    /// reapplies the stored sort index.
    /// </summary>
    public void change_panel(GameObject panelGameObject, int type)
    {
        current_type = type;
        refresh_panel(player_data.Player_data_instance.plan_sort_index);
    }

    /// <summary>
    /// Rebuilds the visible item list for current_type under the given sort index, saving that
    /// index into player_data first.
    /// </summary>
    public void refresh_panel(int value)
    {
        player_data.Player_data_instance.plan_sort_index = value;
        GameObject currentPanel;
        if (current_type == (int)lifeprocess.LifeAffair.Study)
        {
            currentPanel = Panel_plan_learn;
        }
        else
        {
            currentPanel = Panel_plan_amuse;
        }

        Transform todo_list = currentPanel.transform.Find("Panel").transform.Find("list").transform;
        int todo_list_childCount = todo_list.childCount;
        // Moves the active list panel to sibling position 5 in its parent, which sets its draw
        // order among its siblings.
        currentPanel.transform.SetSiblingIndex(5);
        // Destroy takes effect at frame end, so children keep their indices during this loop and
        // every old item is removed.
        for (int i = 0; i < todo_list.transform.childCount; i++)
        {
            Destroy(todo_list.GetChild(i).gameObject);
        }

        // Ordering by Id first gives the All sort an Id order and gives Recommend's run check and
        // reversal a fixed base.
        CurrentLifeprocesseslList = CurrentLifeprocesseslList.OrderBy((variable) => variable.Id).ToList();
        List<lifeprocess> processList = processlist_sort(current_type, player_data.Player_data_instance.plan_sort_index, CurrentLifeprocesseslList);
        bool isFirst = false;
        // processlist_sort has just set current_id to processList[0].Id, and the first created
        // item is checked against it below.
        foreach (lifeprocess lifeprocess in processList)
        {
            if (lifeprocess.Type == current_type)
            {
                GameObject todo_item = Instantiate(item_learn, this.gameObject.transform.position, Quaternion.identity, todo_list);
                todo_item.name = lifeprocess.Id.ToString();
                todo_item.transform.Find("Text").GetComponent<Text>().text=  lifeprocess.Name;
                todo_item.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/"+ lifeprocess.Image, typeof(Sprite)) as Sprite;
                // The listener parses the item's name, which was set to its Id above, so each
                // button reports its own activity.
                todo_item.transform.GetComponent<Button>().onClick.AddListener(delegate
                {
                    click_id(int.Parse(todo_item.gameObject.name));
                });
                todo_item.GetComponent<plan_choose>().id = lifeprocess.Id;
                if (!isFirst)
                {
                    isFirst = true;
                    if (current_id != lifeprocess.Id)
                    {
                        click_id(lifeprocess.Id);
                        print(lifeprocess.Id);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Callback for dropdown entries: the entry object's name must hold the sort index after its
    /// first underscore. For example, a name "item_3" yields 3, which selects the IQ sort.
    /// </summary>
    public void refresh_panel(GameObject go)
    {
        int sortIndex = int.Parse(go.name.Split(new[] { '_' })[1]);
        refresh_panel(sortIndex);
    }

    /// <summary>
    /// Returns the entries of the given type, reordered for the sort index; an index with no case
    /// leaves them in input order. It also selects the first result, so the info area shows that
    /// entry.
    /// </summary>
    public List<lifeprocess> processlist_sort(int type, int sort, List<lifeprocess> totalLifeprocesses)
    {
        List<lifeprocess> onePlanLifeprocesses = new List<lifeprocess>();

        #region 获取计划列表

        foreach (lifeprocess process in totalLifeprocesses)
        {
            if (process.Type == type)
            {
                onePlanLifeprocesses.Add(process);
            }
        }

        #endregion 获取计划列表

        #region 排序
        List<lifeprocess> processList = onePlanLifeprocesses;
        switch (sort)
        {
            case (int)SortType.All:
                break;
            // Recommend returns amuse entries reversed, so the highest Id comes first. For study
            // entries it keeps only the last entry of each run sharing a sort value; for example,
            // sort values 1,1,2 keep the second and third entries.
            case (int)SortType.Recommend:
                processList = new List<lifeprocess>();

                // A single entry is kept as is, and an empty input yields an empty list.
                if (onePlanLifeprocesses.Count == 1)
                {
                    processList.Add(onePlanLifeprocesses[0]);
                }
                else
                {
                    for (int i = 0; i < onePlanLifeprocesses.Count; i++)
                    {
                        // This branch tests current_type rather than the type parameter;
                        // refresh_panel passes current_type for both.
                        if (current_type == (int)lifeprocess.LifeAffair.Amuse)
                        {
                            processList.Add(onePlanLifeprocesses[onePlanLifeprocesses.Count - i- 1]);
                        }
                        else if (i != onePlanLifeprocesses.Count - 1)
                        {
                            if (onePlanLifeprocesses[i].sort != onePlanLifeprocesses[i + 1].sort)
                            {
                                processList.Add(onePlanLifeprocesses[i]);
                            }
                        }
                        else
                        {
                            processList.Add(onePlanLifeprocesses[i]);
                        }
                    }
                }
                break;

            // The stat sorts compare y with x, so the highest value comes first. List.Sort is not
            // stable, so tied entries may change order.
            case (int)SortType.IQ:
                processList.Sort((x, y) =>
                {
                    return y.IQ.CompareTo(x.IQ);
                }
                    ); break;
            case (int)SortType.EQ:
                processList.Sort((x, y) =>
                {
                    return y.Eq.CompareTo(x.Eq);
                }
);
                break;
            case (int)SortType.Stamination:
                processList.Sort((x, y) =>
                {
                    return y.Stamination.CompareTo(x.Stamination);
                }
);
                break;
            case (int)SortType.Memory:
                processList.Sort((x, y) =>
                {
                    return y.Memory.CompareTo(x.Memory);
                }
);
                break;
            case (int)SortType.Imagineation:
                processList.Sort((x, y) =>
                {
                    return y.Imagination.CompareTo(x.Imagination);
                }
                    ); break;
            case (int)SortType.Charm:
                processList.Sort((x, y) =>
                {
                    return y.Charm.CompareTo(x.Charm);
                });
                break;
        }
        #endregion

        // Resetting current_id to -1 makes click_id treat the first entry as new and show its info
        // rather than add it to the plan.
        if (processList.Count > 0)
        {
            ///select current's info
            current_id = -1;
            click_id(processList[0].Id);
        }

        return processList;
    }

    /// <summary>
    /// Selection takes two steps: a click on a different item shows its info, and a repeat click on
    /// the item already shown adds it to the plan.
    /// </summary>
    public void click_id(int id)
    {
        if (current_id != id)
        {
            current_id = id;
            show_info(current_id);
        }
        else
        {
            add_plan(current_id);
        }
    }

    public void showcure()
    {

    }
    /// <summary>
    /// Fills the info area from the lifeprocess XML row for id. Desc2Text is filled only from the
    /// round before pressure_open_round onward; with pressure_open_round 5 it appears from round 4.
    /// </summary>
    public void show_info(int id)
    {
        XmlData data = ReadXml.GetData("lifeprocess", id);
        NameText.text = data.GetString("Name");
        TypeText.text = data.GetString("Rank");
        DescText.text = plan_choose.textvalue(id);
        if (player_data.Player_data_instance.Round_current >= player_data.pressure_open_round - 1)
            Desc2Text.text = plan_choose.textvalue2(id);
        else
            Desc2Text.text = string.Empty;

        IconImage.sprite = Resources.Load("UI/Main_ui/icon/" + data.GetString("Image"), typeof(Sprite)) as Sprite;
        // Clearing earlier listeners leaves the arrange button adding only the activity shown now.
        SelectButton.onClick.RemoveAllListeners();
        SelectButton.onClick.AddListener(() =>
       {
            add_plan(id);
        });

        MessageCenter.sendMessage("show_plan_choose");
    }

    PointerEventData overPointerEventData()
    {
        tips_property_manager.instance.panel_tips("123123123123", this.gameObject);
        print("fffff");
        return null;
    }
    PointerEventData exitPointerEventData()
    {
        tips_property_manager.instance.remove_paneltips();
        return null;
    }

    /// <summary>
    /// A plan holds at most six entries. currentIndex is the count from the last init_plan_item,
    /// and passing true plays the effect on the new last slot.
    /// </summary>
    public void add_plan(int id)
    {
        if (currentIndex >= 6)
            return;
        lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses.Add(id);
        init_plan_item(true);
    }

    /// <summary>
    /// The count check ignores an index past the end, such as a fast second click on a slot that
    /// has already shifted away, or the clear button's calls for empty slots.
    /// </summary>
    public void delete_plan(int index)
    {
        //避免点的过快导致删除index之后的
        if (lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses.Count - 1 >= index)
            lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses.RemoveAt(index);

        init_plan_item();
    }

    /// <summary>
    /// Redraws every slot from PlanLifeprocesses: it first blanks all slots, then fills one slot
    /// per planned id.
    /// </summary>
    public void init_plan_item(bool isshow = false)
    {
        bool is_effect = true;

        // The arranging guide opens once, in the first round of the first generation, and the flag
        // keeps it from reopening.
        if (player_data.Player_data_instance.Generations == 1 && player_data.Player_data_instance.Round_current == 1 && !guide_manager.InstanceGuideManager.is_guide_anpai)
        {
            guide_manager.InstanceGuideManager.start_normal_panel(guide_manager.InstanceGuideManager.guide_anpai);
            guide_manager.InstanceGuideManager.is_guide_anpai = true;
        }

        for (int i = 0; i < list_plan_gameobject.Count; i++)
        {
            list_plan_gameobject[i].gameObject.transform.Find("index").GetComponent<Text>().text = string.Empty;
            list_plan_gameobject[i].gameObject.transform.Find("Text").GetComponent<Text>().text = string.Empty;

            list_plan_gameobject[i].GetComponent<Image>().sprite = Resources.Load("UI/panel_plan/plan_nolifeprocess", typeof(Sprite)) as Sprite;
            list_plan_gameobject[i].gameObject.transform.Find("Image").gameObject.SetActive(false);
            list_plan_gameobject[i].gameObject.transform.Find("circle").gameObject.SetActive(false);
        }
        for (int i = 0; i < lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses.Count; i++)
        {
            list_plan_gameobject[i].gameObject.transform.Find("index").GetComponent<Text>().text = i.ToString();
            list_plan_gameobject[i].gameObject.transform.Find("Text").GetComponent<Text>().text = lifeprocess.create(lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses[i]).Name;
            list_plan_gameobject[i].GetComponent<Image>().sprite = Resources.Load("UI/panel_plan/plan_lifeprocess", typeof(Sprite)) as Sprite;
            list_plan_gameobject[i].gameObject.transform.Find("Image").gameObject.SetActive(true);
            list_plan_gameobject[i].gameObject.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/" + ReadXml.GetData("lifeprocess", lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses[i]).GetString("Image"), typeof(Sprite)) as Sprite;


            // is_effect is always true, so this holds only for the last filled slot when isshow is
            // true.
            if (i == lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses.Count - 1 && isshow == is_effect)
            {
                GameObject effect = Instantiate(EffectGameObject, list_plan_gameobject[i].gameObject.transform.position, Quaternion.identity, list_plan_gameobject[i].gameObject.transform);
                // The spawned effect removes itself after 0.4 seconds.
                Destroy(effect, 0.4f);
            }
        }
        currentIndex = lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses.Count;

        button_start.GetComponent<Button>().gameObject.SetActive(true);
        button_start.transform.Find("Text").GetComponent<Text>().text = string.Format(ReadXml.GetString("NextRound"), currentIndex);
        // The start button is enabled only when all six slots are filled. For example, four
        // entries leave it greyed and put the circle on slot 4.
        if (currentIndex == 6)
        {
            button_start.GetComponent<Button>().interactable = true;
            button_start.transform.Find("Text").GetComponent<Text>().color = Color.white;
        }
        else
        {
            button_start.GetComponent<Button>().interactable = false;
            button_start.transform.Find("Text").GetComponent<Text>().color = new Color32(223, 223, 223, 255);
            // Marks the next empty slot; its index equals the plan count, which is below six in
            // this branch.
            list_plan_gameobject[lifeprocess_manager.InstanceLifeprocessManager.PlanLifeprocesses.Count].gameObject.transform.Find("circle").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The selected tab sits 23 units further left than the other; click_amuse_Position swaps these
    /// offsets.
    /// </summary>
    public void click_learn_Position()
    {
        button_learn_gameobject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-323, 180);
        button_amuse_gameobject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, 50);
    }

    public void click_amuse_Position()
    {
        button_learn_gameobject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, 180);
        button_amuse_gameobject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-323, 50);
    }
    /// <summary>
    /// Setup order matters: button_start must be found before init_plan_item uses it, and the info
    /// fields must be set before change_panel shows the first entry through show_info.
    /// </summary>
    void Start()
    {
        InstancePanelPlan = this;
        currentIndex = 0;

        sort_index = player_data.Player_data_instance.plan_sort_index;

        lib_ui.open_panel(this.gameObject);
        CurrentLifeprocesseslList = lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList;

        list_plan = transform.Find("list_plan").gameObject;
        // GetComponentInChildren returns list_plan's own Transform, and enumerating a Transform
        // yields its direct children. Each slot is renamed to its sibling index.
        foreach (Transform aTransform in list_plan.GetComponentInChildren<Transform>())
        {
            list_plan_gameobject.Add(aTransform.gameObject);
            aTransform.gameObject.name = aTransform.gameObject.transform.GetSiblingIndex().ToString();
        }
        list_plan_gameobject[0].gameObject.transform.GetComponent<Button>().onClick.AddListener(
          () =>
          {
              delete_plan(0);
          }
          );
        list_plan_gameobject[1].gameObject.transform.GetComponent<Button>().onClick.AddListener(
() =>
{
    delete_plan(1);
}
);
        list_plan_gameobject[2].gameObject.transform.GetComponent<Button>().onClick.AddListener(
() =>
{
    delete_plan(2);
}
);
        list_plan_gameobject[3].gameObject.transform.GetComponent<Button>().onClick.AddListener(
() =>
{
    delete_plan(3);
}
);
        list_plan_gameobject[4].gameObject.transform.GetComponent<Button>().onClick.AddListener(
() =>
{
    delete_plan(4);
}
);
        list_plan_gameobject[5].gameObject.transform.GetComponent<Button>().onClick.AddListener(
() =>
{
    delete_plan(5);
}
);
        button_learn_gameobject.GetComponent<Button>().onClick.AddListener(
        () =>
        {
            change_panel(Panel_plan_learn, (int)lifeprocess.LifeAffair.Study);
            click_learn_Position();
        }
        );
        // The red point shows while the manager reports new amuse entries; opening the amuse tab
        // hides it and zeroes the count.
        amuseRedPoint.SetActive(lifeprocess_manager.InstanceLifeprocessManager.NewAmuse > 0);
        button_amuse_gameobject.GetComponent<Button>().onClick.AddListener(
        () =>
        {
            change_panel(Panel_plan_amuse, (int)lifeprocess.LifeAffair.Amuse);
            click_amuse_Position();
            amuseRedPoint.SetActive(false);
            lifeprocess_manager.InstanceLifeprocessManager.NewAmuse = 0;
        }
        );

        click_learn_Position();

        // Clearing deletes from the highest index down, so no removal shifts the lower indices and
        // every entry is removed.
        transform.Find("clear").gameObject.GetComponent<Button>().onClick.AddListener(
      () =>
      {
          delete_plan(5);
          delete_plan(4);
          delete_plan(3);
          delete_plan(2);
          delete_plan(1);
          delete_plan(0);
      }
      );

        transform.Find("Button_close").gameObject.GetComponent<Button>().onClick.AddListener(
          () =>
          {
              print(this.gameObject);
              delete_panel();
          }
      );
        #region 计划安排栏
        button_start = transform.Find("Panel/Button_start").gameObject;
        #endregion

        init_plan_item(false);

        // Moves the parent-dream and pressure panels to the end of their parent's sibling order,
        // so they draw after this panel.
        transform.parent.transform.Find("panel_parentdream").SetAsLastSibling();
        transform.parent.transform.Find("panel_pressure").SetAsLastSibling();
        #region 介绍栏
        NameText = transform.Find("info").transform.Find("name").gameObject.GetComponent<Text>();
        DescText = transform.Find("info").transform.Find("desc").gameObject.GetComponent<Text>();
        Desc2Text = transform.Find("info").transform.Find("desc2").gameObject.GetComponent<Text>();
        TypeText = transform.Find("info").transform.Find("type").gameObject.GetComponent<Text>();
        IconImage = transform.Find("info").transform.Find("icon").gameObject.GetComponent<Image>();
        SelectButton = transform.Find("info").transform.Find("Button_Arrange").gameObject.GetComponent<Button>();
        #endregion
        EventTriggerListener.Get(help).onClick = (go) =>
         {
             PanelhelpGameObject.SetActive(true);
         };
        EventTriggerListener.Get(PanelhelpGameObject).onClick = (go) =>
        {
            PanelhelpGameObject.SetActive(false);
        };
        #region sort

        int i = 0;
        // Each translated name becomes a dropdown entry. All entries share
        // refresh_panel(GameObject), which reads the sort index from the entry's name.
        foreach (var name in sortNames)
        {
            sort.AddItem(ReadXml.GetString(name), refresh_panel);
            i++;
        }
        // The stored sort index selects the caption, so it must stay within the bounds of
        // sortNames.
        sort.showText.text = ReadXml.GetString(sortNames[player_data.Player_data_instance.plan_sort_index]);
        change_panel(Panel_plan_learn, current_type);
        #endregion
    }

    public void delete_panel()
    {
        Destroy(this.gameObject);
    }

    void Update()
    {

    }
}
