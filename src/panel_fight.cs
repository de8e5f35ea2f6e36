/*
 * Runs one turn-based "face" duel between the player and a monster read from the facefight table.
 * Start fills the fallback lines and calls init_fight, which plays an intro Spine animation; its
 * Complete callback builds the HP bars and starts round 0 with monster_attack. Each round is a
 * chain of tween callbacks: monster_attack lowers Hp_self and hands over to my_turn, my_turn
 * spawns choice buttons, and choose_attack lowers Hp_monster, advances Current_round and calls
 * monster_attack again. is_finish and roundover end the duel on zero HP or after five rounds,
 * change the player's Face by the HP difference and destroy the panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class panel_fight : MonoBehaviour
{
    /// <summary>
    /// Holds the intro prefab until init_fight replaces it with the instantiated copy parented to
    /// this panel.
    /// </summary>
    public GameObject SpineintroGameObject;
    private Spine.Unity.SkeletonGraphic mSkeletonGraphic;
    public GameObject fight_speak_monster;
    public GameObject fight_speak_self;
    public GameObject ChooseGameObject;
    public GameObject BgGameObject;

    public GameObject text_hp_me;
    public GameObject text_hp_monster;

    /// <summary>
    /// Lines for a turn with no trick left; Start rebuilds this list, so values set in the
    /// Inspector are discarded.
    /// </summary>
    public List<string> no_trick_dialogue;
    public Sprite MefaceSprite;
    /// <summary>
    /// Indexed by face, the same index used for the MonsterdiglogueList bubble sprites.
    /// </summary>
    public List<Sprite> MonsterFaceSprites;

    public List<Sprite> MonsterdiglogueList;

    /// <summary>
    /// Tricks the player can still use, set by panel_fight_choose before Start; choose_attack
    /// removes each trick once used, so no trick is offered twice in one duel.
    /// </summary>
    public List<trick> finalList;

    public Text RoundText;

    /// <summary>
    /// Set by the creating panel before Start runs; init_fight reads the monster row with it.
    /// </summary>
    public int fight_id;
    public string name;
    /// <summary>
    /// Names the intro Spine animation that init_fight plays.
    /// </summary>
    public string scene;
    public int hp;
    public string head;
    public int level;
    /// <summary>
    /// Index into MonsterFaceSprites and MonsterdiglogueList.
    /// </summary>
    public int face;
    public string intro;


    public int round;

    /// <summary>
    /// The player's HP on a fixed scale of 100; the setter refreshes the label, so assign through
    /// this property when the label must update.
    /// </summary>
    public int Hp_self
    {
        get
        {
            return hp_self;
        }
        set
        {
            hp_self = value;
            if (text_hp_me != null)
            {
                text_hp_me.GetComponent<Text>().text = "HP:" + hp_self + "/100";
            }
        }
    }
    /// <summary>
    /// The setter redraws the label against hp_monster_max, so that field must already be set, as
    /// Init does, before the first assignment.
    /// </summary>
    public int Hp_monster
    {
        get
        {
            return hp_monster;
        }
        set
        {
            hp_monster = value;
            if (text_hp_monster != null)
            {
                text_hp_monster.GetComponent<Text>().text = "HP:" + hp_monster + "/"+hp_monster_max;
            }
        }
    }
    private int hp_self;
    private int hp_monster;
    /// <summary>
    /// Comes from the same hp column as hp; it is the denominator for the label and the monster
    /// slider.
    /// </summary>
    public int hp_monster_max;



    /// <summary>
    /// Filled from value1..value5 and desc1..desc5; monster_attack indexes these by round, so rounds
    /// 0 to 4 are valid.
    /// </summary>
    public int[] value = new int[5];
    public string[] desc = new string[5];
    public List<string> DescArrayList;
    public List<int> ValueArrayList;

    private Slider meSlider;
    private Slider monsterSlider;
    public bool can_continue;
    /// <summary>
    /// Counts finished player turns; monster_attack uses it as the index into value and desc, and
    /// the duel ends when it reaches 5.
    /// </summary>
    private int current_round;
    public int Current_round
    {
        get
        {
            return current_round;
        }
        // The label shows the rounds left after the new one. With value 2, it reads "剩余2回合".
        set
        {
            if (RoundText == null)
            {
                RoundText = transform.Find("RoundText").GetComponent<Text>();
            }
            RoundText.text = "剩余" + (4 - value) + "回合";
            current_round = value;
        }
    }
    /// <summary>
    /// Caches the sliders before Start, so they exist when the intro's Complete callback and the
    /// attack tweens use them.
    /// </summary>
    private void Awake()
    {
        meSlider = transform.Find("Panel/Slider_me").GetComponent<Slider>();

        monsterSlider = transform.Find("Panel/Slider_monster").GetComponent<Slider>();
    }

    private CanvasGroup canvasgroup;
    // Use this for initialization
    void Start()
    {
        canvasgroup = GetComponent<CanvasGroup>();
        no_trick_dialogue = new List<string>();

        RoundText = transform.Find("RoundText").GetComponent<Text>();
        // Stays blank until the intro's Complete callback writes the rounds left.
        RoundText.text = string.Empty;
        no_trick_dialogue.Add("哟，真是厉害啊！");
        no_trick_dialogue.Add("真羡慕啊！");
        no_trick_dialogue.Add("哎，看看我们家孩子，可真是不行");
        no_trick_dialogue.Add("人比人，真是不一样啊");

        no_trick_dialogue.Add("没办法，我孩子随我，认命了！");
        no_trick_dialogue.Add("我孩子是干啥啥不行，吃啥啥不剩啊！");

        no_trick_dialogue.Add("要想生活过得去，孩子还得靠教育！");
        no_trick_dialogue.Add("啊！今天天气真好啊！");
        no_trick_dialogue.Add("吴老二家孩子，也这样。");
        no_trick_dialogue.Add("您说的都对！我服！");

        // init_fight needs fight_id, which the creating panel sets between Instantiate and this
        // Start.
        init_fight();
        print(hp_monster_max);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// True only in the frame a key or mouse button goes down, so it must be polled every frame.
    /// </summary>
    public bool is_continue()
    {
        if (Input.anyKeyDown)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Copies one facefight row into the fields; value1..value5 become the monster's damage per
    /// round and desc1..desc5 its lines.
    /// </summary>
    void Init(int id)
    {
        XmlData fightData = ReadXml.GetData("facefight", id);
        fight_id = id;
        name = fightData.GetString("name");
        level = fightData.GetInt("level");
        hp = fightData.GetInt("hp");
        hp_monster_max = fightData.GetInt("hp");
        print(hp_monster_max);
        face = fightData.GetInt("face");
        head = fightData.GetString("head");
        scene = fightData.GetString("scene");
        intro = fightData.GetString("intro").ToString();
        for (int i = 1; i <= 5; i++)
        {
            value[i - 1] = fightData.GetInt("value" + i);
            desc[i - 1] = fightData.GetString("desc" + i);
        }
    }

    /// <summary>
    /// Index 0 is the player's side and 1 the monster's, matching the index argument of
    /// PlayAttackAnim.
    /// </summary>
    Spine.Unity.SkeletonGraphic[] attackSkeletons = new Spine.Unity.SkeletonGraphic[2];
    // 掉血的白板
    Image[] attackImages = new Image[2];

    /// <summary>
    /// Everything after SetAnimation waits for the intro to finish through the Complete callbacks,
    /// while the setup after them runs at once, so attackSkeletons and attackImages are filled
    /// before the first monster_attack.
    /// </summary>
    public void init_fight()
    {
        Init(fight_id);
        // The fight panel stays hidden while the intro plays.
        transform.Find("Panel").gameObject.SetActive(false);

        audio_manager.InstanceAudioManager.PlayBGM("battle", false);
        // Replaces the prefab reference with the live copy, which the later lines and the
        // callbacks use.
        SpineintroGameObject = Instantiate(SpineintroGameObject, transform.position, Quaternion.identity, transform);

        SpineintroGameObject.transform.SetSiblingIndex(1);
        // Keeps the background Image at the back so the intro draws above it.
        transform.Find("Image").transform.SetAsFirstSibling();
        mSkeletonGraphic = SpineintroGameObject.GetComponent<Spine.Unity.SkeletonGraphic>();
        mSkeletonGraphic.Skeleton.SetToSetupPose();
        // Runs when the intro track completes: slides both portraits in, reveals the panel, sets
        // HP and fills both bars from 0 to 1 before the first attack.
        mSkeletonGraphic.AnimationState.Complete +=
            delegate (Spine.TrackEntry trackEntry)
            {
                GameObject selfFace = new GameObject();
                selfFace.transform.SetParent(gameObject.transform);
                selfFace.AddComponent<Image>();
                selfFace.GetComponent<Image>().sprite = MefaceSprite;
                // Starts the portraits off-screen to the left and right in world coordinates, then
                // tweens their local X to -400 and 400 over half a second.
                selfFace.transform.position = new Vector3(-1200, 540, 0);
                selfFace.transform.DOLocalMoveX(-400, 0.5f);

                GameObject monsterFace = new GameObject();
                monsterFace.transform.SetParent(gameObject.transform);
                monsterFace.AddComponent<Image>();
                // face must be a valid index into MonsterFaceSprites.
                monsterFace.GetComponent<Image>().sprite = MonsterFaceSprites[face];
                monsterFace.transform.position = new Vector3(2200, 540, 0);
                monsterFace.transform.DOLocalMoveX(400, 0.5f);

                transform.Find("Panel").gameObject.SetActive(true);

                GameObject img_me = transform.Find("Panel").Find("Image_me").gameObject;
                img_me.SetActive(false);
                GameObject img_monster = transform.Find("Panel").Find("Image_monster").gameObject;
                img_monster.SetActive(false);

                meSlider.gameObject.SetActive(false);
                monsterSlider.gameObject.SetActive(false);

                GameObject monster_Text = transform.Find("Panel").Find("Text_monster").gameObject;
                monster_Text.SetActive(false);

                GameObject me_Text = transform.Find("Panel").Find("Text_me").gameObject;
                me_Text.SetActive(false);

                // The player always starts at 100; the monster starts at its table hp.
                Hp_self = 100;
                Hp_monster = hp;
                me_Text.SetActive(true);

                monster_Text.GetComponent<Text>().text = name + " Lv." + level;
                monster_Text.SetActive(true);

                img_me.SetActive(true);
                img_me.GetComponent<Image>().sprite = MefaceSprite;
                Tween meShake = img_me.transform.DOShakeScale(0.2f, new Vector3(1.1f, 1.1f, 0.0f));

                img_monster.SetActive(true);
                // The monster's small portrait is loaded by the head name from
                // Resources/UI/headSculpture.
                img_monster.GetComponent<Image>().sprite = Resources.Load("UI/headSculpture/" + head, typeof(Sprite)) as Sprite;
                print("face head is:" + face);
                Tween monsterShake = img_monster.transform.DOShakeScale(0.2f, new Vector3(1.1f, 1.1f, 0.0f));

                meSlider.gameObject.SetActive(true);
                monsterSlider.gameObject.SetActive(true);

                Hp_monster = hp;
                // The bars fill as an entrance effect; later they follow HP as fractions.
                meSlider.value = 0;
                monsterSlider.value = 0;
                meSlider.DOValue(1, 2.0f);
                // Only the monster bar's completion starts round 0, two seconds after the bars
                // appear.
                monsterSlider.DOValue(1, 2.0f).OnComplete(delegate ()
                {

                    // Writes the label directly, since the Current_round setter is not called
                    // until the first player turn; with current_round 0 it reads 剩余4回合.
                    RoundText.text = "剩余" + (4 - current_round) + "回合";

                    monster_attack(Current_round);
                });

            };

        mSkeletonGraphic.AnimationState.SetAnimation(0, scene, false).OnEnd();

        // A second Complete handler shows the round label when the intro finishes.
        mSkeletonGraphic.AnimationState.Complete +=
        delegate (Spine.TrackEntry trackEntry)
        {
            RoundText.gameObject.SetActive(true);

        };
        SpineintroGameObject.transform.SetSiblingIndex(1);

        attackSkeletons[0] = transform.Find("Panel/Image_me/Spine").GetComponent<Spine.Unity.SkeletonGraphic>();
        attackSkeletons[1] = transform.Find("Panel/Image_monster/Spine").GetComponent<Spine.Unity.SkeletonGraphic>();
        for (int i = 0; i < 2; ++i)
        {
            attackImages[i] = attackSkeletons[i].transform.parent.Find("Image_White").GetComponent<Image>();
        }


    }

    /// <summary>
    /// Plays the hit effect on one side: its Spine runs "animation" once and hides itself when
    /// done, while the white overlay fades out over 0.3s, plays the hit sound, flashes to 0.8 alpha
    /// and fades back, 0.7s in all.
    /// </summary>
    void PlayAttackAnim(int index)
    {
        attackSkeletons[index].gameObject.SetActive(true);
        lzhspine.change_anim_ui(attackSkeletons[index], attackSkeletons[index].skeletonDataAsset, "animation", false, delegate ()
        {
            attackSkeletons[index].gameObject.SetActive(false);
        });

        var seq = DOTween.Sequence();
        seq.Append(attackImages[index].DOFade(0, 0.3f)
                .OnComplete(() =>
                {
                    audio_manager.InstanceAudioManager.PlayAudio("hit");
                })
        );
        seq.Append(attackImages[index].DOFade(0.8f, 0.2f));
        seq.Append(attackImages[index].DOFade(0, 0.2f));
        seq.Play();
    }

    /// <summary>
    /// One monster turn for a round from 0 to 4: types the monster's line over 2s, applies
    /// value[round] damage to the player, shakes the portrait, lowers the bar, then checks for an
    /// end and passes the turn.
    /// </summary>
    public void monster_attack(int round)
    {
        GameObject cur_monster_speak = Instantiate(fight_speak_monster, transform.Find("Panel"), false);
        // The bubble sprite follows the same face index as the portrait.
        cur_monster_speak.GetComponent<Image>().sprite = MonsterdiglogueList[face];
        cur_monster_speak.transform.Find("Text").GetComponent<Text>().text = string.Empty;


        string strWithNewLine = desc[round].Replace("\\n", "\n");//目的是为了出现换行


        var seq = DOTween.Sequence();
        // Damage is worked out before the tweens run, so every callback sees the same result; with
        // Hp_self 100 and value 30 it is 70, and a value of 120 clamps to 0.
        int hpAfter = Hp_self - value[round];
        hpAfter = Mathf.Max(0, hpAfter);
        seq.Append(cur_monster_speak.transform.Find("Text").GetComponent<Text>().DOText(strWithNewLine, 2.0f)
            .OnComplete(() =>
            {
                PlayAttackAnim(0);
                // HP and its label change only when the line has finished typing, together with
                // the hit effect.
                Hp_self = hpAfter;
            })
        );
        seq.Append(transform.Find("Panel/Image_me").DOShakePosition(0.5f, new Vector3(0, 20, 0)));
        // 血量条降低
        seq.Append(meSlider.DOValue(hpAfter / 100.0f, 1.0f)
            .OnComplete(() =>
            {
                // is_finish may destroy this panel; the player's turn comes only while the
                // player still has HP.
                is_finish();
                if (Hp_self > 0) my_turn();
            })
        );

        seq.Play();
    }

    /// <summary>
    /// Shows at most three choice buttons under list, taken from the front of finalList; with no
    /// tricks left a single placeholder with id 0 is shown.
    /// </summary>
    public void my_turn()
    {
        print("我方选择：" + round);
        List<int> trickIds = new List<int>();

        if (finalList.Count > 0)
        {
            // Takes the first three in list order, so the offer changes only as used tricks are
            // removed.
            foreach (trick offered in finalList)
            {
                if (trickIds.Count < 3)
                {
                    trickIds.Add(offered.id);
                }
            }
        }
        else
        {
            trickIds.Add(0);
        }

        foreach (int trickId in trickIds)
        {

            GameObject chooseObj = Instantiate(ChooseGameObject, gameObject.transform.Find("list").transform.position, Quaternion.identity, gameObject.transform.Find("list").transform);
            // Id 0 is the no-trick placeholder with zero damage; choose_attack answers it with a
            // fallback line.
            if (trickId == 0)
            {
                chooseObj.transform.Find("Text").GetComponent<Text>().text = string.Empty;
                chooseObj.transform.Find("Text").GetComponent<Text>().DOText("无可奈何", 0);
                chooseObj.transform.Find("value").GetComponent<Text>().text = 0.ToString();
                chooseObj.name = trickId.ToString();
            }
            else
            {
                chooseObj.transform.Find("Text").GetComponent<Text>().text = string.Empty;
                // Name and attack are read from the trick table by id, not from the trick objects
                // in finalList.
                chooseObj.transform.Find("Text").GetComponent<Text>().text = ReadXml.GetData("trick", trickId).GetString("name");
                chooseObj.transform.Find("value").GetComponent<Text>().text = ReadXml.GetData("trick", trickId).GetString("attack");
                chooseObj.name = trickId.ToString();
            }
            chooseObj.AddComponent<Button>();
            chooseObj.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    // The id is read back from the object name, where it is stored as text.
                    choose_attack(int.Parse(chooseObj.name));
                }
                );
        }

    }
    //选择特长发动攻击
    public void choose_attack(int id)
    {
        trick the_trick = new trick();
        int index = 0;
        // Finds the chosen trick's position; with duplicate ids the last match is the one removed.
        for (int i = 0; i < finalList.Count; i++)
        {
            if (finalList[i].id == id)
            {
                index = i;
            }
        }
        // The placeholder id 0 appears only when finalList is empty, so that case reaches Clear
        // and nothing is removed.
        if (finalList.Count > 0)
        {
            finalList.RemoveAt(index);
        }
        else
        {
            finalList.Clear();
        }
        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // removes every choice button.
        for (int i = 0; i < transform.Find("list").transform.childCount; i++)
        {
            Destroy(transform.Find("list").transform.GetChild(i).gameObject);
        }
        GameObject cur_my_speak = Instantiate(fight_speak_self, transform.Find("Panel"), false);
        cur_my_speak.transform.Find("Text").GetComponent<Text>().text = string.Empty;
        print(id);
        XmlData trickData = new XmlData();


        int index_noTrick_dialogue = 0;
        string strWithNewLine = string.Empty;
        // Id 0 picks a random fallback line from no_trick_dialogue and deals no damage.
        if (id == 0)
        {
            index_noTrick_dialogue = UnityEngine.Random.Range(0, no_trick_dialogue.Count);
            strWithNewLine = no_trick_dialogue[index_noTrick_dialogue] + "\n" + "<color=#d22f00>#没有拿得出手的特长了#</color>".Replace("\\n", "\n");//目的是为了出现换行
        }
        else
        {
            trickData = ReadXml.GetData("trick", id);
            strWithNewLine = trickData.GetString("trick_dialogue") + "\n\n" + "<color=#d22f00>" + "#" + "炫耀特长：".Replace("\\n", "\n") + trickData.GetString("name") + "#" + "</color>";
        }


        cur_my_speak.transform.Find("Text").GetComponent<Text>().DOText(strWithNewLine, 2.0f).OnComplete
            (
            delegate ()
            {
                // Damage comes from the trick table's attack column; the placeholder skips it.
                if (id != 0)
                {
                    Hp_monster -= trickData.GetInt("attack");
                }


                Hp_monster = Mathf.Max(0, Hp_monster);
                // Slider target is a fraction of the max, rounded up to whole percents, so 33 HP
                // of 70 gives CeilToInt(47.14) = 48, then 0.48.
                float targetValue = Mathf.CeilToInt(100f * Hp_monster / hp_monster_max) / 100.0f;

                var seq = DOTween.Sequence();
                seq.Append(monsterSlider.DOValue(targetValue, 1.0f));
                // This scale tween to Vector3.one acts as a half-second step after the bar moves
                // and before the next round.
                seq.Append(transform.DOScale(Vector3.one, 0.5f)
                    .OnComplete(delegate ()
                    {
                        Destroy(cur_my_speak);
                        // The round advances before is_finish, so roundover sees 5 after the fifth
                        // player turn.
                        Current_round += 1;
                        is_finish();
                        // The next monster turn comes only while rounds remain and the monster has
                        // HP left.
                        if (current_round < 5 && Hp_monster > 0) monster_attack(Current_round);
                    })
                );
                seq.Play();


                // The monster's hit effect starts together with the bar tween, not after it.
                if (id != 0)
                {
                    // 怪物被打特效
                    PlayAttackAnim(1);
                    transform.Find("Panel/Image_monster").gameObject.transform.DOShakePosition(0.5f, new Vector3(0, 20, 0));
                }
            });
    }
    // 判定是否结局游戏
    public void is_finish()
    {
        if (Hp_self <= 0)
        {
            emailbox.InstanceEmailbox.Addemail("气势完全被压下去了，让父母很没面子！");

            TipsManager.instance.AddTips("气势完全被压下去了，让父母很没面子！", 1);

            GameObject.Destroy(gameObject);
        }

        if (Hp_monster <= 0)
        {
            emailbox.InstanceEmailbox.Addemail("对方完全被你们一家的逼格镇住了！大有面子！");

            TipsManager.instance.AddTips("对方完全被你们一家的逼格镇住了！大有面子！", 2);

            // Face gains the HP difference; winning with 60 HP left against 0 adds 60.
            player_data.Player_data_instance.Face += (Hp_self - Hp_monster);
            MessageCenter.sendMessage("refresh_ui_data");
            GameObject.Destroy(gameObject);
            // The fight is over, so roundover must not count the Face change a second time.
            return;
        }

        roundover();
    }

    //回合是否结束，继续游戏
    public void roundover()
    {
        // Acts only after the fifth player turn; earlier calls do nothing.
        if (current_round >= 5)
        {
            // Face changes by the HP difference whether it is positive or negative; 40 against 70
            // subtracts 30.
            player_data.Player_data_instance.Face += (Hp_self - Hp_monster);
            MessageCenter.sendMessage("refresh_ui_data");
            // A tie goes to the reward branch.
            if (Hp_self < Hp_monster)
            {
                TipsManager.instance.AddTips("一番唇枪舌剑，对方略胜一筹！", 1);


                emailbox.InstanceEmailbox.Addemail("这波面子对战结束后，我方面子" + (Hp_self - Hp_monster));

                GameObject.Destroy(gameObject);
            }
            else
            {
                // The reward panel shows the HP difference as the face gained.
                UIManager.instance.ShowRewardPanel("看来对方也不过如此", Hp_self - Hp_monster, "face");

                GameObject.Destroy(gameObject);
            }

            audio_manager.InstanceAudioManager.PlayMainBGM();
        }

    }
}
