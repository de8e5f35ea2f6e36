/*
 * Runs a scripted blind-date scene: typed narration, a choice among three candidates, a timed
 * dating animation, a random success roll, then a win or lose narration that ends the generation.
 * Narration steps are chained through showtext. It types one line, and once the player clicks the
 * panel's own Button it runs the next callback. create_blinddates fills the Blinddates list, and
 * show_choose_panel binds that list to three child slots. Each slot's button calls startDating,
 * whose slider completion picks win_process or bad_process; both paths save the current record and
 * call end_panel_info.reset_record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using GameAnalyticsSDK;
using System.Linq;

public class Panel_blinddate : MonoBehaviour
{
    public delegate void mydelegate();
    /// <summary>
    /// Created on first read by the Blinddates getter, so reads never yield null; create_blinddates
    /// only appends to it, and nothing in this class clears it.
    /// </summary>
    List<blinddate> blinddates;
    public List<blinddate> Blinddates
    {
        get
        {
            if (blinddates == null)
            {
                blinddates = new List<blinddate>();
            }
            return blinddates;
        }
        set => blinddates = value;
    }
    GameObject nextButton;
    public GameObject WinGameObject;
    public GameObject LoseGameObject;
    public GameObject DatinGameObject;
    /// <summary>
    /// Spine graphic of the current dating instance, assigned in startDating and read by
    /// changeSpineEnumerator.
    /// </summary>
    SkeletonGraphic myGraphic;
    /// <summary>
    /// Pool from which the coroutine draws animations for its even-numbered steps.
    /// </summary>
    List<string> AnimationNameList = new List<string>()
    {
        "chidacan","guangjie","kaihei","memeda","sinian"
    };
    private void Awake()
    {
        nextButton = transform.Find("Button").gameObject;
        // Clicking the end-of-generation button starts the next generation; turning off
        // raycastTarget stops its Image from taking further clicks.
        EventTriggerListener.Get(nextButton).onClick = delegate (GameObject go)
        {
            end_panel_info.generation_start();
            nextButton.GetComponent<Image>().raycastTarget = false;
        };
    }
    // Start is called before the first frame update
    void Start()
    {
        init();
        // Looked up after init on purpose is harmless: init only starts typing, and these objects
        // are first used in win_process or bad_process.
        WinGameObject = transform.Find("win").gameObject;
        LoseGameObject = transform.Find("lose").gameObject;
    }
    public void init()
    {
        // Hides the choice panel and the "next" prompt; the opening narration's second callback
        // reveals the choices.
        gameObject.transform.Find("Panel_choose").gameObject.SetActive(false);
        gameObject.transform.Find("next").gameObject.SetActive(false);
        //需要弹出面板谈恋爱
        showtext("不知不觉，工作和生活已经稳定了下来，父母开始担心我的<color=#0000ff>终身大事</color>。",
            () =>{ showtext("我知道相亲是毫无悬念的，最终他们给我推荐了一些相亲对象，似乎只能选择一个发起进攻呢。",
                () => { show_choose_panel(); });
            } );
 
    }
    public void showtext(string text, mydelegate callback)
    {

        var aText = gameObject.transform.Find("Text").gameObject.GetComponent<Text>();
        aText.text = string.Empty;
        // Clearing listeners first means a click while text is still typing does nothing, and an
        // earlier step's callback cannot fire again.
        gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        // DOText types the string over one second; only on completion are the "next" prompt shown
        // and the click listener added.
        aText.DOText(text, 1).OnComplete(() =>
        {
            gameObject.transform.Find("next").gameObject.SetActive(true);
            gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The listener removes itself before running the callback, so a callback that
                // calls showtext again does not stack handlers; a null callback just ends the
                // chain.
                gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
                aText.text = string.Empty;
                gameObject.transform.Find("next").gameObject.SetActive(false);
                aText.text = string.Empty;
                if (callback != null)
                {
                    callback();
                }
            });
        });
    }
    public void create_panel(blinddate myBlinddate, GameObject itemGameObject)
    {
        //创建panel
        itemGameObject.name = myBlinddate.id.ToString();
        itemGameObject.transform.Find("name").GetComponent<Text>().text = myBlinddate.name;
        itemGameObject.transform.Find("desc").GetComponent<Text>().text = myBlinddate.desc;
        // base_winrate is displayed as a percentage, matching is_condition, which treats it as a
        // chance out of 100.
        itemGameObject.transform.Find("winrate").GetComponent<Text>().text = "成功率：" + myBlinddate.base_winrate + "%";
        // The lambda captures this candidate, so each slot's button dates the candidate bound to
        // that slot.
        itemGameObject.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            print(myBlinddate.name);
            startDating(myBlinddate);
        });
    }
    void startDating(blinddate myBlinddate)
    {
        // The instance is parented under this panel and destroyed in the slider's completion
        // callback after the outcome branch has run.
        var datingGameObject = Instantiate(DatinGameObject, transform);
        myGraphic = datingGameObject.transform.Find("spine").GetComponent<SkeletonGraphic>();
        // The slider runs for 10 seconds, matching the ten one-second steps of
        // changeSpineEnumerator, so the result is decided as the proposal animation from step 8 is
        // playing.
        datingGameObject.transform.Find("Slider").GetComponent<Slider>().DOValue(1, 10).OnComplete(() =>
        {

            //做判定，生成角色
            if (is_condition(myBlinddate.base_winrate))
            {
                win_process(myBlinddate);
            }
            else
            {
                bad_process();
            }
            Destroy(datingGameObject);
        });
        // Started only after myGraphic is assigned just above.
        StartCoroutine(changeSpineEnumerator(datingGameObject, myBlinddate));
        // Hiding the choice panel keeps a second candidate from being picked while the date plays.
        gameObject.transform.Find("Panel_choose").gameObject.SetActive(false);

    }
    /// <summary>
    /// Uses the myGraphic field set just before this coroutine starts, so it must run after
    /// startDating assigns it.
    /// </summary>
    IEnumerator changeSpineEnumerator(GameObject datingGameObject, blinddate myBlinddate)
    {
        // Each step waits one second: steps 0, 2, 4 and 6 switch to a pool animation, step 8
        // switches to "qiuhun", and the other steps keep whatever is playing.
        for (int i = 0; i < 10; i++)
        {
            if (i == 8)
            {
                print("qiuhun");
                myGraphic.Initialize(true);
                lzhspine.change_anim_ui2(myGraphic, myGraphic.SkeletonDataAsset, "qiuhun", true);
            }
            if (i == 0 || i == 2 || i == 4 || i == 6)
            {
                myGraphic.Initialize(true);
                var randomname= syvenex_lib.GetNoRepeatInList(AnimationNameList);
                lzhspine.change_anim_ui2(myGraphic, myGraphic.SkeletonDataAsset, randomname, true);
            }
            yield return new WaitForSeconds(1);
        }
    }
    public void show_choose_panel()
    {

        gameObject.transform.Find("Panel_choose").gameObject.SetActive(true);
        //创建三个角色
        create_blinddates();
        print("111");
        print(Blinddates.Count);
        print("222");
        print(Blinddates[0].name);
        print(Blinddates[1].name);
        //实现相亲逻辑
        create_panel(Blinddates[0], gameObject.transform.Find("Panel_choose").GetChild(0).gameObject);
        create_panel(Blinddates[1], gameObject.transform.Find("Panel_choose").GetChild(1).gameObject);
        create_panel(Blinddates[2], gameObject.transform.Find("Panel_choose").GetChild(2).gameObject);

    }
    /// <summary>
    /// 恋爱判定
    /// </summary>
    /// <param name="winrate">胜率基数</param>
    /// <returns></returns>
    public bool is_condition(int winrate)
    {
        // Range(0, 100) yields 0 to 99 and the check is <, so a winrate of 50 succeeds on 50 of
        // 100 results and a winrate of 0 never succeeds.
        var result = UnityEngine.Random.Range(0, 100);
        print(result);
        if (result < winrate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void create_blinddates()
    {
        //有一个女孩最高，且不小于0
        if (girlmanager.InstanceGirlmanager.GirlsDictionary.Values.Max() >= 0)
        {
            foreach (var pair in girlmanager.InstanceGirlmanager.GirlsDictionary)
            {
                // The Count == 0 check adds only the first girl that reaches the maximum, even
                // when several tie, and only if the list started empty.
                if (pair.Value == girlmanager.InstanceGirlmanager.GirlsDictionary.Values.Max() && Blinddates.Count == 0)
                {
                    //发送统计ga－对最喜欢的女孩相亲次数
                    var favourite = blinddate.create(pair.Key);
                    // The chance is capped at 80: a value of 95 gives 80, while a value of 30
                    // stays 30.
                    favourite.base_winrate = Mathf.Min(80, pair.Value);
                    Blinddates.Add(favourite);
                    GameAnalytics.NewDesignEvent(begin_analytic.GirlMostPop + pair.Key);
                }
            }
        }
        //普通类型的相亲对象获取
        List<int> blinddateIDList = ReadXml.GetIDList("blinddate", "type", 1.ToString());
        print(blinddateIDList.Count);
        //随机补足三个
        var randomId = Random.Range(0, blinddateIDList.Count);
        Blinddates.Add(blinddate.create(blinddateIDList[randomId]));
        blinddateIDList.RemoveAt(randomId);
        var randomId1 = Random.Range(0, blinddateIDList.Count);
        Blinddates.Add(blinddate.create(blinddateIDList[randomId1]));
        blinddateIDList.RemoveAt(randomId1);
        // With a favourite the count is already 3 and the third draw is skipped; without one it is
        // 2, and a third ordinary candidate fills the last slot.
        if (Blinddates.Count <= 2)
        {
            var randomId2 = Random.Range(0, blinddateIDList.Count);
            Blinddates.Add(blinddate.create(blinddateIDList[randomId2]));
        }
        print(Blinddates.Count);
    }
    /// <summary>
    /// 胜利表现
    /// </summary>
    public void win_process(blinddate myBlinddate)
    {
        //计算血脉，保存
        record_manager.InstanceManagerRecord.CurrentRecord.family_IQ_round += myBlinddate.IQ_round;
        record_manager.InstanceManagerRecord.CurrentRecord.family_EQ_round += myBlinddate.EQ_round;
        record_manager.InstanceManagerRecord.CurrentRecord.family_ImaginationRound += myBlinddate.imagination_round;
        record_manager.InstanceManagerRecord.CurrentRecord.family_MemoryRound += myBlinddate.memory_round;
        record_manager.InstanceManagerRecord.CurrentRecord.family_StaminationRound += myBlinddate.stamination_round;
        //增加了五个键的value值，保存血脉
        record_manager.InstanceManagerRecord.save_data();
        //调用（配偶血脉）进行赋值
        end_panel_info.reset_record();
        // Built before the narration starts so the third step can display it.
        string bonusText = "配偶下一代加成：";
        bonusText = bonusText + "智商天赋+" + myBlinddate.IQ_round;
        bonusText = bonusText + " 情商天赋+" + myBlinddate.EQ_round;
        bonusText = bonusText + " 想象力天赋+" + myBlinddate.imagination_round;
        bonusText = bonusText + " 记忆力天赋+" + myBlinddate.memory_round;
        bonusText = bonusText + " 体魄天赋+" + myBlinddate.stamination_round;
        WinGameObject.SetActive(true);
        showtext("终于，在某个春风沉醉的夜晚，我求婚成功了",
            () =>     {
                showtext("婚后的生活很美满，不久便孕育了新的生命！都说孩子容易随妈，母亲的基因对孩子至关重要啊。",
                    () => {
                        showtext( bonusText ,
                            () => {
                                showtext("终于等到那一天，眼看着新生命的诞生！我也终于成为了自己孩子的父母，屏幕前的你，还会陪我的孩子继续成长吗？",
                                    () =>
                                    {
                                        showtext("(本世代已经结束了，玩家可回到主界面【继续游戏】，进行下一代的培养！继承了这么多的属性，下一代会做的更好吧！)",
                                            null);
                                        // The end button appears only after the final line
                                        // finishes typing; that last showtext has no callback, so
                                        // clicking it just hides the prompt.
                                        nextButton.SetActive(true);

                                    });
                            }) ;
                    });
            });
    }
    /// <summary>
    /// 失败表现
    /// </summary>
    public void bad_process()
    {
        // This path leaves the family totals untouched.
        LoseGameObject.SetActive(true);
        showtext("不知是物质条件的问题，心态性格的问题，最终她还是拒绝了我。",
            () => {
                showtext("最终也只能妥协了，没有追寻到自己的爱情，和一个素未谋面的人结婚了。",
                    () => {
                        showtext("（没有配偶属性加成）",
						        () => {
					            showtext("终于等到那一天，眼看着新生命的诞生！我也终于成为了自己孩子的父母，屏幕前的你，还会陪我的孩子继续成长吗？",
						            () =>
						            {
							            showtext("(本世代已经结束了，玩家可回到主界面【继续游戏】，进行下一代的培养！继承了这么多的属性，下一代会做的更好吧！)",
								            null);
							            nextButton.SetActive(true);
							            // Here the record is saved and reset at the end of the
							            // narration, whereas win_process does both before its
							            // narration starts.
							            record_manager.InstanceManagerRecord.save_data();
									    end_panel_info.reset_record();

						            });
					        });
                    });
			 
            });
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
