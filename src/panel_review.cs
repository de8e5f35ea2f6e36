/*
 * Runs a tile-merging puzzle. ListGameObject holds a row of review_point tiles; when three
 * neighbours among the first nine share an id, they merge into one tile with id + 1 and the
 * removed tiles are replaced. Each of three questions needs a set of tile ids; a confirm button
 * whose need is met consumes those tiles, adds the reward to Wisdom and draws a new question.
 * Below nine tiles, Update refills the row one tile per frame. At nine or more it runs
 * check_combine and refresh_can_resolve unless is_doing_conbine or doingSomething is set.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class panel_review : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Start, pointing at the most recently started panel.
    /// </summary>
    public static panel_review InstancePanelReview;
    public GameObject ListGameObject;
    public GameObject PointGameObject;
    public GameObject PointEffectGameObject;

    public Text title_1;
    public Text title_2;
    public Text title_3;

    /// <summary>
    /// Containers for the display tiles of each question; answer1 to answer3 are the matching
    /// confirm buttons.
    /// </summary>
    public GameObject need1;
    public GameObject need2;
    public GameObject need3;

    /// <summary>
    /// Each confirm button is renamed to its question id by change_question, and change_image
    /// parses that name back.
    /// </summary>
    public GameObject answer1;
    public GameObject answer2;
    public GameObject answer3;
    public GameObject HelpGameObject;

    public void init()
    {
        //初始化卡牌
        for (int i = 0; i < 9; i++)
        {
            GameObject point = Instantiate(PointGameObject, ListGameObject.transform.position, Quaternion.identity, ListGameObject.transform);
            point.GetComponent<review_point>().random_create();
            // Jumps to half size at once, then grows back to full size over 0.2 seconds.
            point.transform.DOScale(0.5f, 0f).OnComplete(() =>
            {
                point.transform.DOScale(1f, 0.2f);
            });
        }
        //初始化题目
        change_question(title_1, need1, answer1.GetComponent<Button>());
        change_question(title_2, need2, answer2.GetComponent<Button>());
        change_question(title_3, need3, answer3.GetComponent<Button>());
        //关闭按钮

        transform.Find("close").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            // With more than 10 Potentiality left, closing starts chat 28001 instead of destroying
            // the panel.
            if (player_data.Player_data_instance.Potentiality > 10)
            {
                chat_manager.InstanceChatManager.start_chat(28001, 0, 0);
            }
            else
            {
                Destroy(gameObject);
            }

        });
    }
    public void remove(GameObject pointGameObject, bool is_add = true)
    {
        // Tiles removed from positions 0 to 7 trigger one refill through add, capped at 10
        // children; passing is_add as false skips it.
        int index = pointGameObject.transform.GetSiblingIndex();
        print("index:" + index);
        Destroy(pointGameObject);
        if (index < 8) //如果当前处于第九个位置，则不补充
        {
            if (is_add)
            {
                add(10, true);
            }
        }
    }

    public void add(int value = 10, bool ischeck_combine = false)
    {
        print(ListGameObject.transform.childCount);
        // Creates at most one tile per call, and only while the row has fewer than value children.
        if (ListGameObject.transform.childCount < value)
        {
            GameObject point = Instantiate(PointGameObject, ListGameObject.transform.position, Quaternion.identity, ListGameObject.transform);
            point.GetComponent<review_point>().random_create();
            // Once the row holds nine or more tiles, the new one can complete a run, so merging is
            // checked at once.
            if (ListGameObject.transform.childCount >= 9)//如果大于九，则轮训检测
            {
                check_combine();
            }

            point.transform.DOScale(0.5f, 0f).OnComplete(() =>
            {
                point.transform.DOScale(1f, 0.2f);
            });
        }
    }

    public bool is_doing_conbine;
    bool doingSomething;
    IEnumerator combineEnumerator(GameObject a, GameObject b, GameObject c)
    {
        // Disables the three tiles and flags a merge so check_combine and Update do not start
        // another until the first tile is upgraded.
        is_doing_conbine = true;
        a.GetComponent<Button>().enabled = false;
        b.GetComponent<Button>().enabled = false;
        c.GetComponent<Button>().enabled = false;
        a.transform.DOScale(1.5f, 0f).OnComplete(() =>
        {
            a.GetComponent<review_point>().init(a.GetComponent<review_point>().id + 1);
            a.GetComponent<Button>().enabled = true;
            is_doing_conbine = false;
            a.transform.DOScale(1f, 0f);
        });
        b.transform.DOScale(1.5f, 0f).OnComplete(() =>
        {
            remove(b);
        });
        c.transform.DOScale(1.5f, 0f).OnComplete(() =>
        {
            remove(c);
        });
        return null;
    }

    public void check_combine()
    {
        if (is_doing_conbine)
        {
            return;
        }
        // Windows start at 0 to 6, so only children 0 to 8 are compared. Callers run this only
        // with nine or more children, which GetChild needs. Example ids 5,3,3,3: the window at 1
        // matches, child 1 becomes 4, and children 2 and 3 are removed.
        for (int i = 0; i < 7; i++)
        {
            GameObject[] gameObjects = new GameObject[3];
            for (int j = 0; j < 3; j++) //循环获取gameObjects值
            {
                gameObjects[j] = ListGameObject.transform.GetChild(i + j).gameObject;
            }
            if (gameObjects[0].GetComponent<review_point>().id == gameObjects[1].GetComponent<review_point>().id &&
            gameObjects[1].GetComponent<review_point>().id == gameObjects[2].GetComponent<review_point>().id)
            {
                // Every tile stops taking clicks, and is_doing_conbine blocks further merges until
                // child 0 has been upgraded.
                freeze_click();
                is_doing_conbine = true;
                gameObjects[0].transform.DOShakeRotation(0.1f, new Vector3(0f, 0f, 120f), 50).OnComplete(() =>
                {

                    gameObjects[0].transform.DOScale(1.2f, 0.3f).OnComplete(() =>
                    {
                        gameObjects[0].GetComponent<review_point>().init(gameObjects[0].GetComponent<review_point>().id + 1);
                        unfreeze_click();
                        gameObjects[0].transform.DOScale(1f, 0.0f);
                        gameObjects[0].transform.DOShakeRotation(1f, new Vector3(0f, 0f, 60f), 10);
                        is_doing_conbine = false;
                    });
                });


                gameObjects[1].transform.DOScale(1.2f, 0.3f);
                gameObjects[1].transform.DOShakeRotation(0.3f, new Vector3(0f, 0f, 60f), 10).OnComplete(() =>
                {
                    // remove adds a replacement for each consumed tile that sat in positions 0 to
                    // 7.
                    remove(gameObjects[1]);
                });

                gameObjects[2].transform.DOScale(1.2f, 0.3f);
                gameObjects[2].transform.DOShakeRotation(0.3f, new Vector3(0f, 0f, 60f), 10).OnComplete(() =>
                {
                    remove(gameObjects[2]);
                });
                // Only the first matching window merges per call; later runs are found on
                // following frames through Update.
                break;
            }
        }
    }

    /// <summary>
    /// Disables the Button of each tile present now; tiles added afterwards stay clickable.
    /// </summary>
    public void freeze_click()
    {
        //获取到当前卡牌之后
        for (int i = 0; i < ListGameObject.transform.childCount; i++)
        {
            ListGameObject.transform.GetChild(i).gameObject.GetComponent<Button>().enabled = false;//取点击消息组件，禁用
        }
    }

    public void unfreeze_click()
    {
        //获取到当前卡牌之后
        for (int i = 0; i < ListGameObject.transform.childCount; i++)
        {
            ListGameObject.transform.GetChild(i).gameObject.GetComponent<Button>().enabled = true;//取点击消息组件，启用
        }
    }

    //更换题目
    public void change_question(Text titleText, GameObject listGameObject, Button confirmButton)
    {
        // doingSomething keeps Update from merging or refreshing buttons while a question is
        // rebuilt.
        doingSomething = true;
        int id = ReadXml.GetRandomID("review_question");
        XmlData data = ReadXml.GetData("review_question", id);
        titleText.text = data.GetString("name") + "（悟性：+" + data.GetString("reward") + "）";
        // Old display tiles are cleared, then one non-clickable tile is made for each nonzero
        // need_1 to need_4.
        syvenex_lib.clear_childs(listGameObject);
        for (int i = 1; i <= 4; i++)
        {
            if (data.GetInt("need_" + i) != 0)
            {
                GameObject point = Instantiate(PointGameObject, listGameObject.transform);
                point.GetComponent<review_point>().init(int.Parse(data.GetString("need_" + i)));
                point.GetComponent<Button>().enabled = false;
            }
        }
        // Clearing listeners leaves only the handler for the current question on this button.
        confirmButton.onClick.RemoveAllListeners();
        confirmButton.gameObject.name = id.ToString();

        confirmButton.onClick.AddListener(() =>
        {
            if (check_point(id))
            {
                player_data.Player_data_instance.Wisdom = player_data.Player_data_instance.Wisdom + int.Parse(data.GetString("reward"));
                TipsManager.instance.AddTips("获得悟性：+" + data.GetString("reward"), 1);
                // On success the same slots get a new question, which registers a fresh handler on
                // this button.
                change_question(titleText, listGameObject, confirmButton);
                MessageCenter.sendMessage("refresh_ui_data");
            }
            else
            {
                TipsManager.instance.AddTips("不满足条件,再绞尽脑汁想想", 1);
            }
        }
        );
        doingSomething = false;
    }

    public bool check_point(int id)
    {
        doingSomething = true;
        List<string> now_point_id = new List<string>();

        for (int i = 0; i < ListGameObject.transform.childCount; i++)
        {
            now_point_id.Add(ListGameObject.transform.GetChild(i).GetComponent<review_point>().id.ToString());
        }
        XmlData data = ReadXml.GetData("review_question", id);
        List<string> need_id = new List<string>();
        for (int i = 1; i <= 4; i++)
        {
            if (data.GetInt("need_" + i) != 0)
            {
                need_id.Add(data.GetString("need_" + i));
            }
        }

        print(need_id.All(now_point_id.Contains));
        // Tiles are consumed only once check_question confirms every need is present. Each child
        // whose id is still in need_id removes one copy of that id and is removed itself, so
        // duplicates consume one tile apiece.
        if (check_question(id))
        {
            for (int i = 0; i < ListGameObject.transform.childCount; i++)
            {
                print(need_id.Count);
                if (need_id.Contains(ListGameObject.transform.GetChild(i).GetComponent<review_point>().id.ToString()))
                {
                    need_id.Remove(ListGameObject.transform.GetChild(i).GetComponent<review_point>().id.ToString());
                    remove(ListGameObject.transform.GetChild(i).gameObject);
                }
            }
        }

        doingSomething = false;
        // Each tile consumed took its id out of need_id: the question is answered when none is left.
        return need_id.Count == 0;
    }

    public void refresh_can_resolve()
    {
        change_image(answer1.gameObject);
        change_image(answer2.gameObject);
        change_image(answer3.gameObject);
    }

    /// <summary>
    /// Parses the button name set by change_question as the question id and shows the highlighted
    /// sprite when that question can be answered now.
    /// </summary>
    public void change_image(GameObject ansGameObject)
    {
        if (check_question(int.Parse(ansGameObject.name)))
        {
            ansGameObject.GetComponent<Image>().sprite = Resources.Load("UI/review/review_button_on", typeof(Sprite)) as Sprite;
        }
        else
        {
            ansGameObject.GetComponent<Image>().sprite = Resources.Load("UI/review/review_button_normal", typeof(Sprite)) as Sprite;
        }
    }

    public bool check_question(int id)
    {
        List<string> now_point_id = new List<string>();

        for (int i = 0; i < ListGameObject.transform.childCount; i++)
        {
            now_point_id.Add(ListGameObject.transform.GetChild(i).GetComponent<review_point>().id.ToString());
        }

        XmlData data = ReadXml.GetData("review_question", id);
        List<string> need_id = new List<string>();
        for (int i = 1; i <= 4; i++)
        {
            if (data.GetInt("need_" + i) != 0)
            {
                need_id.Add(data.GetString("need_" + i));
            }
        }
        // Matching counts copies: each needed id consumes one tile id from the copy, so needs
        // 3,3,5 against tiles 3,5,7 fail on the second 3. A question with no needs returns true.
        for (int i = 0; i < need_id.Count; i++)
        {
            if (now_point_id.Contains(need_id[i]))
            {
                now_point_id.Remove(need_id[i]);
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    void Start()
    {
        InstancePanelReview = this;
        ListGameObject = transform.gameObject.transform.Find("Panel").Find("list").gameObject;
        HelpGameObject = transform.Find("help").gameObject;
        // Moving panel_potential and panel_wisdom to the end of their parent's children makes them
        // draw above this panel.
        transform.parent.Find("panel_potential").SetAsLastSibling();
        transform.parent.Find("panel_wisdom").SetAsLastSibling();
        //帮助列表游戏对象，帮助按钮客户端
        HelpGameObject.SetActive(false);
        transform.Find("Button_help").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            HelpGameObject.SetActive(true);
        });
        transform.Find("help").transform.Find("Button").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            HelpGameObject.SetActive(false);
        });
        //初始化
        init();

        //更换题库
        transform.gameObject.transform.Find("change").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            change_question(title_1, need1, answer1.GetComponent<Button>());
            change_question(title_2, need2, answer2.GetComponent<Button>());
            change_question(title_3, need3, answer3.GetComponent<Button>());
            TipsManager.instance.AddTips("做不动了，还是换套题来做吧", 1);
            // The change button works once: it redraws all three questions and then removes
            // itself.
            Destroy(transform.gameObject.transform.Find("change").gameObject);
        });


        // Marker 104 in the current record makes the guide appear only the first time for that
        // record.
        if (!record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(104))
        {
            record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(104);
            guide_manager.InstanceGuideManager.start_normal_panel(Resources.Load<GameObject>("UIpanel/Panel_guide_review"));
        }
    }

    private void Update()
    {
        // Adds one tile per frame until nine are present. After that it checks merges and
        // refreshes answer highlights only while no merge or question update is underway.
        if (ListGameObject.transform.childCount < 9)
        {
            add(10);
        }
        else
        {
            if (!is_doing_conbine && !doingSomething)//当还没有进入到合并流程，且没有在进行其他操作时
            {
                check_combine();
                refresh_can_resolve();
            }
        }
    }
}
