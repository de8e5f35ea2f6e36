/*
 * Runs each week's life-process sequence. It keeps the pool of life processes the player currently
 * has, builds a nine-step queue per week from planned ids plus randomly drawn daily entries, and
 * plays those steps one click or space press at a time on a pooled panel. RoundProcessBegin calls
 * Roundready to fill ResultQueue, sets up the panel and plays the first step. Each later Nextround
 * call runs the next step's effect and animates it through show, effectvalue and ShowEnumerator,
 * while roundpoint counts the steps left. When roundpoint reaches zero, endweek expires tasks and
 * processes and starts the next week, the record is saved, and the skill unlock panel, task unlock
 * panel and the week's chat follow in that chain.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Inspector fields supply the prefabs (PanelProcess, ZhitiaoGameObject, skill_open_item,
/// task_open_item) and templist. endweek calls Clear on templist, so it must be assigned before a
/// week ends.
/// </summary>
public class lifeprocess_manager : MonoBehaviour
{
    private static lifeprocess_manager instanceLifeprocessManager;
    /// <summary>
    /// Start assigns the scene component here. The getter's fallback builds one with new only if
    /// nothing has been registered yet.
    /// </summary>
    public static lifeprocess_manager InstanceLifeprocessManager
    {
        get
        {
            if (instanceLifeprocessManager == null)
            {
                print("生成了xxx");
                instanceLifeprocessManager = new lifeprocess_manager();
            }
            return instanceLifeprocessManager;
        }
        set { instanceLifeprocessManager = value; }
    }
    private List<int> planLifeprocesses;
    /// <summary>
    /// Ids of the planned steps for the coming week. Roundready reads the backing field directly
    /// and queues these ids first, in list order, before any daily entry is inserted among them.
    /// </summary>
    public List<int> PlanLifeprocesses
    {
        get
        {
            if (planLifeprocesses == null)
            {
                planLifeprocesses = new List<int>();
            }
            return planLifeprocesses;
        }

        set
        {
            planLifeprocesses = value;
        }
    }

    /// <summary>
    /// Start gives each of these three lists a fresh empty instance. In this class only DailyList
    /// is refilled, by Roundready, from Getprocess(3).
    /// </summary>
    public List<lifeprocess> PracticeList;
    public List<lifeprocess> AmuseList;
    public List<lifeprocess> DailyList;

    /// <summary>
    /// Pool of the player's current life processes. Addprocess adds to it, Remove and RoundRemove
    /// take from it, and Getprocess filters it by type.
    /// </summary>
    List<lifeprocess> currentLifeprocessesList;

    List<lifeprocess> resultQueue;
    /// <summary>
    /// The week's steps in play order. Nextround reads index 9 - roundpoint, so the queue must hold
    /// nine entries (indices 0 to 8) by the ninth step.
    /// </summary>
    public List<lifeprocess> ResultQueue
    {
        get
        {
            if (resultQueue == null)
            {
                resultQueue = new List<lifeprocess>();
            }
            return resultQueue;
        }
        set { resultQueue = value; }
    }
    public List<lifeprocess> CurrentLifeprocessesList
    {
        get
        {
            // On first access, the saved id list of the current record is walked: each id becomes
            // a lifeprocess and raises newAmuse once. The list this branch finally returns is the
            // fresh one assigned last.
            if (currentLifeprocessesList == null)
            {
                currentLifeprocessesList = new List<lifeprocess>();
                if (record_manager.InstanceManagerRecord.CurrentRecord.LifeprocessList.Count != 0)
                {
                    print("lifeprocess is count >1");
                    foreach (int i in record_manager.InstanceManagerRecord.CurrentRecord.LifeprocessList)
                    {
                        print("this is current lifeprocess init :" + i);
                        currentLifeprocessesList.Add(lifeprocess.create(i));
                        newAmuse++;
                    }
                }

                else
                {
                    print("lifeprocess is count =0");
                    currentLifeprocessesList = new List<lifeprocess>();
                }
                currentLifeprocessesList = new List<lifeprocess>();
            }
            return currentLifeprocessesList;
        }
        set
        {
            currentLifeprocessesList = value;
        }
    }

    /// <summary>
    /// Steps left in the current week, counting 9 down to 0. Start, Roundready and the week-end
    /// branch of Nextround each set it back to 9.
    /// </summary>
    public int roundpoint;

    /// <summary>
    /// Skill and task ids queued for the unlock panels shown at week end. Each list is emptied once
    /// its panel has listed them.
    /// </summary>
    private List<int> skill_open_list;
    private List<int> task_open_list;
    public List<int> Skill_open_list
    {
        get
        {
            if (skill_open_list == null)
            {
                skill_open_list = new List<int>();
            }
            return skill_open_list;
        }

        set
        {
            skill_open_list = value;
        }
    }

    public List<int> Task_open_list
    {
        get
        {
            if (task_open_list == null)
            {
                task_open_list = new List<int>();
            }
            return task_open_list;
        }

        set
        {
            task_open_list = value;
        }
    }

    public GameObject skill_open_item;
    public GameObject task_open_item;
    /// <summary>
    /// Counts set by getcount for a nine-step week split into practice, amusement and daily steps.
    /// </summary>
    public int total;
    public int practice;
    public int amuse;
    public int daily;

    public GameObject PanelProcess;
    public GameObject PanelProcesscurrent;
    public GameObject ZhitiaoGameObject;
    public GameObject CalenderGameObject;//预计日历
    public GameObject EmotionGameObject;//情绪

    public bool CanContinue;

    private Text month1;
    private Text month2;
    private Text month3;

    /// <summary>
    /// Both are set in RoundProcessBegin from the pooled panel. The rect is the slider fill whose
    /// width show tweens, and the button is what the player clicks to advance.
    /// </summary>
    public RectTransform PanelProcesscurrentRect { get; set; }
    public GameObject PanelProcesscurrentButton { get; set; }
    /// <summary>
    /// Roundready resets both to false at the start of each week.
    /// </summary>
    public bool already_parent;
    public bool already_self;

    /// <summary>
    /// Raised by Addprocess for each new Type 2 process, once by Start when it seeds the starting
    /// pool, and once per id in the lazy list getter. Nothing in this class lowers it.
    /// </summary>
    private int newAmuse;
    public int NewAmuse
    {
        get
        {
            return newAmuse;
        }

        set
        {
            newAmuse = value;
        }
    }

    /// <summary>
    /// Scratch list for endweek, which collects expired tasks here before removing them.
    /// </summary>
    public List<task> templist;


    /// <summary>
    /// 用编号来设置规划(暂时弃用)
    /// </summary>
    /// <param name="index"></param>
    public void set_plan_process(int index)
    {
    }

    /// <summary>
    /// 随机数计算特定数目的目标。
    /// </summary>
    public void getcount()
    {
        // Unity's integer Random.Range excludes its upper bound, so practice is 3 or 4 and amuse
        // is always 3. daily is therefore 9 - 4 - 3 = 2 or 9 - 3 - 3 = 3.
        total = 9;
        practice = Random.Range(3, 5);
        amuse = Random.Range(3, 4);
        daily = total - practice - amuse;
    }
    public List<lifeprocess> Getprocess(int type)
    {
        // Returns a new list, so callers can remove from it without changing the pool itself.
        List<lifeprocess> matching = new List<lifeprocess>();
        foreach (lifeprocess item in CurrentLifeprocessesList)
        {
            if (item.Type == type)
            {
                matching.Add(item);
            }
        }
        return matching;
    }
    /// <param name="list">用上面函数获得的列表集合</param>
    /// <param name="count">规定数目</param>
    /// <param name="fallbackId">无生活历程的时候补的Id</param>
    public void Addresult(List<lifeprocess> list, int count, int fallbackId)
    {
        for (int i = 0; i < count; i++)
        {
            // An empty source list gets the fallback entry added to it, which changes the caller's
            // list. This way there is always something to draw.
            if (list.Count == 0)
            {
                list.Add(lifeprocess.create(fallbackId));
            }
            // The integer Random.Range already yields 0 to Count - 1, so the Min only clamps.
            int pickIndex = Mathf.Min(Random.Range(0, list.Count), list.Count - 1);
            // Once the queue holds nine entries, further draws are dropped, so a week never grows
            // past nine steps.
            if (ResultQueue.Count < 9)
            {
                System.Random rnd = new System.Random();
                // Next's upper bound is exclusive, so the slot is 0 to Count - 1, or 0 when the
                // queue is empty. The entry goes before an existing one, never after the last.
                // Example: with 6 planned steps, the first daily pick lands at a slot from 0 to 5.
                int position = rnd.Next(0, ResultQueue.Count + 1 - 1);
                ResultQueue.Insert(position, list[pickIndex]);
            }


        }
    }
    /// <summary>
    /// Same drawing and insertion as Addresult, but a drawn entry is taken out of the source list.
    /// That happens only when it was actually inserted.
    /// </summary>
    public void Addresult_single(List<lifeprocess> list, int count, int fallbackId)
    {
        for (int i = 0; i < count; i++)
        {
            if (list.Count == 0)
            {
                list.Add(lifeprocess.create(fallbackId));
            }
            int pickIndex = Mathf.Min(Random.Range(0, list.Count), list.Count - 1);
            if (ResultQueue.Count < 9)
            {
                System.Random rnd = new System.Random();
                int position = rnd.Next(0, ResultQueue.Count + 1 - 1);
                ResultQueue.Insert(position, list[pickIndex]);
                // The picked entry is removed so the same daily activity is not drawn twice in one
                // week. If the list runs dry, the fallbackId fallback is added again.
                list.RemoveAt(pickIndex);
            }


        }
    }
    /// <summary>
    /// Order matters. The queue is cleared, planned ids are appended first, and then three daily
    /// entries drawn without repeats are inserted at random slots among them. Example: six planned
    /// ids give six entries and the three daily picks bring the queue to nine, exactly what
    /// Nextround reads. With nine or more planned ids, no daily entry is inserted.
    /// </summary>
    public void Roundready()
    {
        ResultQueue.Clear();
        // Type 3 is the type that show labels as daily.
        DailyList = Getprocess(3);
        foreach (int item in planLifeprocesses)
        {
            ResultQueue.Add(lifeprocess.create(item));
        }
        Addresult_single(DailyList, 3, 3000);
        roundpoint = 9;
        already_parent = false;
        already_self = false;
    }

    /// <summary>
    /// 开始每个round的事件表现
    /// </summary>
    public void RoundProcessBegin()
    {
        Roundready();
        // The panel comes from the object pool at the manager's position and is reparented under
        // it. SetParent keeps the world scale by default, so localScale is reset to 1 afterwards.
        PanelProcesscurrent = GameObjectPool.instance.GetPool(PanelProcess, gameObject.transform.position);
        PanelProcesscurrentRect = PanelProcesscurrent.transform.Find("slider/Image").GetComponent<RectTransform>();
        PanelProcesscurrentButton = PanelProcesscurrent.transform.Find("Button").gameObject;

        PanelProcesscurrent.transform.SetParent(this.gameObject.transform);
        PanelProcesscurrent.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        myplayer.instanceMyplayer.change(true, false);
        // From the round where pressure opens, both sliders are moved to the end of their parent's
        // child order so they render above their siblings.
        if (player_data.Player_data_instance.Round_current >= player_data.pressure_open_round)
        {
            player_data.Player_data_instance.panel_parentdream_slider.gameObject.transform.SetSiblingIndex(50);
            player_data.Player_data_instance.panel_pressure_slider.gameObject.transform.SetSiblingIndex(50);
        }
        // The three month labels are found by child name under this manager's transform, so that
        // child must exist when a week begins.
        month1 = transform.Find("Panel_process_table_1(Clone)").transform.Find("month1").GetComponent<Text>();
        month2 = transform.Find("Panel_process_table_1(Clone)").transform.Find("month2").GetComponent<Text>();
        month3 = transform.Find("Panel_process_table_1(Clone)").transform.Find("month3").GetComponent<Text>();

        // Every branch clears all three labels, so each week starts with blank month text. show
        // later turns a label white at roundpoints 9, 6 and 3.
        switch (player_data.Player_data_instance.Round_current % 2)
        {
            case 1:
                month1.text = string.Empty;
                month2.text = string.Empty;
                month3.text = string.Empty;
                break;
            case 2:
                month1.text = string.Empty;
                month2.text = string.Empty;
                month3.text = string.Empty;
                break;
            case 3:
                month1.text = string.Empty;
                month2.text = string.Empty;
                month3.text = string.Empty;
                break;
            case 0:
                month1.text = string.Empty;
                month2.text = string.Empty;
                month3.text = string.Empty;
                break;
        }



        // A zero-duration size tween snaps the progress fill to width 0 before the first step is
        // shown.
        PanelProcesscurrentRect.DOSizeDelta(new Vector2(0, PanelProcesscurrentRect.sizeDelta.y), 0f);
        // The first step plays at once. Every later one waits for the panel button, whose click
        // handler is set here for the new panel.
        Nextround();
        EventTriggerListener.Get(PanelProcesscurrentButton.gameObject).onClick = gameobject =>
        {
            Nextround();
        };
    }
    /// <summary>
    /// 每个进程，每点一下发生的回合
    /// </summary>
    public void Nextround()
    {
        CanContinue = true;
        // The button stays hidden until ShowEnumerator shows it again 0.5 s later, so a quick
        // double click or space press cannot skip a step.
        PanelProcesscurrentButton.SetActive(false);
        guide_manager.InstanceGuideManager.guide_process();
        // roundpoint 0 means all nine steps were shown, and this extra call ends the week.
        // Example: RoundProcessBegin plays index 0 (roundpoint 9 to 8), eight clicks play indices
        // 1 to 8, and the tenth call lands here.
        if (roundpoint == 0)
        {
            endweek();
            // The panel is destroyed rather than returned to the pool. endweek has already run
            // before the record is saved.
            Destroy(PanelProcesscurrent.gameObject);
            record_manager.InstanceManagerRecord.save_data();
            roundpoint = 9;

            // Only one of the three follow-ups starts here. The skill panel's click handler moves
            // on to the task panel or the chat, and the task panel's handler moves on to the chat,
            // so the week's chat waits until every unlock panel is dismissed.
            if (Skill_open_list.Count > 0)
            {
                // 技能解锁
                StartCoroutine(show_skill_open());
            }

            else if (Task_open_list.Count > 0)
            {
                // 心愿解锁
                StartCoroutine(show_task_open());
            }
            else
            {
                // A chat id of 0 in the week_data row for the current round means that week has no
                // chat.
                int week_chat = ReadXml.GetData("week_data", player_data.Player_data_instance.Round_current).GetInt("chat");
                if (week_chat != 0)
                {
                    chat_manager.InstanceChatManager.start_chat(week_chat);
                }
            }
        }

        else
        {
            // Index 9 - roundpoint walks the queue from 0 to 8. show gets roundpoint before the
            // decrement, so it sees 9 for the first step and 1 for the last.
            lifeprocess step = ResultQueue[9 - roundpoint];
            // effect runs before show, and refresh_ui_data is sent after the decrement so other UI
            // redraws with the values the step changed.
            step.effect();
            show(step, roundpoint);
            this.roundpoint -- ;
            MessageCenter.sendMessage("refresh_ui_data", null);
        }
    }

    /// <summary>
    /// 显示技能开启
    /// </summary>
    /// <returns></returns>
    IEnumerator show_skill_open()
    {
        // The panel is parented under the registered manager. The cursor is hidden while items
        // animate in and is shown again once the click handler is attached.
        GameObject panel = Instantiate(Resources.Load("UI/open_info/Panel_open_skill") as GameObject, InstanceLifeprocessManager.gameObject.gameObject.transform.position, Quaternion.identity, InstanceLifeprocessManager.gameObject.gameObject.transform);
        // 关掉鼠标显示
        Cursor.visible = false;

        if (Skill_open_list.Count > 0)
        {
            for (int i = 0; i < Skill_open_list.Count; i++)
            {
                print(Skill_open_list[i]);
                var item = Instantiate(skill_open_item, panel.gameObject.transform.Find("list").gameObject.transform.position, Quaternion.identity, panel.gameObject.transform.Find("list").gameObject.transform);
                item.transform.Find("name").gameObject.GetComponent<Text>().text = ReadXml.GetData("skill", Skill_open_list[i]).GetString("name");
                // The icon comes from the lifeprocess row named by the skill row's process field,
                // not from the skill row itself.
                string imagestring = ReadXml.GetData("lifeprocess", ReadXml.GetData("skill", Skill_open_list[i]).GetInt("process")).GetString("Image");
                item.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/" + imagestring, typeof(Sprite)) as Sprite;

                // Each item pops to 1.5 and back over 0.2 s each way, and the loop waits 0.2 s so
                // items appear one after another.
                Tweener scaleTweener = item.transform.DOScale(new Vector3(1.5f, 1.5f, 0), 0.2f);

                scaleTweener.OnComplete(() =>
                {
                    item.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
                });
                yield return new WaitForSeconds(0.2f);

            }
            // Replaced with a new empty list so these skills are not listed again at a later week
            // end.
            Skill_open_list = new List<int>();
        }
        // The dismiss handler is added only after a one-second pause, so clicks during the
        // animation cannot close the panel early.
        yield return new WaitForSeconds(1);
        panel.GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(panel);
            if (Task_open_list.Count > 0)
            {
                // 心愿解锁
                StartCoroutine(show_task_open());
            }
            else
            {
                int week_chat = ReadXml.GetData("week_data", player_data.Player_data_instance.Round_current).GetInt("chat");
                if (week_chat != 0)
                {
                    chat_manager.InstanceChatManager.start_chat(week_chat);
                }
            }
        });

        Cursor.visible = true;
    }
    /// <summary>
    /// 显示心愿开启
    /// </summary>
    /// <returns></returns>
    IEnumerator show_task_open()
    {
        // 关掉鼠标显示
        Cursor.visible = false;
        GameObject panel = Instantiate(Resources.Load("UI/open_info/Panel_open_task") as GameObject, InstanceLifeprocessManager.gameObject.transform.position, Quaternion.identity, InstanceLifeprocessManager.gameObject.gameObject.transform);
        // Both tables are fetched once and looked up with the same id, so a task's effect row must
        // share the task's id.
        XmlList taskList = ReadXml.GetList("task");
        XmlList effectList = ReadXml.GetList("player_effect");
        if (Task_open_list.Count > 0)
        {
            for (int i = 0; i < Task_open_list.Count; i++)
            {
                XmlData taskData = taskList.Get(Task_open_list[i]);
                XmlData effectData = effectList.Get(Task_open_list[i]);
                var item = Instantiate(task_open_item, panel.gameObject.transform.Find("list").gameObject.transform.position, Quaternion.identity, panel.gameObject.transform.Find("list").gameObject.transform);
                item.transform.Find("name").gameObject.GetComponent<Text>().text = taskData.GetString("name") + "";

                // Each stat gets an icon unless its text is exactly "0", which is what 0 + ""
                // builds. The test compares raw text, not a parsed number.
                if (effectData.GetString("wisdom") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/wisdom", typeof(Sprite)) as Sprite;

                }
                if (effectData.GetString("potentiality") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/potentiality", typeof(Sprite)) as Sprite;

                }
                if (effectData.GetString("IQ") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/IQ", typeof(Sprite)) as Sprite;

                }
                if (effectData.GetString("EQ") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/EQ", typeof(Sprite)) as Sprite;

                }
                if (effectData.GetString("imagination") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/imagination", typeof(Sprite)) as Sprite;
                }
                if (effectData.GetString("memory") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/memory", typeof(Sprite)) as Sprite;

                }
                if (effectData.GetString("stamination") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/stamination", typeof(Sprite)) as Sprite;

                }
                if (effectData.GetString("charm") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/charm", typeof(Sprite)) as Sprite;

                }
                if (effectData.GetString("confidence") != 0 + "")
                {
                    GameObject icon = (GameObject)Instantiate(Resources.Load("UI/Main_ui/icon/Image_icon"), item.transform.gameObject.transform.position, Quaternion.identity, item.transform.Find("list").gameObject.transform);
                    icon.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/confidence", typeof(Sprite)) as Sprite;

                }
                // Items pop to 1.5 in 0.2 s and return in 0.1 s. The next item follows after 0.1
                // s, faster than in the skill panel.
                Tweener scaleTweener = item.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.2f);

                scaleTweener.OnComplete(() =>
                {
                    item.transform.DOScale(new Vector3(1, 1, 1), 0.1f);
                });
                yield return new WaitForSeconds(0.1f);
            }
            print(Task_open_list);
            if (Task_open_list.Count>0)
            {
                foreach (int item in Task_open_list)
                {
                    print("task的显示列表里的id" + item);
                }
            }
            // Cleared in place after listing, so these tasks are not shown again.
            Task_open_list.Clear();

            yield return new WaitForSeconds(1);
            // As with the skill panel, the dismiss handler is attached after a one-second pause.
            // Dismissing starts the week's chat if the week_data row names one.
            panel.GetComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(panel);
                // 开启聊天
                int week_chat = ReadXml.GetData("week_data", player_data.Player_data_instance.Round_current).GetInt("chat");
                if (week_chat != 0)
                {
                    chat_manager.InstanceChatManager.start_chat(week_chat);
                }
            });
            Cursor.visible = true;
        }


    }
    void endweek()
    {
        templist.Clear();
        // Expired tasks are gathered first and removed in a second loop, because removing from a
        // Dictionary while foreach walks it throws InvalidOperationException. A task expires when
        // its overweek is at or below the current round; for example, overweek 4 expires at the
        // end of round 4.
        foreach (var item in task_manager.InstanceManager.TaskDictionary)
        {
            if (item.Value.overweek <= player_data.Player_data_instance.Round_current)
            {
                templist.Add(item.Value);
                print("任务随着自身时间移除了！");
                TipsManager.instance.AddTips("未达成父母的期望：" + item.Value.name, 1);
            }
        }
        for (int i = 0; i < templist.Count; i++)
        {
            templist[i].islose();
            task_manager.InstanceManager.TaskDictionary.Remove(templist[i].id);
        }

        // The trick calls, RoundRemove and the map updates all run with the finishing round's
        // number. week_start then receives Round_current + 1 for the next week.
        trick_manager.InstanceManager.trick_delete();
        trick_manager.InstanceManager.trick_sort();

        RoundRemove();
        // change_listOfNaodong is skipped when the week ending is round 1 or earlier, while
        // idlist_change runs every week.
        if (player_data.Player_data_instance.Round_current > 1)
        {
            map_init.Instance.change_listOfNaodong();
        }
        map_init.Instance.idlist_change();
        week_player.instance.week_start(player_data.Player_data_instance.Round_current + 1);
        MessageCenter.sendMessage("refresh_ui_data", null);
        myplayer.instanceMyplayer.CheckReview();
    }
    /// <summary>
    /// 支持进程，在对话修改数值的依然展示
    /// </summary>
    public void show(lifeprocess thisLifeprocess, int roundpoint)
    {
        // The fill width grows by 937/8 per step from a base of 3, rounded up. roundpoint 9 gives
        // 3, roundpoint 5 gives 3 + ceil(468.5) = 472, and roundpoint 1 gives 940. this.roundpoint
        // is the field and the bare roundpoint below is the parameter; they are equal here because
        // Nextround calls show before decrementing.
        Tweener sizeTweener = PanelProcesscurrentRect.DOSizeDelta(new Vector2(3+Mathf.CeilToInt((9 - this.roundpoint) * 937f / 8f), PanelProcesscurrentRect.sizeDelta.y), 0.5f);
        // This step's point is found by roundpoint under pointlist and enabled once the fill tween
        // finishes. Month labels brighten at roundpoints 9, 6 and 3, which are the first, fourth
        // and seventh steps.
        var pointGraphic = PanelProcesscurrent.transform.Find("pointlist/" + this.roundpoint).GetComponent<SkeletonGraphic>();
        sizeTweener.OnComplete(() =>
        {
            pointGraphic.enabled = true;
            switch (roundpoint)
            {
                case 9:
                    month1.color = Color.white;
                    break;
                case 6:
                    month2.color = Color.white;
                    break;
                case 3:
                    month3.color = Color.white;
                    break;
            }
        });
        PanelProcesscurrent.transform.Find("desc").GetComponent<Text>().text = string.Empty;
        PanelProcesscurrent.transform.Find("head").GetComponent<Text>().text = string.Empty;
        // Children are destroyed by index in a forward loop. This works because Unity defers
        // destruction to the end of the frame, so childCount and the indices stay unchanged during
        // the loop.
        for (int index = 0; index < PanelProcesscurrent.transform.Find("value").childCount; index++)
        {
            DestroyObject(PanelProcesscurrent.transform.Find("value").GetChild(index).gameObject);
        }
        PanelProcesscurrent.transform.Find("head").GetComponent<Text>().color = new Color(0.21f, 0.21f, 0.21f);
        // Types 1, 2 and 3 are practice, amusement and daily, each with its own header sprite and
        // text colour. Any other type leaves the header as the previous step set it.
        switch (thisLifeprocess.Type)
        {
            case 1:
                PanelProcesscurrent.transform.Find("head_bg").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/process/head_bg2", typeof(Sprite)) as Sprite;
                PanelProcesscurrent.transform.Find("head_bg").transform.Find("Text").GetComponent<Text>().text = "练习";
                PanelProcesscurrent.transform.Find("head_bg").transform.Find("Text").GetComponent<Text>().color = Color.white;
                break;
            case 2:
                PanelProcesscurrent.transform.Find("head_bg").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/process/head_bg3", typeof(Sprite)) as Sprite;
                PanelProcesscurrent.transform.Find("head_bg").transform.Find("Text").GetComponent<Text>().text = "娱乐";
                PanelProcesscurrent.transform.Find("head_bg").transform.Find("Text").GetComponent<Text>().color = Color.white;
                break;
            case 3:
                PanelProcesscurrent.transform.Find("head_bg").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/process/head_bg1", typeof(Sprite)) as Sprite;
                PanelProcesscurrent.transform.Find("head_bg").transform.Find("Text").GetComponent<Text>().text = "日常";
                PanelProcesscurrent.transform.Find("head_bg").transform.Find("Text").GetComponent<Text>().color = new Color(0.21f, 0.21f, 0.21f);
                break;
            default:
                break;
        }

        //漫画
        if (thisLifeprocess.ComicType == 1)
        {
            //显示图片漫画
            PanelProcesscurrent.transform.Find("comic/spine").gameObject.SetActive(false);
            // Image comics fade from alpha 0 to 1 over three seconds. A ComicType other than 1 or
            // 2 leaves the comic area as the previous step left it.
            PanelProcesscurrent.transform.Find("comic").GetComponent<Image>().enabled = true;
            PanelProcesscurrent.transform.Find("comic").GetComponent<Image>().sprite = Resources.Load("comic/" + thisLifeprocess.comic, typeof(Sprite)) as Sprite;
            PanelProcesscurrent.transform.Find("comic").GetComponent<Image>().DOFade(0, 0);
            PanelProcesscurrent.transform.Find("comic").GetComponent<Image>().DOFade(1, 3);
        }
        if (thisLifeprocess.ComicType == 2)
        {
            //特指的Spine漫画
            PanelProcesscurrent.transform.Find("comic/spine").gameObject.SetActive(false);
            // Deactivating and then reactivating the spine object restarts it before the new
            // skeleton data and the looping animation named animation are applied.
            PanelProcesscurrent.transform.Find("comic/spine").gameObject.SetActive(true);
            PanelProcesscurrent.transform.Find("comic").GetComponent<Image>().enabled = false;
            // The skeleton asset is loaded from Resources at comic/spine/ followed by the comic
            // name and _SkeletonData.
            SkeletonDataAsset skeletonData = Resources.Load("comic/spine/" + thisLifeprocess.comic + "_SkeletonData", typeof(SkeletonDataAsset)) as SkeletonDataAsset;

            lzhspine.change_anim_ui(PanelProcesscurrent.transform.Find("comic/spine").GetComponent<SkeletonGraphic>(), skeletonData, "animation", true);

        }



        PanelProcesscurrent.transform.Find("head").GetComponent<Text>().text = thisLifeprocess.Name;
        // The header drifts to local x 290 over 60 seconds. Its completion callback, headmove, has
        // an empty body.
        Tweener headTweener = PanelProcesscurrent.transform.Find("head").DOLocalMoveX(290, 60);
        headTweener.OnComplete(headmove);
        // The description types out over 0.5 s, the same delay ShowEnumerator waits before showing
        // the button again.
        PanelProcesscurrent.transform.Find("desc").GetComponent<Text>().DOText(thisLifeprocess.Desc, 0.5f);
        // A consensus of 0 hides the poll. Otherwise the yes and no buttons are shown again,
        // because an answer on an earlier step hid them on this reused panel.
        if (thisLifeprocess.consensus == 0)
        {
            PanelProcesscurrent.transform.Find("choose").gameObject.SetActive(false);
        }
        else
        {
            PanelProcesscurrent.transform.Find("choose").gameObject.SetActive(true);
            PanelProcesscurrent.transform.Find("choose").Find("yes").gameObject.SetActive(true);
            PanelProcesscurrent.transform.Find("choose").Find("no").gameObject.SetActive(true);
            PanelProcesscurrent.transform.Find("choose").Find("Text").GetComponent<Text>().text = "你也有相似经历吗？";

            // Listeners are cleared before adding because the same buttons serve every step.
            // Without this they would pile up handlers, each capturing an older step.
            PanelProcesscurrent.transform.Find("choose").Find("yes").GetComponent<Button>().onClick.RemoveAllListeners();
            PanelProcesscurrent.transform.Find("choose").Find("yes").GetComponent<Button>().onClick.AddListener(() =>
            {
                PanelProcesscurrent.transform.Find("choose").Find("yes").gameObject.SetActive(false);
                PanelProcesscurrent.transform.Find("choose").Find("no").gameObject.SetActive(false);
                PanelProcesscurrent.transform.Find("choose").Find("Text").GetComponent<Text>().text = thisLifeprocess.consensus + "人与你有相似经历";
            });

            PanelProcesscurrent.transform.Find("choose").Find("no").GetComponent<Button>().onClick.RemoveAllListeners();
            PanelProcesscurrent.transform.Find("choose").Find("no").GetComponent<Button>().onClick.AddListener(() =>
            {
                PanelProcesscurrent.transform.Find("choose").Find("yes").gameObject.SetActive(false);
                PanelProcesscurrent.transform.Find("choose").Find("no").gameObject.SetActive(false);
                // Random.Range(2, 8) on ints gives a divisor from 2 to 7. Example: consensus 100
                // with divisor 4 shows 25.
                PanelProcesscurrent.transform.Find("choose").Find("Text").GetComponent<Text>().text = Mathf.CeilToInt((thisLifeprocess.consensus / Random.Range(2, 8))) + "人和你一样";
            });

        }

        // Both coroutines run side by side. Stat bars appear 0.2 s apart while the button returns
        // after 0.5 s, so the button may be back before every bar has appeared.
        StartCoroutine(effectvalue(thisLifeprocess));
        StartCoroutine(ShowEnumerator());
    }
    private void show_calender_effect()
    {

    }
    TweenCallback openpoint(SkeletonGraphic aGraphic)
    {
        aGraphic.enabled = true;
        return null;
    }
    void headmove()
    {
    }
    /// <summary>
    /// A single 0.5 s wait, then the advance button is shown again. That one step reopens both
    /// clicking and SpaceAction.
    /// </summary>
    IEnumerator ShowEnumerator()
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(0.5f);
        }
        CanContinue = true;
        PanelProcesscurrentButton.SetActive(true);
        yield return null;
    }
    /// <summary>
    /// Two half-second waits, one second in total, with nothing done afterwards.
    /// </summary>
    IEnumerator wait1SecondEnumerator()
    {
        for (int i = 0; i < 2; i++)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }
    /// <summary>
    /// Linear scan of the pool by Id. An empty pool returns false.
    /// </summary>
    public bool containsProcess(int id)
    {
        for (int i = 0; i < CurrentLifeprocessesList.Count; i++)
        {
            if (CurrentLifeprocessesList[i].Id == id)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Adding an id already in the pool only prints and returns. After adding, the ids in the new
    /// process's remove_id1 and remove_id2 are removed from the pool, so one process can displace
    /// others. Those two fields are read from two further instances made with create.
    /// </summary>
    public void Addprocess(int id)
    {
        if (containsProcess(id))
        {
            print("重复添加了这个process");
            return;
        }
        else
        {
            lifeprocess added = lifeprocess.create(id);
            CurrentLifeprocessesList.Add(added);
            if (added.Type == 2)
            {
                newAmuse++;
            }
            // Remove runs on the registered static instance, which Start sets to this component.
            instanceLifeprocessManager.Remove(lifeprocess.create(id).remove_id1);
            instanceLifeprocessManager.Remove(lifeprocess.create(id).remove_id2);
        }
    }
    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited. Every entry with the id
    /// is removed, and an id not present changes nothing.
    /// </summary>
    public void Remove(int id)
    {
        for (int i = CurrentLifeprocessesList.Count - 1; i >= 0; i--)
        {
            if (CurrentLifeprocessesList[i].Id == id)
            {
                CurrentLifeprocessesList.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Drops processes whose max_round is at or below the current round, while max_round 0 means no
    /// limit. Example: in round 3, an entry with max_round 3 is removed by endweek and one with
    /// max_round 5 stays.
    /// </summary>
    public void RoundRemove()
    {
        for (int i = CurrentLifeprocessesList.Count - 1; i >= 0; i--)
        {
            if (CurrentLifeprocessesList[i].max_round <= player_data.Player_data_instance.Round_current && CurrentLifeprocessesList[i].max_round != 0)
            {
                CurrentLifeprocessesList.RemoveAt(i);
            }
        }
    }
    /// <summary>
    /// Shows one bar per nonzero stat, in a fixed order from wisdom to confidence, waiting two 0.1
    /// s intervals after each. A step with no nonzero stat shows no bar. The third argument names
    /// the bar's starting animation.
    /// </summary>
    IEnumerator effectvalue(lifeprocess thisLifeprocess)
    {
        float time = 0.1f;
        if (thisLifeprocess.Wisdom != 0)
        {
            addvalueshow(thisLifeprocess.Wisdom, "悟性", "0");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Potentiality != 0)
        {
            addvalueshow(thisLifeprocess.Potentiality, "行动力", "1");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Face != 0)
        {
            addvalueshow(thisLifeprocess.Face, "面子", "7");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.IQ != 0)
        {
            addvalueshow(thisLifeprocess.IQ, "智商", "2");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Eq != 0)
        {
            addvalueshow(thisLifeprocess.Eq, "情商", "3");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Imagination != 0)
        {
            addvalueshow(thisLifeprocess.Imagination, "想象力", "4");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Memory != 0)
        {
            addvalueshow(thisLifeprocess.Memory, "记忆力", "5");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Stamination != 0)
        {
            addvalueshow(thisLifeprocess.Stamination, "体魄", "6");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Charm != 0)
        {
            addvalueshow(thisLifeprocess.Charm, "魅力", "10");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        if (thisLifeprocess.Confidence != 0)
        {
            addvalueshow(thisLifeprocess.Confidence, "自信", "11");
            for (int i = 0; i < 2; i++)
            {
                yield return new WaitForSeconds(time);
            }
        }
        yield return null;
    }
    void addvalueshow(float value, string type, string animation)
    {
        // Unity's == null is also true for a destroyed object, so no bar is added after the week's
        // panel has been destroyed.
        if (PanelProcesscurrent == null)
        {
            return;
        }
        GameObject currentGameObject;
        currentGameObject = Instantiate(ZhitiaoGameObject, PanelProcesscurrent.transform.Find("value"));
        currentGameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        // startingAnimation is set first, and Initialize(true) then rebuilds the SkeletonGraphic
        // so the new copy starts with that animation.
        currentGameObject.GetComponent<SkeletonGraphic>().startingAnimation = animation;
        currentGameObject.GetComponent<SkeletonGraphic>().Initialize(true);

        // The value is rounded up before formatting: 2.3 gives 3 and -1.5 gives -1.
        currentGameObject.transform.GetChild(0).GetComponent<Text>().text = lifeprocess.plusorminus(Mathf.CeilToInt(value));

        // Each bar pops to 1.8 in 0.1 s and settles back to 1 over 0.2 s.
        Tweener scaleTweener = currentGameObject.transform.DOScale(new Vector3(1.8f, 1.8f, 1), 0.1f);

        scaleTweener.OnComplete(() =>
        {
            currentGameObject.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
        });
    }
    void Start()
    {
        // Registers this component as the shared instance. The pool is set through the setter,
        // which skips the getter's lazy load.
        InstanceLifeprocessManager = this;
        ResultQueue = new List<lifeprocess>();
        CurrentLifeprocessesList = new List<lifeprocess>();
        // Saved ids in the current record rebuild the pool. With no saved ids, two starting
        // processes are seeded and newAmuse rises once for them.
        if (record_manager.InstanceManagerRecord.CurrentRecord.LifeprocessList != null && record_manager.InstanceManagerRecord.CurrentRecord.LifeprocessList.Count > 0)
        {
            foreach (int item in record_manager.InstanceManagerRecord.CurrentRecord.LifeprocessList)
            {
                currentLifeprocessesList.Add(lifeprocess.create(item));
            }
        }
        else
        {
            CurrentLifeprocessesList.Add(lifeprocess.create(8010001));
            CurrentLifeprocessesList.Add(lifeprocess.create(710001));
            newAmuse++;
        }
        PracticeList = new List<lifeprocess>();
        AmuseList = new List<lifeprocess>();
        DailyList = new List<lifeprocess>();

        // Starts at 9 so the first Nextround of a week plays queue index 0.
        roundpoint = 9;

    }
    public bool inEvent { get; set; }
    /// <summary>
    /// Space-press handler. It advances only while the advance button exists and is visible and no
    /// event is in progress, the same gate that clicking has. Unity's bool conversion treats a
    /// destroyed button as false.
    /// </summary>
    private void SpaceAction()
    {
        if (PanelProcesscurrentButton && PanelProcesscurrentButton.activeSelf && !inEvent)
        {
            Nextround();
        }
    }
    private void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so the controller stops calling this
        // handler once the manager is destroyed.
        SpaceController.Instance.SetAction(SpaceAction);
    }
    private void OnDestroy()
    {
        SpaceController.Instance.DeleteAction(SpaceAction);
    }
}
