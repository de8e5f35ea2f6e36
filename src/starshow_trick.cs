/*
 * Runs the talent-show contest screen. Each learned trick is listed as a button; the player
 * confirms one, a score is rolled for it, and a fixed chain of host chats plays that ends in two
 * award screens. The component sits two levels below the panel root, which Start caches as
 * PanelGameObject, and the panel's bg Spine graphic, screen_star display and Button are all found
 * under it. confirm builds the score and the chat chain, show_screen is reused for both awards,
 * big_one_process decides the grand prize, and over closes the panel and applies rewards. Outcomes
 * are kept on action_manager.Current_reward and in player_data stats.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class starshow_trick : MonoBehaviour
{
    public GameObject TrickGameObject;
    public GameObject ConfirmGameObject;
    public GameObject PanelGameObject;
    public int myscore;

    public int current_reward = 0;

    // Start is called before the first frame update
    private void Start()
    {
        // Overwrites any Inspector value with the grandparent. This must happen before init,
        // because showbgspine and show_screen look up bg and screen_star under it.
        PanelGameObject = gameObject.transform.parent.parent.gameObject;
        init();
    }


    // Update is called once per frame
    private void Update()
    {

    }

    /// <summary>
    /// Starts the background animation, then clones TrickGameObject under this object once per
    /// learned trick. It also wires the panel's own Button to lost, which asks before giving up.
    /// </summary>
    public void init()
    {
        StartCoroutine(showbgspine());
        foreach (var pair in trick_manager.InstanceManager.LearnedTricks)
        {

            print(pair.Key);
            GameObject newItem = GameObject.Instantiate(TrickGameObject, gameObject.gameObject.transform.position, Quaternion.identity, gameObject.gameObject.transform);
            newItem.GetComponent<trick>().createItem_starshow(pair.Key);
            XmlData trickData = ReadXml.GetData("trick", pair.Key);
            int learn = trickData.GetInt("starshow_learn");
            int charm = trickData.GetInt("starshow_charm");
            int weird = trickData.GetInt("starshow_weird");
            int shock = trickData.GetInt("starshow_shock");
            // Each trick's XML row has four starshow columns, packed in the order learn, charm,
            // weird, shock, so starshow_type 0 to 3 picks the column this show rates.
            int[] typeValues = new int[4] { learn, charm, weird, shock};
            // A starshow_type outside 0 to 3 would throw here. The same index chooses the player
            // stat that confirm adds to the score.
            newItem.GetComponent<trick>().value = typeValues[action_manager.InstanceActionManager.starshow_type];
            // newItem is declared inside the loop, so each listener captures its own clone and
            // passes that clone's id.
            newItem.GetComponent<Button>().onClick.AddListener(() => confirm(newItem.GetComponent<trick>().id));//注意newItem的变化

        }

        (gameObject.gameObject.transform.parent.parent.transform.transform.Find("Button")).GetComponent<Button>().onClick.AddListener(() => lost(1));
    }

    /// <summary>
    /// Plays the bg skeleton's play animation once, waits one second, then switches it to a looping
    /// done animation. After each change the object is toggled off and on so the graphic starts
    /// over with the new animation.
    /// </summary>
    IEnumerator showbgspine()
    {

        lzhspine.change_anim_ui((PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>()), PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>().SkeletonDataAsset, "play", false, null);
        PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>().startingLoop = true;
        PanelGameObject.transform.Find("bg").gameObject.SetActive(false);
        PanelGameObject.transform.Find("bg").gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        lzhspine.change_anim_ui((PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>()), PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>().SkeletonDataAsset, "done", true, null);
        PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>().startingLoop = true;
        PanelGameObject.transform.Find("bg").gameObject.SetActive(false);
        PanelGameObject.transform.Find("bg").gameObject.SetActive(true);
    }

    /// <summary>
    /// Opens a confirmation dialog for the chosen trick and precomputes its score. The contest
    /// itself only starts from the dialog's Button listener; the close button just destroys the
    /// dialog.
    /// </summary>
    public void confirm(int id)
    {
        // Removing first lets the Add record the trick as true whether or not an entry already
        // exists. This happens as soon as the dialog opens, before the player confirms.
        record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.Remove(id);
        record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.Add(id, true);
        // The dialog is parented to the panel root at its position, not to this list object.
        GameObject confirmObject = Instantiate(ConfirmGameObject, (gameObject.gameObject.transform.parent).transform.parent.position, Quaternion.identity, ((gameObject.gameObject.transform.parent).transform.parent).transform);
        lib_ui.open_panel(confirmObject, true);
        XmlData trickData = ReadXml.GetData("trick", id);
        XmlData starData = ReadXml.GetData("starshow", action_manager.InstanceActionManager.current_starshow_id);
        string trickName = trickData.GetString("name");
        confirmObject.transform.Find("Text").GetComponent<Text>().text = "确认参选的特长是" + trickName + "？";
        confirmObject.transform.Find("close").GetComponent<Button>().onClick.AddListener(() => Destroy(confirmObject));
        int personal_value = 0;
        // The stat bonus is the matching stat divided by 200 and rounded up; for example, Iq 450
        // gives ceil(2.25) = 3. Any other type leaves the bonus at 0.
        switch (action_manager.InstanceActionManager.starshow_type)
        {
            case 0:
                personal_value = Mathf.CeilToInt(player_data.Player_data_instance.Iq / 200f);
                break;
            case 1:
                personal_value = Mathf.CeilToInt(player_data.Player_data_instance.Charm / 200f);
                break;
            case 2:
                personal_value = Mathf.CeilToInt(player_data.Player_data_instance.Imagination / 200f);
                break;
            case 3:
                personal_value = Mathf.CeilToInt(player_data.Player_data_instance.Memory / 200f);
                break;
        }
        // The score is the trick's starshow_value scaled by a random factor between 0.75 and 1.25,
        // plus the stat bonus, rounded up. For example, value 20, factor 1.1 and bonus 3 give
        // ceil(25.0) = 25. The field copy is what big_one_process compares later.
        int myscore = Mathf.CeilToInt(ReadXml.GetData("trick", id).GetInt("starshow_value") * Random.Range(0.75f,1.25f) +personal_value );
        this.myscore = myscore;
        MonoBehaviour.print(myscore);
        action_manager.InstanceActionManager.Current_reward = 0;//先将奖励归零
        (confirmObject.transform.Find("Button")).GetComponent<Button>().onClick.AddListener(() =>
        {
            // Hides the trick list and the give-up button before the host chats begin.
            gameObject.transform.parent.gameObject.SetActive(false);//关闭节目选择
            (gameObject.transform.parent.parent.Find("Button")).gameObject.SetActive(false);//关闭节目选择
            action_manager.InstanceActionManager.starshow_dialogue_after_list = new List<string>();//重新加载
            // Chats 620000 to 620005 run strictly in sequence, each started from the previous
            // one's completion callback. Some calls also receive a text built from starData or the
            // trick name.
            chat_manager.InstanceChatManager.start_chat(620000, 0, 0, () =>
            {
                chat_manager.InstanceChatManager.start_chat(620001, 0, 0, () =>
                {
                    chat_manager.InstanceChatManager.start_chat(620002, 0, 0, () =>
                    {
                        chat_manager.InstanceChatManager.start_chat(620003, 0, 0, () =>
                        {
                            chat_manager.InstanceChatManager.start_chat(620004, 0, 0, () =>
                            {
                                chat_manager.InstanceChatManager.start_chat(620005, 0, 0, () =>
                                {
                                    string afterTitle;
                                    string afterName;
                                    // The potential award needs base_score < myscore <=
                                    // high_score. With base 10 and high 30, a score of 25 wins it,
                                    // while 10 or 31 gives it to the show's base_player. A score
                                    // above high_score competes for the grand prize instead.
                                    if (myscore > starData.GetInt("base_score") && myscore <= starData.GetInt("high_score")) {
                                        player_data.Player_data_instance.Wisdom += 200;
                                        player_data.Player_data_instance.Face += 100;
                                        action_manager.InstanceActionManager.Current_reward = 1;
                                        afterTitle = trickName;
                                        afterName = player_data.Player_data_instance.self_name;
                                        global_data.InstanceGlobalData.SetAchievement("First-handed");
                                        }
                                    else
                                    {
                                        afterTitle = starData.GetString("base_player");
                                        afterName = starData.GetString("base_name");
                                    }
                                    // After the award screen, chat 620004 is replayed with a
                                    // congratulation line, and then the grand-prize step runs.
                                    show_screen("最具潜力奖",afterTitle,afterName, () =>
                                    {
                                        chat_manager.InstanceChatManager.start_chat(620004, 0, 0, () =>
                                        {
                                            big_one_process(id);
                                        }, "恭喜恭喜！");
                                    });
                                });
                            });
                        }, "最终，还有我们的" + player_data.Player_data_instance.self_name + "带来的" + trickName);
                    }, "接下来的是" + starData.GetString("player2"));
                }, "好了，下面有请" + starData.GetString("player1"));
            });
            // These two lines run in the click handler right after the chain is started, not
            // inside its callbacks. The callbacks write Current_reward again when they fire.
            action_manager.InstanceActionManager.starshow_dialogue_after_list.Add("好了，今年的中国有特长就到这里，我们下期再见！");
            action_manager.InstanceActionManager.Current_reward = current_reward;


            Destroy(confirmObject);
        });

    }


    /// <summary>
    /// Fills the screen_star texts and shows the screen, then restarts bg and plays its play
    /// animation once. The completion callback shows the screen again and invokes action, so each
    /// caller here passes one.
    /// </summary>
    public void show_screen(string title,string name,string person,chat_manager.begintalkoverAction action = null)
    {
        GameObject screenGameObject = PanelGameObject.gameObject.transform.Find("screen_star").gameObject;
        screenGameObject.transform.Find("title").GetComponent<Text>().text = title;
        screenGameObject.transform.Find("name").GetComponent<Text>().text =name;
        screenGameObject.transform.Find("person").GetComponent<Text>().text = person;
        screenGameObject.SetActive(true);
        PanelGameObject.transform.Find("bg").gameObject.SetActive(false);
        PanelGameObject.transform.Find("bg").gameObject.SetActive(true);
        lzhspine.change_anim_ui(
            PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>(),
            PanelGameObject.transform.Find("bg").GetComponent<Spine.Unity.SkeletonGraphic>().SkeletonDataAsset,
            "play",
            false,
            () =>
            {
                screenGameObject.SetActive(true);
                action();
            });
    }
    /// <summary>
    /// Hides the first award screen, plays a random chat of type 630001 and then chat 620006, and
    /// only then decides the grand prize from the myscore field.
    /// </summary>
    public void big_one_process(int id)
    {


        PanelGameObject.gameObject.transform.Find("screen_star").gameObject.SetActive(false);
        XmlData starData = ReadXml.GetData("starshow", action_manager.InstanceActionManager.current_starshow_id);
        chat_manager.InstanceChatManager.start_chat(ReadXml.GetRandomID("chat", "type", 630001.ToString()), 0, 0, () =>
        {
            chat_manager.InstanceChatManager.start_chat(620006, 0, 0, () =>
            {
                //判断最终大奖有没有获得
                if (myscore > starData.GetInt("high_score"))
                {
                    // Reached only when myscore exceeds high_score, a case in which the potential
                    // award went to base_player.
                    player_data.Player_data_instance.Wisdom += 500;
                    player_data.Player_data_instance.Face += 200;
                    action_manager.InstanceActionManager.Current_reward = 2;
                    global_data.InstanceGlobalData.SetAchievement("Who are you?");
                    show_screen("年度最终大奖", ReadXml.GetData("trick", id).GetString("name"), player_data.Player_data_instance.self_name,() =>
                    {
                        over();
                    });
                }
                else
                {
                    // Otherwise the show's high_player text is appended to the after-show dialogue
                    // list and also shown as the winning title, with high_name as the person.
                    string newDialogue = starData.GetString("high_player");
                    action_manager.InstanceActionManager.starshow_dialogue_after_list.Add(newDialogue);
                    show_screen("年度最终大奖", newDialogue, starData.GetString("high_name"),() =>
                    {
                        over();
                    });
                }
            });
        });





    }

    /// <summary>
    /// Plays chat 640001, then destroys the whole panel root, which includes this component, and
    /// applies rewards through action_manager.reward().
    /// </summary>
    public void over()
    {
        chat_manager.InstanceChatManager.start_chat(640001, 0, 0, () =>
        {
            Destroy(gameObject.transform.parent.parent.gameObject);
            action_manager.InstanceActionManager.reward();
            // The single & evaluates all three conditions. Guide chat 25001 plays only in the
            // first generation on starshow_talk_round, and setting the flag stops it from
            // repeating.
            if (player_data.Player_data_instance.Round_current == player_data.starshow_talk_round & 
                player_data.Player_data_instance.Generations == 1 & !guide_manager.InstanceGuideManager.is_guide_starshow)
            {
                chat_manager.InstanceChatManager.start_chat(25001, 0, 0);
                guide_manager.InstanceGuideManager.is_guide_starshow = true;
                print("开启");
            }
        });
    }


    /// <summary>
    /// Asks whether to give up. Confirming destroys the dialog's parent, the panel root, so the
    /// contest ends without over() and without calling reward().
    /// </summary>
    public void lost(int id)
    {

        GameObject confirmObject = Instantiate(ConfirmGameObject, (gameObject.gameObject.transform.parent).transform.parent.position, Quaternion.identity, ((gameObject.gameObject.transform.parent).transform.parent).transform);
        confirmObject.transform.Find("Text").GetComponent<Text>().text = "是否确认放弃参赛？";
        confirmObject.transform.Find("close").GetComponent<Button>().onClick.AddListener(() => Destroy(confirmObject));
        (confirmObject.transform.Find("Button")).GetComponent<Button>().onClick.AddListener(() =>
        {
            Destroy(confirmObject.transform.parent.gameObject);

        });

    }

}
