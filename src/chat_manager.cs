/*
 * Runs the dialogue box. start_chat spawns a chat panel, fills portrait, speaker, background and
 * effects from a chat XML record, and types the text out with a DOTween tween. When typing ends on
 * a panel without parentTransform, the follow-up ids, callback and panel are stored in fields. A
 * click on the panel or Space then calls OnChatComplete, which destroys the panel and either
 * chains to the next chat or runs the callback. The fields hold one pending chat at a time.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class chat_manager : MonoBehaviour
{
    private static chat_manager instanceChatManager = null;
    public GameObject PanelGameObject;
    public GameObject LovinggoodGameObject;
    public GameObject LovingbadGameObject;
    /// <summary>
    /// Son portrait keys; a key's index here picks the entry at the same index from the stage list
    /// that matches the current round.
    /// </summary>
    private static List<string> chat_son_list = new List<string>
    {
        "chat_son",
        "chat_son_a",
        "chat_son_b",
        "chat_son_c",
        "chat_son_d",
        "chat_son_e"

    };
    /// <summary>
    /// The stage lists for rounds 3, 7 and 10 repeat one key, so every son variant maps to the same
    /// portrait in those stages.
    /// </summary>
    private static List<string> chat_son3_list = new List<string>
    {
        "chat_son3",
        "chat_son3",
        "chat_son3",
        "chat_son3",
        "chat_son3",
        "chat_son3"

    };
    private static List<string> chat_son7_list = new List<string>
    {
        "chat_son7",
        "chat_son7",
        "chat_son7",
        "chat_son7",
        "chat_son7",
        "chat_son7"

    };
    private static List<string> chat_son10_list = new List<string>
    {
        "chat_son10",
        "chat_son10",
        "chat_son10",
        "chat_son10",
        "chat_son10",
        "chat_son10"

    };
    private static List<string> chat_son13_list = new List<string>
    {
        "chat_son13",
        "chat_son13_a",
        "chat_son13_b",
        "chat_son13_c",
        "chat_son13_d",
        "chat_son13_e"

    };
    private static List<string> chat_son16_list = new List<string>
    {
        "chat_son16",
        "chat_son16_a",
        "chat_son16_b",
        "chat_son16_c",
        "chat_son16_d",
        "chat_son16_e"

    };

    /// <summary>
    /// Pending-chat state written in the typing-complete callback and read by OnChatComplete.
    /// </summary>
    private int effectId;
    private int nextId;
    private int next;
    private int next2;
    private GameObject chatPanel;
    private begintalkoverAction completeAction;
    /// <summary>
    /// True from the end of typing until OnChatComplete, so Space only advances a chat whose text
    /// is fully shown.
    /// </summary>
    private bool isOnComplete;
    public static chat_manager InstanceChatManager
    {
        get
        {
            if(instanceChatManager == null)
            {
                // The new component's Awake also assigns the instance and registers its Space
                // handler.
                instanceChatManager = new GameObject("chat_manager").AddComponent<chat_manager>();
            }
            return instanceChatManager;
        }
        set
        {
            instanceChatManager = value;
        }


    }

   


    // 做一个对话委托，开始对话时插入一个对话委托
    // 检测到对话委托结束后，执行对话后的结果
    /// <summary>
    /// 开始对话（Id）
    /// </summary>
    /// <param name="id"></param>
    /// <param name="next">下个对话ID</param>
    public void start_chat(int id, int next = 0, int next2 = 0, begintalkoverAction completeAction=null,string newtext=null,Transform parentTransform=null)
    {
        if (PanelGameObject == null)
        {
            // Loaded from Resources only when the inspector left the prefab unset.
            PanelGameObject = (GameObject)Resources.Load("UIpanel/Panel_chat");

        }
       
        GameObject chatPanel = Instantiate(PanelGameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);

        // The next indicator stays hidden until typing completes.
        chatPanel.transform.Find("next").gameObject.SetActive(false);
       

        XmlData chatData = ReadXml.GetData("chat", id);
        string image = chatData.GetString("image");
        // loving_effect 1 or 2 spawns the good or bad effect prefab, destroyed after one second.
        if (chatData.GetString("loving_effect") == "1")
        {
            GameObject lovingEffect = Instantiate(LovinggoodGameObject, chatPanel.gameObject.transform.position, Quaternion.identity, chatPanel.gameObject.transform);
            Destroy(lovingEffect, 1f);
        }
        if (chatData.GetString("loving_effect") == "2")
        {
            GameObject lovingEffect = Instantiate(LovingbadGameObject, chatPanel.gameObject.transform.position, Quaternion.identity, chatPanel.gameObject.transform);
            Destroy(lovingEffect, 1f);
        }

       
        // Image 0 hides the portrait; the else branch below still runs for that key and assigns a
        // sprite to the hidden image.
        if (image == "0")
        {
            chatPanel.transform.Find("Image").gameObject.transform.GetComponent<Image>().sprite = null;
            chatPanel.transform.Find("Image").gameObject.SetActive(false);
        }
        if (image == "chat_son"
                || image == "chat_son_a"
                || image == "chat_son_b"
                || image == "chat_son_c"
                || image == "chat_son_d"
                || image == "chat_son_e")
        {

            int sonIndex = 0;
            // Position 0–5 of the son key, used to index the matching stage list.
            sonIndex = chat_son_list.FindIndex(delegate (string item)
            {
                return item.Equals(image);
            });

            Sprite head = new Sprite();

            // Round ranges select the stage list, e.g. a round from start_xiaoxue_round up to
            // start_xiaoxuezhong_round uses chat_son7_list. Below start_youeryuan_round no range
            // matches and head keeps its initial value.
            if (player_data.Player_data_instance.Round_current >= player_data.start_youeryuan_round && player_data.Player_data_instance.Round_current < player_data.start_xiaoxue_round)
            {
                head = Resources.Load("UI/Main_ui/chat/" + chat_son3_list[sonIndex], typeof(Sprite)) as Sprite;
            }
            if (player_data.Player_data_instance.Round_current >= player_data.start_xiaoxue_round && player_data.Player_data_instance.Round_current < player_data.start_xiaoxuezhong_round)
            {
                head = Resources.Load("UI/Main_ui/chat/" + chat_son7_list[sonIndex], typeof(Sprite)) as Sprite;
            }
            if (player_data.Player_data_instance.Round_current >= player_data.start_xiaoxuezhong_round && player_data.Player_data_instance.Round_current < player_data.start_chuzhong_round)
            {
                head = Resources.Load("UI/Main_ui/chat/" + chat_son10_list[sonIndex], typeof(Sprite)) as Sprite;
            }
            if (player_data.Player_data_instance.Round_current >= player_data.start_chuzhong_round && player_data.Player_data_instance.Round_current < player_data.start_gaozhong_round)
            {
                head = Resources.Load("UI/Main_ui/chat/" + chat_son13_list[sonIndex], typeof(Sprite)) as Sprite;
            }
            if (player_data.Player_data_instance.Round_current >= player_data.start_gaozhong_round)
            {
                head = Resources.Load("UI/Main_ui/chat/" + chat_son16_list[sonIndex], typeof(Sprite)) as Sprite;
            }

            chatPanel.transform.Find("Image").gameObject.transform.GetComponent<Image>().sprite = head;
            chatPanel.transform.Find("Image").gameObject.transform.GetComponent<Image>().SetNativeSize();
        }
        else
        {

            Sprite head = (Sprite)Resources.Load("UI/Main_ui/chat/" + image, typeof(Sprite));
            chatPanel.transform.Find("Image").gameObject.transform.GetComponent<Image>().sprite = head;
            chatPanel.transform.Find("Image").gameObject.transform.GetComponent<Image>().SetNativeSize();
        }

        if (image == "chat_son"
                || image == "chat_son_a"
                || image == "chat_son_b"
                || image == "chat_son_c"
                || image == "chat_son_d"
                || image == "chat_son_e")
        {
           
            // Son portraits sit at x 663 and all others at x -663, which puts them on opposite
            // sides of the box.
            chatPanel.transform.Find("Image").gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(663, -540);
        }
        else
        {
            chatPanel.transform.Find("Image").gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(-663, -540);
        }
        // A zero-duration DOScale sets the portrait to 1.15 scale at once.
        chatPanel.transform.Find("Image").gameObject.transform.GetComponent<RectTransform>().DOScale(new Vector3(1.15f, 1.15f, 1f), 0);

        if (chatData.GetString("shake") == "1")
        {
            // shake 1 gives the inner background a 0.2-second punch.
            chatPanel.transform.Find("inner_bg").DOPunchScale(new Vector3(0.1f, 0.1f), 0.2f, 1, 0.5f);

        }
        chatPanel.transform.Find("name").Find("Text").gameObject.GetComponent<Text>().text = chatData.GetString("player");
        chatPanel.transform.Find("Text").gameObject.GetComponent<Text>().text = string.Empty;


        if (chatData.GetString("graph") == "0")
        {
            chatPanel.transform.Find("bg").gameObject.SetActive(false);
        }
        else
        {
            chatPanel.transform.Find("bg").gameObject.transform.GetComponent<Image>().sprite = Resources.Load("graph/" + chatData.GetString("graph"), typeof(Sprite)) as Sprite;
        }

        string showtext;
        // newtext, when given, replaces only the record's text; the record still supplies
        // portrait, name, background and follow-ups.
        if (newtext == null)
        {
            showtext = chatData.GetString("text");
        }
        else
        {
            showtext = newtext;
        }


        // Typing takes 0.1 s per character, e.g. 30 characters take 3 s, or 0.6 s once sped up
        // fivefold.
        Tweener typing = chatPanel.transform.Find("Text").gameObject.GetComponent<Text>().DOText(showtext, showtext.Length * 0.1f).SetEase(Ease.Linear);

        //增加空格键事件。
        bool doneClick = false;
        // A first Space press or click speeds typing fivefold; doneClick stops later presses from
        // acting again.
        SpaceController.SpaceAction speedUp = () =>
        {
            if (!doneClick)
            {
                typing.timeScale = 5;
                doneClick = true;
            }
        };

        // The mouse check in OnUpdate gives a click the same one-time speed-up that Space gets
        // through speedUp.
        SpaceController.Instance.SetAction(speedUp);
        typing.OnUpdate(delegate () {
            if (Input.GetMouseButtonDown(0))
            {
                if (!doneClick)
                {
                    typing.timeScale = 5;
                    doneClick = true;
                }
            }
        });
        // A nonzero add_task adds that task when the chat starts, not when it closes, and asks the
        // UI to refresh.
        int taskId = chatData.GetInt("add_task");
        if (taskId != 0)
        {
            task_manager.InstanceManager.add_task(taskId, false);
            MessageCenter.sendMessage("refresh_ui_data");
        }
        // Without parentTransform the panel waits for a click or Space. With one, it is moved
        // under that transform as the first sibling, and nothing here advances or removes it.
        if (!parentTransform)
        {
            typing.OnComplete(delegate ()
            {
                isOnComplete = true;
                chatPanel.transform.Find("next").gameObject.SetActive(true);
              

                // These are stored only now, so a Space press during typing finds isOnComplete
                // false and only speeds the typing.
                effectId = (chatData.GetInt("effect"));
                nextId = chatData.GetInt("next_id");
                this.chatPanel = chatPanel;
                this.next = next;
                this.next2 = next2;
                this.completeAction = completeAction;

                
                
                // A click anywhere on the panel closes it and advances the chain.
                chatPanel.transform.GetComponent<Button>().onClick.AddListener(delegate ()
                {
                    OnChatComplete();
                });
               



            });

        }
        else
        {
            typing.OnComplete(delegate ()
            {
               
            });
            chatPanel.transform.parent = parentTransform;
            chatPanel.transform.SetAsFirstSibling();
        }


    }

    /// <summary>
    /// An explicit next passed to start_chat wins, then the record's next_id. Only when both are 0
    /// does the callback run. next2 becomes the following chat's next, so at most two explicit ids
    /// run before next_id takes over, and the callback is carried to the end of the chain.
    /// </summary>
    private void OnChatComplete()
    {
        isOnComplete = false;
        Destroy(chatPanel);


        if (next == 0)
        {
            if (nextId != 0)
            {
                start_chat(nextId,0,0, completeAction);
            }
            else
            {
                if (completeAction != null)
                {
                    completeAction.Invoke();
                }
            }
        }
        else
        {
            start_chat(next, next2, 0, completeAction);
        }

        // effectId still belongs to the closed chat here, because the new chat only overwrites it
        // when its own typing completes.
        if (effectId != 0)
        {
            effect_data.Instance.Effect(effectId);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }
    /// <summary>
    /// Space handler registered in Awake; it advances only once typing has finished.
    /// </summary>
    private void SpaceAction()
    {
        if (isOnComplete)
        {
            OnChatComplete();
        }


    }


    /// <summary>
    /// Also registers SpaceAction with SpaceController, paired with the removal in OnDestroy.
    /// </summary>
    private void Awake()
    {
        // Set here, not in Start, so that a read before Start finds this manager and makes no other.
        InstanceChatManager = this;
        SpaceController.Instance.SetAction(SpaceAction);
    }
    private void OnDestroy()
    {
        // Removes the Awake registration so SpaceController stops calling into this destroyed
        // manager.
        SpaceController.Instance.DeleteAction(SpaceAction);
    }


    /// <summary>
    /// Callback type run when the last chat in a chain closes with no follow-up id.
    /// </summary>
    public delegate void begintalkoverAction();

   

}
