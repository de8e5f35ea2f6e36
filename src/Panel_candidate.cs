/*
 * Runs a turn-based class-election minigame for three candidate seats, the third being the player.
 * Start only waits for the opening Spine animation. The panel animation plays next, and only then
 * does init run; init sets up the candidates and opens a dialogue whose callback starts the first
 * turn. Each turn, next moves current_round_type through 1, 2 and 3: seats 1 and 2 act through
 * AI_choose_skill, while seat 3 gets clickable skill buttons. Once showText has written its
 * message it makes the mask clickable, and a mask click runs the next turn, or end after the
 * player's turn in the last round. end picks the highest rate, shows the results panel and rewards
 * the player only when the player's seat wins.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine;
using System;

public class Panel_candidate : MonoBehaviour {
    ///三个角色
    private GameObject[] player = new GameObject[3];
    /// <summary>
    /// Slot index is the seat: 0 and 1 are AI-controlled and 2 is the player, matching
    /// current_round_type minus one in next.
    /// </summary>
    private candidate[] playerCandidate = new candidate[3];
    private GameObject[] playerTriggerList = new GameObject[3];
    private GameObject[] playerAdv = new GameObject[3];
    private GameObject[] playerDisadv = new GameObject[3];

    private Transform[] masses = new Transform[3];
    private Transform[] moral = new Transform[3];
    private Transform[] relation = new Transform[3];
    /// <summary>
    /// Indexed by property first, then seat: property[0] holds the three masses transforms, [1]
    /// moral and [2] relation, so InitAdvantage reads property[(int)kind][seat].
    /// </summary>
    private Transform[][] property = new Transform[3][];
    public static Panel_candidate InstanceCandidate;

    private GameObject helpGameObject,
                       descGameObject;
    private Transform panel;

    private Text mText;
    private GameObject mask;
    public GameObject ExcuseGameObject;
    public GameObject SkillbuttonGameObject;
    private GameObject openGameObject;
    private GameObject waiverGameObject;
    /// <summary>
    /// Counts turns: next adds one for every seat's turn.
    /// </summary>
    public int total_round;

    /// <summary>
    /// Starts at 0, so the first next call moves it to 1 without spending a round.
    /// </summary>
    public int current_round_type;  //轮回类型，是谁

    /// <summary>
    /// Rounds still to play, counting the current one; next lowers it each time the turn wraps from
    /// seat 3 back to seat 1.
    /// </summary>
    public int left_round;

    //记录每项属性
    int all_masses;
    /// <summary>
    /// Totals over all three candidates, recomputed in refresh_candidate before any share is
    /// derived from them.
    /// </summary>
    int all_moral;
    int all_relation;

    /// <summary>
    /// Set by end_process and compared by reference in end_result and panel_end_init.
    /// </summary>
    candidate winnerCandidate;
    public GameObject PanelEnd;

    public GameObject ZhengGameObject;
    /// <summary>
    /// Sprite names for full icons; rate_for_zheng picks one of them at random for each icon.
    /// </summary>
    public List<string>ZhengList;
    private void Awake()
    {
        InstanceCandidate = this;
        // With current_round_type starting at 0, this gives four rounds of three turns, twelve
        // next calls in all.
        left_round = 4;  //总共4轮

        panel = transform.Find("Panel");
        mText = panel.Find("Text").GetComponent<Text>();
        mask = transform.Find("Mask").gameObject;

        for (int i = 0; i < 3; i++){
            player[i] = panel.Find("player" + (i + 1)).gameObject;
            // The candidate component is added at runtime to each seat object, so that object is
            // also the root that refresh_candidate, showTalk and show_effect search for child
            // parts.
            playerCandidate[i] = player[i].AddComponent<candidate>();
            playerTriggerList[i]= player[i].transform.Find("trigger_list").gameObject;
            playerAdv[i] =player[i].transform.Find("Advantage").gameObject;
            playerDisadv[i] = player[i].transform.Find("Disadvantage").gameObject;

            masses[i] = player[i].transform.Find("masses");
            moral[i] = player[i].transform.Find("moral");
            relation[i] = player[i].transform.Find("relation");
        }
        property[0] = masses;
        property[1] = moral;
        property[2] = relation;

        helpGameObject = panel.Find("help").gameObject;
        descGameObject = panel.Find("desc").gameObject;
        descGameObject.SetActive(false);
        // The panel stays hidden until the opening animation completes.
        panel.gameObject.SetActive(false); 

        openGameObject = transform.Find("opening").gameObject;

        ZhengList = new List<string>();
        ZhengList.Add("zheng1");
        ZhengList.Add("zheng2");
        ZhengList.Add("zheng3"); 
         
        helpGameObject.GetComponent<Button>().interactable = true;
        EventTriggerListener.Get(helpGameObject).onClick = go =>
        {
            chat_manager.InstanceChatManager.start_chat(31001, 0,0);
        };   
        waiverGameObject = transform.Find("waiver").gameObject;
        // Giving up opens a dialogue and, when it finishes, destroys this whole object, so neither
        // end nor the reward runs.
        EventTriggerListener.Get(waiverGameObject).onClick  = go => {  
            chat_manager.InstanceChatManager.start_chat(58001, 0, 0, delegate { 
                Destroy(gameObject); 
            });
        };
        // Shown only while the player's skill buttons are open.
        waiverGameObject.SetActive(false);

        // The mask takes clicks only after showText has written its message; the handler switches
        // raycasts off first, so one click advances one turn.
        EventTriggerListener.Get(mask).onClick = go =>
        {
            mask.GetComponent<Image>().raycastTarget = false;
            mText.text = string.Empty;
            // The match ends only after the player's own turn (type 3) in the last round, where
            // left_round is 1; any other click starts the next turn.
            if (left_round == 1 && current_round_type == 3)
            {
                this.end();
            }
            else
                this.next();
        };
    }
    void Start() {
        // Nothing else starts until the opening animation reports completion.
        openGameObject .GetComponent<SkeletonGraphic>().AnimationState.Complete +=
            AnimationState_open_Complete;
    }
    void InitAdvantage() {
        for (int i = 0; i < 3; i++)
        {
            // max and min are the properties reported by FindMaxAdd and FindMinAdd; their cast
            // values index property.
            CandidateProperty max = playerCandidate[i].FindMaxAdd();
            CandidateProperty min = playerCandidate[i].FindMinAdd();
            // When both are the same, min is moved so the two markers differ: relation (2) becomes
            // moral (1), moral becomes masses (0), and masses becomes moral.
            if (max == min) {
                min = (CandidateProperty)(min == 0 ? 1 : ((int)min - 1));
            }
            // The marker takes the slider's x within the seat and a y of 0.
            Vector3 max_pos = property[(int)max][i].localPosition;
            max_pos.y = 0;
            playerAdv[i].transform.localPosition = max_pos;
            Vector3 min_pos = property[(int)min][i].localPosition;
            min_pos.y = 0;
            playerDisadv[i].transform.localPosition = min_pos;

            //设置为true
            playerAdv[i].SetActive(true);
            playerDisadv[i].SetActive(true);
        }
    }
    public void init() {
        for (int i = 0; i < 3; i++) {
            // Seats are given numbers 1 to 3 before heads and markers are set, since those read
            // the candidate's head and property data.
            playerCandidate[i].init(i + 1);
        }
        insert_self_head();
        this.InitAdvantage();
        this.refresh_all();

        // The first turn starts only from this dialogue's callback; the closing line names seat
        // 0's candidate.
        chat_manager.InstanceChatManager.start_chat(30001, 0, 0, delegate {
            //开始第一轮
            this.next();
        }, "这次选班干部，希望大家有自己的判断！不要被别的因素影响，当然我个人觉得" + playerCandidate[0].name + "很不错，你们看着办。");
    }

    //插入头像
    public void insert_self_head() {
        for (int i = 0; i < 3; i++) {
            player[i].transform.Find("head").GetComponent<Image>().sprite =
                Resources.Load("UI/candidate/" + playerCandidate[i].head, typeof(Sprite)) as Sprite;
        }
    }
    //轮到谁操作
    public void next() {
        mText.text = "该轮到我来行动了。";
        total_round++;
        // Wrapping from seat 3 to seat 1 spends a round: turns run 1, 2, 3 with 4 left, then 1, 2,
        // 3 with 3 left, and so on down to 1.
        if (current_round_type == 3) {
            current_round_type = 1;
            left_round--; 
        } else { 
            current_round_type++; 
        } 
    
        // Every seat is reset to y 71 first, so the raise below never builds up across turns; the
        // kuang object shows only on the acting seat.
        for (int i = 0; i < 3; i++) { 
            player[i].transform.Find("kuang").gameObject.SetActive(false);
            player[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(player[i].GetComponent<RectTransform>().anchoredPosition.x, 71);
        }
        player[current_round_type - 1].transform.Find("kuang").gameObject.SetActive(true);
        change_pos(player[current_round_type - 1], new Vector2(0, 20));

        // Seat 3 is the player, who acts through buttons; seats 1 and 2 act at once.
        if (current_round_type == 3)
        {
            print("open trigger");
            this.open_triggerlist();
        }
        else
            AI_choose_skill( playerCandidate[current_round_type - 1]);
    }
    private void change_pos(GameObject playerGameObject, Vector2 offset)
    {
        playerGameObject.GetComponent<RectTransform>().anchoredPosition += offset;
    }

    public void AI_choose_skill(candidate AIcandidate) {
        // Half the time the AI improves itself: a roll of 0–24 raises masses, 25–49 moral, 50–74
        // relation, and 75–99 makes an ally.
        if (NumbercialDesigner.probability(50f))
        {
            int selectCount = UnityEngine.Random.Range(0, 100);
            print(selectCount);
            if (selectCount < 25)
                AIcandidate.skill_add_masses(AIcandidate, AIcandidate);
            if (selectCount >= 25 && selectCount < 50)
                AIcandidate.skill_add_moral(AIcandidate, AIcandidate);
            if (selectCount >= 50 && selectCount < 75)
                AIcandidate.skill_add_relation(AIcandidate, AIcandidate);
            if (selectCount >= 75)
            {
                candidate allyCandidate = new candidate();
                // The ally is whichever of the other two seats has lower masses, and a tie goes to
                // the later seat: seat 0, with seats 1 and 2 both at 30, allies seat 2. If the
                // actor's type matches neither seat 0 nor seat 1, the newly constructed candidate
                // is passed.
                if (AIcandidate.type == playerCandidate[0].type)
                    allyCandidate = playerCandidate[1].masses >= playerCandidate[2].masses ? playerCandidate[2] : playerCandidate[1];
                else if (AIcandidate.type == playerCandidate[1].type)
                    allyCandidate = playerCandidate[0].masses >= playerCandidate[2].masses ? playerCandidate[2] : playerCandidate[0];
                AIcandidate.Ally(AIcandidate, allyCandidate);
            }
        }
        else
        {
            // Otherwise it attacks: the target is the other AI seat or the player with even odds,
            // then a roll of 0–32 isolates, 33–65 reports and 66–99 defames.
            candidate defendEnemy = new candidate();
            // otherIndex is seat 1 for seat 0's candidate and seat 0 for any other actor.
            int otherIndex = ( AIcandidate.type == playerCandidate[0].type)?1:0;
            defendEnemy = NumbercialDesigner.probability(50f)?playerCandidate[otherIndex]:playerCandidate[2] ;
            print("attack"+ defendEnemy);
            int selectCount = UnityEngine.Random.Range(0, 100);
            if (selectCount < 33)
                AIcandidate.isolate(AIcandidate, defendEnemy);
            if (selectCount >= 33 && selectCount < 66)
                AIcandidate.report(AIcandidate, defendEnemy);
            if (selectCount >= 66)
                AIcandidate.defame(AIcandidate, defendEnemy);
        }
    }

    public void refresh_all() {
        print("refresh");
        for (int i = 0; i < 3; i++) {
            refresh_candidate(playerCandidate[i]);
        }
        // This label is found on the root transform, not the panel text held in mText.
        transform.Find("Text").GetComponent<Text>().text = "当前剩余" + left_round + "回合";
    }
    //刷新各个角色数值
    public void refresh_candidate(candidate candidate) {
        Text nameText = candidate.transform.Find("name").GetComponent<Text>();
        Text_ChangeNum rateText = candidate.transform.Find("rate").GetComponent<Text_ChangeNum>();
        Slider[] sliders = new Slider[3] { candidate.transform.Find("masses").GetComponent<Slider>(),
                                            candidate.transform.Find("moral").GetComponent<Slider>(),
                                            candidate.transform.Find("relation").GetComponent<Slider>()};

        // Totals are recomputed for each candidate refreshed, so refresh_all sums them three
        // times.
        all_masses = 0; all_moral = 0; all_relation = 0;
        for (int i = 0; i < 3; i++)
        {
            all_masses += playerCandidate[i].masses;
            all_moral += playerCandidate[i].moral;
            all_relation += playerCandidate[i].relation;
        }
         
        nameText.text = candidate.name;
        // Each slider tweens over one second to the candidate's share of that property's total,
        // e.g. 30 masses out of 120 gives 0.25.
        sliders[0].DOValue(((float)candidate.masses/(float)all_masses), 1).OnStart(() => { change_color_slider(sliders[0]); });
        sliders[1].DOValue(((float)candidate.moral/(float)all_moral), 1).OnStart(() => { change_color_slider(sliders[1]); });
        sliders[2].DOValue(((float)candidate.relation/(float)all_relation), 1).OnStart(() => { change_color_slider(sliders[2]); }); 

        Transform up = candidate.gameObject.transform.Find("up");
        SkeletonGraphic up_graphic = up.GetComponent<SkeletonGraphic>();
        // now_rate is the candidate's rounded percentage of all three properties combined: 60
        // points out of 200 gives 30.
        int now_rate = Mathf.RoundToInt( (candidate.masses + candidate.moral + candidate.relation) * 1.0f * 100 /(all_masses + all_moral + all_relation) );
        
        // A stored rate of 0 marks the first refresh, so no up or down animation plays then;
        // afterwards one plays only when the rounded percentage has changed.
        if (candidate.rate != 0) {
            if (now_rate != candidate.rate)
            {
                up.gameObject.SetActive(true);
                up_graphic.Initialize(true);
                up_graphic.AnimationState.TimeScale = 1;
                // The handler hides the up object after its single play; a new handler is added on
                // every change.
                up_graphic.AnimationState.Complete += (TrackEntry newEntry)=>{
                    up.gameObject.SetActive(false);
                };
                string anim = now_rate > candidate.rate ? "up" : "down";
                lzhspine.change_anim_ui2(up_graphic, up_graphic.SkeletonDataAsset, anim, false);
            }
            else
                up.gameObject.SetActive(false);
        }
        // Stored so the next refresh can compare against it, and so end_process and rate_for_zheng
        // can read it.
        candidate.rate =  now_rate;

        rateText.Change((int)candidate.rate);

        GameObject huabing = candidate.transform.Find("huabing").gameObject;
        // The huabing object shows only when excuse_count is positive and is labelled with that
        // count, e.g. ×2.
        huabing.SetActive(candidate.excuse_count > 0);
        if (candidate.excuse_count > 0) {
            huabing.transform.Find("Text").GetComponent<Text>().text = "×" + candidate.excuse_count;
        }
    }
    //闪烁动画
    public void change_color_slider(Slider mySlider)
    {
        // The fill dims for half a second and then returns to this fixed colour, matching the
        // one-second value tween.
        Color fillColor = new Color(0.3f, 0.5f, 1, 1);
        mySlider.gameObject.transform.Find("Fill Area").Find("Fill").GetComponent<Image>()
                .DOColor(new Color(0.3f, 0.5f, 0.8f, 0.5f), 0.5f)
                .OnComplete(() =>
                {
                    mySlider.gameObject.transform.Find("Fill Area").Find("Fill").GetComponent<Image>()
                    .DOColor(fillColor, 0.5f);
                });
    }
    public void close_triggerlist()
    {
        for (int i = 0; i < 3; i++)
        {
            playerTriggerList[i].SetActive(false);
        }
        waiverGameObject.SetActive(false);
    }
    //计算谁可以使用，放出来
    public void open_triggerlist()
    {
        print("open_triggerlist");
        for (int i = 0; i < 3; i++)
        {
            open_trigger(player[i], playerCandidate[i]);
        }
        waiverGameObject.SetActive(true);
    }
    //开启
    public void open_trigger(GameObject playerGameObject, candidate candidate)
    {
        playerGameObject.transform.Find("trigger_list").gameObject.SetActive(true);
        // Old buttons are cleared before rebuilding, since this runs on every player turn.
        syvenex_lib.clear_childs(playerGameObject.transform.Find("trigger_list").gameObject);

        // On the player's own seat, the three self-improvement buttons use playerCandidate[2] as
        // both actor and target.
        if (candidate.type ==  3)
        {
            create_skill_button("帮助同学", candidate.skill_add_masses, playerGameObject, playerCandidate[2], playerCandidate[2]);
            create_skill_button("自我宣传", candidate.skill_add_moral, playerGameObject, playerCandidate[2], playerCandidate[2]);
            create_skill_button("亲近老师", candidate.skill_add_relation, playerGameObject, playerCandidate[2], playerCandidate[2]);
            return;
        }
        // On an opponent's seat the player is the actor and that opponent the target; defame and
        // report appear only when the opponent has at least one excuse, while isolate and ally
        // always appear.
        if (candidate.excuse_count >= 1)
        {
            this.create_skill_button("道德声讨", candidate.defame, playerGameObject, playerCandidate[2], candidate);
            this.create_skill_button("打小报告", candidate.report, playerGameObject, playerCandidate[2], candidate);
        }
        this.create_skill_button("孤立", candidate.isolate, playerGameObject, playerCandidate[2], candidate);
        this.create_skill_button("结盟", candidate.Ally, playerGameObject, playerCandidate[2], candidate);
    }
    //一个按钮
    public void create_skill_button(string name, Action<candidate, candidate> myAction, GameObject playerGameObject, candidate actor, candidate target) {
        GameObject skillButton = Instantiate(SkillbuttonGameObject, playerGameObject.transform.Find("trigger_list"));
        Text buttonText = skillButton.transform.Find("Text").GetComponent<Text>();
        buttonText.text = name;
        // A click hides the tooltip, runs the action, then removes every skill button and the
        // waiver, so the player acts once per turn.
        EventTriggerListener.Get((buttonText.gameObject)).onClick = go =>
        {
            descGameObject.SetActive(false);
            myAction(actor, target);
            close_triggerlist();
        };
        // The tooltip is chosen by the button label, so a label not listed here gets an empty
        // tooltip.
        string desc=string.Empty ;
        switch (name) {
            case "帮助同学":
                desc = "可增加群众基础值，魅力越高幅度越大。但会略微降低与班主任的关系。有一定几率留下话柄，被别人攻击。";
                break;
            case "自我宣传":
                desc = "可增加道德表率值，情商越高幅度越大。但会略微被群众鄙视。";
                break;
            case "亲近老师":
                desc = "可增进与班主任关系，父母面子越高幅度越大。但会影响自己的道德表率形象，而且有一定几率留下话柄。";
                break;
            case "道德声讨":
                desc = "针对其话柄，进行道德谴责，影响其道德表率形象，当然自身道德表率也会受影响。大概率会留下话柄。";
                break;
            case "打小报告":
                desc = "针对其话柄，跟老师打小报告，影响对方与班主任的关系。让老师更信任你！但群众基础会有所降低。";
                break;
            case "孤立":
                desc = "孤立对方，让对方失去一定的群众基础。但自身和老师的关系会产生影响，大概率会留下话柄。";
                break;
            case "结盟":
                desc = "和对方结盟，互相吹捧。双方群众基础会有所增加，同时和老师关系都会恶化。";
                break;
        }
        EventTriggerListener.Get(buttonText.gameObject).onEnter = go =>
        {
            descGameObject.transform.Find("Text").GetComponent<Text>().text = desc;
            descGameObject.gameObject.SetActive(true);
        };
        EventTriggerListener.Get(buttonText.gameObject).onExit = go =>
        {
            descGameObject.transform.Find("Text").GetComponent<Text>().text =string.Empty;
            descGameObject.gameObject.SetActive(false);
        };


    }
    //动画过程
    public void showTalk(string talk, candidate speaker, int type=0, candidate otherCandidate = null)
    {
        print(talk);
        speaker.transform.Find("talk").gameObject.SetActive(true);
        speaker.transform.Find("talk").Find("Text").GetComponent<Text>().text = string.Empty;

        // The bubble text is typed over one second; DOFade to alpha 1 then holds it for another
        // second before the bubble hides.
        speaker.transform.Find("talk").Find("Text").GetComponent<Text>()
          .DOText(talk, 1)
          .OnComplete(() =>
          {
              speaker.transform.Find("talk").Find("Text").GetComponent<Text>()
              .DOFade(1, 1)
              .OnComplete(() =>
              {
                  speaker.transform.Find("talk").gameObject.SetActive(false);
                  // Started by name, so renaming refreshIenumber silently stops the delayed
                  // refresh; values redraw one second after the bubble closes.
                  this.StartCoroutine("refreshIenumber");
                   
                  // Types 1 to 7 follow the same numbering as showText; the effect plays on
                  // otherCandidate when one is given, otherwise on the speaker.
                  if (type != 0)
                  {
                      //动画
                      string effect_name = string.Empty;
                      switch (type) {
                          case 1:
                              effect_name = "bangtongxue";
                              break;
                          case 2:
                              effect_name = "xuanchaun";
                              break;
                          case 3:
                              effect_name = "laoshi";
                              break;
                          case 4:
                              effect_name = "shengtao";
                              break;
                          case 5:
                              effect_name = "xiaobaogao";
                              break;
                          case 6:
                              effect_name = "guli";
                              break;
                          case 7:
                              effect_name = "jiemeng";
                              // For an alliance the effect also plays on the speaker here, so when
                              // otherCandidate is given both sides show it.
                              this.show_effect(speaker, effect_name);
                              break;

                      }
                      if (otherCandidate == null)
                      {
                          this.show_effect(speaker, effect_name);
                      }
                      else
                          this.show_effect(otherCandidate, effect_name);
                  }

              });
          });
    }
    //动画，持续特效
    public void show_effect(candidate target, string anim)
    {
        var skeleton = target.transform.Find("spine").GetComponent<SkeletonGraphic>();
        skeleton.gameObject.SetActive(true);
        skeleton.timeScale = 1;
        // Played once; the Complete handler hides the effect object again.
        lzhspine.change_anim_ui(skeleton, skeleton.SkeletonDataAsset, anim, false, null);
        skeleton.AnimationState.Complete += (TrackEntry newEntry) =>
        {
            skeleton.gameObject.SetActive(false);
        };
    }
    //过程
    IEnumerator refreshIenumber()
    {
        yield return new WaitForSeconds(1);
        this.refresh_all();
    }
    //显示
    void PlayerSetActive(bool isTrue)
    {
        for (int i = 0; i < 3; i++)
        {
            print(player[i].name);
            player[i].SetActive(isTrue);
        }
    }
    //动画
    void AnimationState_open_Complete(TrackEntry trackEntry)
    {
        // The panel is shown with seats and text hidden while its own animation plays.
        UnityEngine.GameObject.Destroy(openGameObject);
        panel.gameObject.SetActive(true);
        panel.gameObject.GetComponent<SkeletonGraphic>().AnimationState.Complete +=
            AnimationState_Panel_Complete;

        this.PlayerSetActive(false);
        mText.gameObject.SetActive(false);
    }

    //动画
    void AnimationState_Panel_Complete(TrackEntry trackEntry)
    {
        this.PlayerSetActive(true);
        mText.gameObject.SetActive(true);
        // init runs only after the panel animation completes, and that is what starts the match.
        init();
    }
    //显示事件
    public void showText(candidate attackCandidate, candidate defenderCandidate, int type, string moreTalk="")
    {
        string talk = string.Empty;
        switch (type) {
            case 1:
                talk = attackCandidate.name + "通过帮助同学，增加了一定的群众基础，与老师的关系有所降低。";
                break;
            case 2:
                talk = attackCandidate.name + "通过自我宣传，增加了一定的品德表率，同学们略微有些反感。";
                break;
            case 3:
                talk = attackCandidate.name + "通过亲近老师，增加了一定的师生关系，品德表率形象有所影响。";
                break;
            case 4:
                talk = attackCandidate.name + "对" + defenderCandidate.name + "进行了道德声讨！对方品德表率值下降了，自身也受到了影响。";
                break;
            case 5:
                talk = attackCandidate.name + "私下跟老师报告了" + defenderCandidate.name + "的问题，老师开始疏远他，并开始亲近" + attackCandidate.name + "。";
                break;
            case 6:
                talk = attackCandidate.name + "发动同学开始孤立" + defenderCandidate.name + "，对方群众基础有所动摇！而" + attackCandidate.name + "的道德品质也被质疑。";
                break;
            case 7:
                talk = attackCandidate.name + "与" + defenderCandidate.name + "结盟，双方群众基础都有所增加！同时也都被老师疏远了！";
                break;
        }
        talk += moreTalk;
        mText.text = string.Empty;
        // Tweening toward an empty string for four seconds only delays the message; the mask takes
        // clicks after the text appears, which gates the next turn.
        mText.DOText(string.Empty, 4)
            .OnComplete(()=> {
                mText.DOText(talk, 0.1f).OnComplete(() => {
                    mask.GetComponent<Image>().raycastTarget = true;
                });
            });
    }

    //结局 process给的过程
    private void end_process() {
        // The >= test sends ties to the later seat: rates 40, 20, 40 select seat 2, the player.
        this.winnerCandidate = new candidate();
        float max_rate = 0;
        foreach(candidate c in playerCandidate)
        {
            if (c.rate >= max_rate)
            {
                this.winnerCandidate = c;
                max_rate = c.rate;
            }

        }
    }
    public void end() {
        this.end_process();
        // The results panel is parented under this object, so it is destroyed together with it
        // after the closing dialogue.
        GameObject endPanel = UnityEngine.GameObject.Instantiate(PanelEnd, this.transform);
        for (int i = 0; i < 3; i++)
        {
            this.panel_end_init(playerCandidate[i], endPanel.transform.Find("player" + (i + 1)).gameObject);
        }
        this.panel.gameObject.SetActive(false);
        chat_manager.InstanceChatManager.start_chat(30101, 0, 0, delegate
        {
            this.end_result();
            Destroy(this.gameObject);
        }, "这次班干部选举的结果很明显，我们给" + this.winnerCandidate.name + "掌声鼓励下！");
    }

    public void end_result()
    {
        // The reward applies only when the player's seat won; wisdom grows with Round_current,
        // e.g. 20 × 3 = 60 in round 3.
        if (this.winnerCandidate == this.playerCandidate[2])
        {
            player_data.Player_data_instance.Wisdom += 20 * player_data.Player_data_instance.Round_current;
            TipsManager.instance.AddTips("竞选班干部成功，获得了悟性" + (20 * player_data.Player_data_instance.Round_current), 1);
            global_data.InstanceGlobalData.SetAchievement("Class cadre");
            MessageCenter.sendMessage("refresh_ui_data", null);
        }
    }

    public void panel_end_init(candidate thisCandidate, GameObject playerGameObject)
    {
        playerGameObject.transform.Find("name").GetComponent<Text>().text = thisCandidate.name;
        playerGameObject.transform.Find("head").GetComponent<Image>().sprite =
            Resources.Load("UI/candidate/" + thisCandidate.head, typeof(Sprite)) as Sprite;
        rate_for_zheng(thisCandidate.rate, playerGameObject.transform.Find("list").gameObject);
        // Candidates other than the winner hide the sheng object.
        if ( (thisCandidate ==this.winnerCandidate)==false)
            playerGameObject.transform.Find("sheng").gameObject.SetActive(false);
    }
    public void rate_for_zheng(float rate, GameObject listGameObject) {
        // One full icon for each 5 points of rate plus one partial icon for the remainder: 33
        // gives six full icons and remainder 3, shown as canzheng2; 30 gives six and no partial
        // icon.
        int zheng_num = Mathf.RoundToInt(Mathf.Floor(rate / 5));
        int left_rate = Mathf.RoundToInt(rate % 5);
        print(zheng_num + "   " + left_rate);
        for (int i = 0; i < zheng_num; i++)
        {
            string thisImg = syvenex_lib.randomItem_inList<string>(ZhengList);
            GameObject zheng = Instantiate(ZhengGameObject, listGameObject.transform);
            zheng.transform.GetComponent<Image>().sprite =
                Resources.Load("UI/candidate/" + thisImg, typeof(Sprite)) as Sprite;
        }
        // A remainder of 1 or 2 adds canzheng1.
        if (left_rate < 3 && left_rate > 0) {
            
            GameObject zheng = Instantiate(ZhengGameObject, listGameObject.transform);
            zheng.transform.GetComponent<Image>().sprite =
                Resources.Load("UI/candidate/" + "canzheng1", typeof(Sprite)) as Sprite;
            
        }
        // A remainder from 3 up to 5 adds canzheng2.
        if (left_rate >= 3 & left_rate< 6) {
            GameObject zheng = Instantiate(ZhengGameObject, listGameObject.transform);
            zheng.transform.GetComponent<Image>().sprite =
                Resources.Load("UI/candidate/" + "canzheng2", typeof(Sprite)) as Sprite;
                 
        }
        if (left_rate >= 6)
        {
            GameObject zheng = Instantiate(ZhengGameObject, listGameObject.transform);
            zheng.transform.GetComponent<Image>().sprite =
                Resources.Load("UI/candidate/" + "canzheng3", typeof(Sprite)) as Sprite;
        }
    }

}
