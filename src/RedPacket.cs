/*
 * Runs a timed two-round red-packet tug minigame inside a Spine-animated UI panel. Start and
 * ShowPanel play an intro and a banner animation. Init loads one monster's band, attack strength
 * and reward from XML. Next starts the packet animation, and its Complete event sets isStart so
 * Update begins. Each frame Update lowers the hidden Slider_value, applies random attacks and tap
 * boosts, and tweens the visible slider toward it, while CheckValue records whether the value is
 * inside, below or above the band. When time runs out or the value reaches 0 or 1, the Complete
 * handlers are swapped so OnResult, ResultAnim and OnClose show the outcome and then either start
 * the second monster or destroy the panel.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;

public class RedPacket : MonoBehaviour
{
    /// <summary>
    /// Outcome of a round, taken from where Slider_value sits: inside the band, below min_value, or
    /// above max_value. GetMoney is the enum default, so result holds it before the first
    /// CheckValue.
    /// </summary>
    private enum Result
    {
        GetMoney,
        MomGet,
        MonsterGet,
    }

    /// <summary>
    /// The on-screen slider; its value trails Slider_value through a 0.2 second DOValue tween that
    /// Update restarts every frame.
    /// </summary>
    private Slider mySlider;
    /// <summary>
    /// Logical position changed by taps, decay and attacks; the result, the handle sprite and the
    /// end-of-bar check read this value, not mySlider.value.
    /// </summary>
    private float Slider_value;
    /// <summary>
    /// Amount added per tap; Init sets it to 0.05 and decline pulls any higher value back down to
    /// 0.05.
    /// </summary>
    private float Slider_add_base;
    /// <summary>
    /// Growth of the tap step; Init sets it to 0.06 and each tap raises it further.
    /// </summary>
    private float Slider_add_speed;
    private float Slider_value_reduce;
    private float min_value, max_value, attack_value;

    private SkeletonGraphic redPacketSpine;
    private SkeletonGraphic openPanelSpine;
    private SkeletonGraphic openHengFuSpine;

    private Transform bg;
    private Transform couplet;
    private float sliderWidth;
    private RectTransform rightRange;
    private Text timeText;
    private Image handle;
    private Text talkMe;
    private Text talkOther;
    private Text coupletLeft;
    private Text coupletRight;
    private GameObject mask;

    /// <summary>
    /// Countdown to the next random attack: 5 seconds after Init, then a random 0.8 to 2 seconds.
    /// </summary>
    private float attackTime;
    private float allTime;
    /// <summary>
    /// Countdown between talk lines, reset to 2 seconds whenever a line is shown.
    /// </summary>
    private float talkTime;
    /// <summary>
    /// Gates Update: StartComplete sets it and check_result clears it.
    /// </summary>
    private bool isStart;
    private int money;

    private Result result;
    private XmlList monster;
    private XmlList talk;
    /// <summary>
    /// Opening chat id of the current monster, filled by Init.
    /// </summary>
    private int openChatId;
    /// <summary>
    /// Counts Init calls; OnClose starts another monster only while this is below 2, so the panel
    /// runs two rounds.
    /// </summary>
    private int monsterNum;

    private Sprite inside;
    private Sprite outside;
    /// <summary>
    /// Ids of talk rows whose type is 1 and 2; CheckValue picks from them at random.
    /// </summary>
    private List<int> talkTypeSelf;
    private List<int> talkTypeOther;

    /// <summary>
    /// Held in a field so the lambda can remove itself from the Complete event after running once.
    /// </summary>
    private Spine.AnimationState.TrackEntryDelegate showResult;
    /// <summary>
    /// Reward panel from a winning round, destroyed in OnClose before the next monster starts.
    /// </summary>
    private GameObject rewardPanel;

    /// <summary>
    /// Caches child objects by path and loads the XML tables and handle sprites; if a child is
    /// renamed, Find returns null and the chained GetComponent call throws.
    /// </summary>
    private void Awake()
    {
        bg = transform.Find("Image_Bg");
        mask = transform.Find("Image_Mask").gameObject;
        couplet = transform.Find("Couplet");
        mySlider = bg.Find("Slider").GetComponent<Slider>();
        redPacketSpine = transform.Find("Spine_RedPacket").GetComponent<SkeletonGraphic>();
        openPanelSpine = transform.Find("Spine_OpenPanel").GetComponent<SkeletonGraphic>();
        openHengFuSpine = transform.Find("Spine_OpenHengFu").GetComponent<SkeletonGraphic>();
        // Width of the fill area, read once; Init uses it to size and place the band marker.
        sliderWidth = mySlider.transform.Find("Fill Area").GetComponent<RectTransform>().sizeDelta.x;
        rightRange = mySlider.transform.Find("Fill Area/Image_RightRange").GetComponent<RectTransform>();
        timeText = bg.Find("Image_TimeBg/Text_Time").GetComponent<Text>();
        handle = mySlider.transform.Find("Handle Slide Area/Handle").GetComponent<Image>();
        monster = ReadXml.GetList("RedPacket_monster");
        talk = ReadXml.GetList("RedPacket_talk");
        talkMe = bg.Find("Image_TalkMe/Text_TalkMe").GetComponent<Text>();
        talkOther = bg.Find("Image_TalkOther/Text_TalkOther").GetComponent<Text>();
        coupletLeft = couplet.Find("Text_Left").GetComponent<Text>();
        coupletRight = couplet.Find("Text_Right").GetComponent<Text>();
        inside = Resources.Load("UI/red_packet/red_packet_inside", typeof(Sprite)) as Sprite;
        outside = Resources.Load("UI/red_packet/red_packet_out", typeof(Sprite)) as Sprite;
        talkTypeSelf = ReadXml.GetIDList("RedPacket_talk", "type", "1");
        talkTypeOther = ReadXml.GetIDList("RedPacket_talk", "type", "2");
    }

    // Start is called before the first frame update
    private void Start()
    {
        // The first time, id 20001 is added to the record so chat 71001 plays once and the panel
        // opens from its callback; later runs open the panel directly.
        if (!record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(20001)) {
            record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(20001);
            chat_manager.InstanceChatManager.start_chat(71001, 0, 0, () => { 
                    ShowPanel(); 
            });
        } else {
            ShowPanel();
        }
    }

    private void ShowPanel()
    {
            openHengFuSpine.gameObject.SetActive(true);
            mask.SetActive(true);
            // This is subscribed before Init. Init fills openChatId, which HengFuComplete then
            // uses to pick the opening chat.
            openHengFuSpine.AnimationState.Complete += HengFuComplete;
            // The first monster is a random row of type 1; the second, started from OnClose, is a
            // random row of type 2.
            Init(ReadXml.GetRandomID("RedPacket_monster", "type", "1"));
    }

    /// <summary>
    /// Runs when the banner animation completes. It removes the banner, shows the panel animation
    /// and scales the panel to 1 over 0.5 s, then shows the board and plays the monster's opening
    /// chat, whose end calls Next to start the round.
    /// </summary>
    private void HengFuComplete(TrackEntry trackEntry)
    {
        Destroy(openHengFuSpine.gameObject);
        openPanelSpine.gameObject.SetActive(true);
        transform.DOScale(1, 0.5f).OnComplete(() =>
        {
            bg.gameObject.SetActive(true);
            couplet.gameObject.SetActive(true);
            chat_manager.InstanceChatManager.start_chat(openChatId, 0, 0, () =>
            {
                Next();
            });
        });
    }

    /// <summary>
    /// Stays subscribed from Next until check_result. It therefore runs after the start animation
    /// and again after each play animation, picking play1 with 80% odds or play2 each time, so the
    /// packet keeps animating until the round ends.
    /// </summary>
    private void StartComplete(TrackEntry trackEntry)
    {
        isStart = true;
        string anim = NumbercialDesigner.probability(80) ? "play1" : "play2";
        redPacketSpine.AnimationState.SetAnimation(0, anim, false);
    }

    /// <summary>
    /// Resets the round and loads the band, attack strength, money, opening chat and couplet texts
    /// for monster id. The timer, talk timer, attack timer and slider go back to 15, 2, 5 and 0.5.
    /// </summary>
    public void Init(int id)
    {
        monsterNum++;
        allTime = 15;
        talkTime = 2;
        attackTime = 5;
        Slider_value = 0.5f;
        Slider_add_base = 0.05f;
        Slider_add_speed = 0.06f;
        XmlData monsterData = monster.Get(id);
        min_value = monsterData.GetFloat("min_value");
        max_value = monsterData.GetFloat("max_value");
        attack_value = monsterData.GetFloat("attack_value");
        money = monsterData.GetInt("money");
        openChatId = monsterData.GetInt("open_talk");
        timeText.text = allTime.ToString();
        coupletLeft.text = monsterData.GetString("couplet_left");
        coupletRight.text = monsterData.GetString("couplet_right");
        // The band marker's width is the band's share of the fill area. Its centre is min_value's
        // offset from the middle of the bar plus half that width. With sliderWidth 400, min 0.4
        // and max 0.6, the width is 80 and the centre is (0.4-0.5)*400+40 = 0.
        rightRange.sizeDelta = new Vector2(sliderWidth * (max_value - min_value), rightRange.sizeDelta.y);
        float bandCenter = (min_value - 0.5f) * sliderWidth + 0.5f * rightRange.sizeDelta.x;
        rightRange.transform.localPosition = new Vector3(bandCenter, 0, 0);
        mySlider.value = Slider_value;
        // Sets the handle sprite and result for the starting value 0.5 before the round begins.
        CheckValue();
    }

    /// <summary>
    /// Per-frame check that shows talk lines, picks the handle sprite and result from Slider_value,
    /// and ends the round when the value reaches 0 or 1.
    /// </summary>
    private void CheckValue()
    {
        talkTime -= Time.deltaTime;
        // A line is chosen only after talkTime runs out, while the last recorded result is
        // GetMoney and the displayed slider lies outside the band. Inside the band talkTime is not
        // reset, so the check repeats every frame.
        if (talkTime <= 0 && result == Result.GetMoney)
        {
            if (mySlider.value >= min_value && mySlider.value <= max_value)
            {

            }
            else if (mySlider.value < min_value)
            {
                talkTime = 2;
                // Even odds between a self line in talkMe and another line in talkOther.
                if (NumbercialDesigner.probability(50))
                {
                    talkMe.text = talk.Get(talkTypeSelf[Random.Range(0, talkTypeSelf.Count)]).GetString("name");
                }
                else
                {
                    talkOther.text = talk.Get(talkTypeOther[Random.Range(0, talkTypeOther.Count)]).GetString("name");
                }
            }
            else if(mySlider.value > max_value)
            {
                talkTime = 2;
                if (NumbercialDesigner.probability(50))
                {
                    talkMe.text = talk.Get(talkTypeSelf[Random.Range(0, talkTypeSelf.Count)]).GetString("name");
                }
                else
                {
                    talkOther.text = talk.Get(talkTypeOther[Random.Range(0, talkTypeOther.Count)]).GetString("name");
                }
            }
        }
        // Uses the inside sprite while the value is within the band, both ends included, and the
        // outside sprite otherwise.
        handle.sprite = (Slider_value >= min_value && Slider_value <= max_value) ? inside : outside;
        if (Slider_value >= min_value && Slider_value <= max_value)
        {
            result = Result.GetMoney;
        }
        else
        {
            if (Slider_value < min_value)
            {
                result = Result.MomGet;
            }
            else
            {
                result = Result.MonsterGet;
            }
        }

        // Reaching either end of the bar ends the round at once with the result set just above;
        // for example, 0 gives MomGet whenever min_value is above 0.
        if (Slider_value <= 0 || Slider_value >= 1)
        {
            check_result();
        }
    }

    /// <summary>
    /// Stops Update and swaps the Complete handler, so the result plays when the current play
    /// animation finishes instead of another play animation starting.
    /// </summary>
    private void check_result()
    {
        allTime = 15;
        isStart = false;
        redPacketSpine.AnimationState.Complete -= StartComplete;
        redPacketSpine.AnimationState.Complete += OnResult;
    }

    /// <summary>
    /// Below the band plays chat 73001 and above the band plays chat 72001; a win passes no chat
    /// id.
    /// </summary>
    private void OnResult(TrackEntry trackEntry)
    {
        switch (result)
        {
            case Result.MomGet:
                ResultAnim("fail", 73001);
                break;
            case Result.GetMoney:
                ResultAnim("success");
                break;
            case Result.MonsterGet:
                ResultAnim("fail", 72001);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the result animation at half speed and adds a one-shot handler for its end. That
    /// handler hides the board and packet and resets the packet's x. A win (chatId 0) then shows
    /// the reward panel and adds money, and a loss plays the given chat; both paths end in OnClose.
    /// </summary>
    private void ResultAnim(string anim, int chatId = 0)
    {
        // TimeScale stays at 0.5 until Next sets it back to 1.
        redPacketSpine.AnimationState.TimeScale = 0.5f;
        redPacketSpine.AnimationState.SetAnimation(0, anim, false);
        redPacketSpine.AnimationState.Complete -= OnResult;
        showResult = (trackEntry) =>
        {
            redPacketSpine.AnimationState.Complete -= showResult;
            bg.gameObject.SetActive(false);
            redPacketSpine.gameObject.SetActive(false);
            redPacketSpine.transform.DOLocalMoveX(0, 0);
            if (chatId == 0)
            {
                    rewardPanel = UIManager.instance.ShowRewardPanel("胜利", money, "money", (GameObject go) =>
                    {
                        OnClose();
                    }, transform);
                // Money is credited right away, before the reward panel closes; the UI refresh
                // message and the achievement follow.
                player_data.Player_data_instance.Money += money;
                MessageCenter.sendMessage("refresh_ui_data");
                global_data.InstanceGlobalData.SetAchievement("Red envelope");
            }
            else
            {
                chat_manager.InstanceChatManager.start_chat(chatId, 0, 0, () =>
                {
                    OnClose();
                });
            }
        };
        redPacketSpine.AnimationState.Complete += showResult;
    }

    /// <summary>
    /// After the first round monsterNum is 1, so a second monster is loaded and its opening chat
    /// leads to Next. After the second round it is 2 and the panel destroys itself.
    /// </summary>
    private void OnClose()
    {
        if (monsterNum < 2)
        {
            if (rewardPanel != null)
            {
                Destroy(rewardPanel);
            }
            // Init runs before the chat, so openChatId already holds the new monster's opening
            // talk.
            Init(ReadXml.GetRandomID("RedPacket_monster", "type", "2"));
            chat_manager.InstanceChatManager.start_chat(openChatId, 0, 0, () =>
            {
                Next();
            });
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Shows the board and packet again at normal speed, sets the start animation and subscribes
    /// StartComplete, so the round begins once that animation completes.
    /// </summary>
    private void Next()
    {
        bg.gameObject.SetActive(true);
        redPacketSpine.gameObject.SetActive(true);
        redPacketSpine.AnimationState.TimeScale = 1;
        lzhspine.change_anim_ui(redPacketSpine, redPacketSpine.SkeletonDataAsset, "start", false);
        redPacketSpine.AnimationState.Complete += StartComplete;
    }

    private void attack()
    {
        // Random drop between half and double attack_value; with attack_value 0.1 the value falls
        // by 0.05 to 0.2.
        Slider_value -= Random.Range(attack_value * 0.5f, attack_value * 2f);
    }

    private void decline()
    {
        // A tap boost above 0.05 decays by 0.018 a frame, down to 0.05. For example, 0.12 -
        // 0.018 = 0.102.
        if (Slider_add_base > 0.05f)
        {
            Slider_add_base -= 0.018f;
            Slider_add_base = Mathf.Max(0.05f, Slider_add_base);
        }
        if (mySlider.value > 0)
        {
            // Constant pull of 0.25 per second while the displayed slider is above 0, about 0.0042
            // a frame at 60 fps.
            Slider_value -= 0.25f * Time.deltaTime;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Nothing runs until StartComplete sets isStart.
        if (!isStart)
        {
            return;
        }
        decline();
        // When the 15 seconds are up, the round ends with the result from the last CheckValue.
        if (allTime <= 0)
        {
            check_result();
            return;
        }
        if (isStart)
        {
            allTime -= Time.deltaTime;
            // Shown with two decimals and clamped so the text never shows a negative time.
            timeText.text = Mathf.Max(allTime, 0).ToString("f2");
        }
        attackTime -= Time.deltaTime;
        if (attackTime <= 0)
        {
            attack();
            attackTime = Random.Range(0.8f, 2f);
        }
        if (Input.GetMouseButtonDown(0))
        {
            // Each tap raises both the step and how fast the step grows, so rapid tapping
            // accelerates. The decline calls of the next frames take the step back down.
            Slider_add_base += Slider_add_speed * Random.Range(0.5f, 1f);
            Slider_add_speed += Random.Range(0.005f, 0.01f);
            Slider_value += Slider_add_base;
        }
        mySlider.DOValue(Slider_value, 0.2f);
        CheckValue();
        // The packet drifts over 1 s toward 0.65 of the handle's x, so it follows the slider.
        redPacketSpine.transform.DOLocalMoveX(0.65f * handle.transform.localPosition.x, 1);
    }
}
