/*
 * Shows one card per entry of the girl manager's affection dictionary, and pairs each card by
 * position with a background button that reacts to hover and click. A click checks a stat
 * requirement and spends 20 potential, then replaces this panel with a chat panel offering three
 * gifts. Buying a gift spends money, picks dialogue by how well the gift suits her, and raises her
 * affection up to the gift's cap. Player stats and affection live in the player_data and
 * girlmanager singletons, which each handler reads when it fires. Later slots unlock by round.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using System;

using Spine.Unity;
using Newtonsoft.Json.Linq;
//礼物面板脚本
public class panel_girls : MonoBehaviour {

    GameObject list;
    GameObject girlPrefab;
    GameObject infoPanelPrefab;
    Transform bgs;
    Button[] bgButtons;

    Button close;

    XmlList girlList;

    public GameObject ChatGameObject;

    /// <summary>
    /// Affection thresholds: at 30 the animated heart replaces the static one, and on hover the
    /// heart plays at speed 1, 2 or 3 from 30, 50 and 80 upward.
    /// </summary>
    private enum HeartLevel
    {
        Level1 = 30,
        Level2 = 50,
        Level3 = 80,
    }

    void Awake () {
        girlPrefab = Resources.Load("UI/girls/girl") as GameObject;
        infoPanelPrefab = Resources.Load("UI/girls/girl_info") as GameObject;
		list = transform.Find("Panel/list").gameObject;
        bgs = transform.Find("Panel/Bgs");
        bgButtons = bgs.GetComponentsInChildren<Button>();
		close = transform.Find("close").GetComponent<Button>();
        girlList = ReadXml.GetList("girl");
    }

    public void refresh()
    {
        // Destroy takes effect only at the end of the frame, so childCount stays fixed while this
        // loop runs.
        for (int i = 0; i < list.transform.childCount; i++)
        {
            Destroy(list.transform.GetChild(i).gameObject);
        }

        // index pairs the n-th dictionary entry with the n-th background button, so bgButtons
        // needs at least as many buttons as there are girls.
        int index = 0;

        foreach (KeyValuePair<int, int> pair in girlmanager.InstanceGirlmanager.GirlsDictionary)
        {
            GameObject item = Instantiate (girlPrefab, list.transform.position, Quaternion.identity,list.transform);
            // Naming the card by girl id lets the handlers below recover the id with
            // int.Parse(item.name).
            item.name = pair.Key.ToString();
            Button nameBtn = item.transform.Find("Button_Name").GetComponent<Button>();
            Text name = nameBtn.transform.Find("Text_Name").GetComponent<Text>();
            Image head = item.transform.Find("head").GetComponent<Image>();
            Text loving = item.transform.Find("loving").GetComponent<Text>();
            SkeletonGraphic talkSpine = item.transform.Find("TalkBubble").GetComponent<SkeletonGraphic>();
            SkeletonGraphic heartSpine = item.transform.Find("Heart").GetComponent<SkeletonGraphic>();

            if (pair.Value >= (int)HeartLevel.Level1)
            {
                heartSpine.gameObject.SetActive(true);
                item.transform.Find("NormalHeart").gameObject.SetActive(false);
            }
                
            XmlData girlData = girlList.Get(pair.Key);
            name.text = girlData.GetString ("name");
            head.sprite = Resources.Load("UI/girls/" + girlData.GetString("head"), typeof(Sprite)) as Sprite;
            head.SetNativeSize();
            loving.text = pair.Value.ToString();
            bgButtons[index].enabled = true; 
            XmlData itemData = girlList.Get(int.Parse(item.name));

            // Handlers are assigned with = rather than added, so each button keeps only the latest
            // handlers.
            EventTriggerListener.Get(bgButtons[index].gameObject).onClick = (GameObject go) => {
				// The slot is the third piece of the button name split on 'g', minus one, so a
				// piece of "3" checks list child 2. Clicks on an inactive, locked slot do nothing.
				int listIndex = int.Parse(go.name.Split(new char[]{'g'})[2]) - 1;
				if(!list.transform.GetChild(listIndex).gameObject.activeSelf)
				return;
                // Failing the stat requirement plays her hello_bad line and costs nothing.
                if (!is_talk(int.Parse(item.name))) {
                    chat_manager.InstanceChatManager.start_chat(itemData.GetInt("hello_bad"), 0, 0, null);
                    return;
                }
                if (player_data.Player_data_instance.Potentiality < need_potential)
                {
                    TipsManager.instance.AddTips("行动力不足，已经无法兼顾这些了！",1);
                    return;
                }
                // Potential is spent before chatPanel, which destroys this panel; the broadcast
                // then refreshes the other UI.
                player_data.Player_data_instance.Potentiality -= need_potential;
                chatPanel(int.Parse(item.name));
                MessageCenter.sendMessage ("refresh_ui_data", null);
                return;
            };
            EventTriggerListener.Get(bgButtons[index].gameObject).onEnter = (GameObject go) => {
				int listIndex = int.Parse(go.name.Split(new char[]{'g'})[2]) - 1;
				if(!list.transform.GetChild(listIndex).gameObject.activeSelf)
				return;
                talkSpine.gameObject.SetActive(true);
                lzhspine.change_anim_ui(talkSpine, talkSpine.SkeletonDataAsset, "animation", true, null);

                // The checks run from low to high and each overwrites the last. Affection 60
                // passes 30 and 50 but not 80, giving speed 2.
                int heartSpeed = 0;
                if (pair.Value >= (int)HeartLevel.Level1)
                {
                    heartSpeed = 1;
                }
                if (pair.Value >= (int)HeartLevel.Level2)
                {
                    heartSpeed = 2;
                }
                if (pair.Value >= (int)HeartLevel.Level3)
                {
                    heartSpeed = 3;
                }
                if (heartSpeed > 0)
                {
                    heartSpine.timeScale = heartSpeed;
                    lzhspine.change_anim_ui2(heartSpine, heartSpine.SkeletonDataAsset, "play", true);
                }

                go.transform.Find("Image_Light").GetComponent<Image>().DOFade(0.3f,0.5f);

                return;
            };
            EventTriggerListener.Get(bgButtons[index].gameObject).onExit = (GameObject go) => {
				int listIndex = int.Parse(go.name.Split(new char[]{'g'})[2]) - 1;
				if(!list.transform.GetChild(listIndex).gameObject.activeSelf)
				return;
                talkSpine.gameObject.SetActive(false);
                // Only hearts at 30 or more were switched to the animated heart, so only those are
                // reset to idle at normal speed.
                if (pair.Value >= (int)HeartLevel.Level1)
                {
                    heartSpine.timeScale = 1;
                    lzhspine.change_anim_ui2(heartSpine, heartSpine.SkeletonDataAsset, "idle", true);
                }
                go.transform.Find("Image_Light").GetComponent<Image>().DOFade(0f,0.5f);

                return;
            };

            // Opens a detail panel on top of this one and hides the close button until a click on
            // the detail panel destroys it.
            nameBtn.onClick.AddListener(() => {
                close.gameObject.SetActive(false);
                GameObject info = Instantiate(infoPanelPrefab, transform.position, Quaternion.identity, this.gameObject.transform);
                info.GetComponent<Button>().onClick.AddListener(() =>
                {
                    close.gameObject.SetActive(true);
                    DestroyObject(info);
                });
                info.transform.Find("head").GetComponent<Image>().sprite = Resources.Load("UI/girls/" + itemData.GetString("image_info"), typeof(Sprite)) as Sprite;
                info.transform.Find("name").GetComponent<Text>().text = itemData.GetString("name");
                info.transform.Find("desc").GetComponent<Text>().text = itemData.GetString("desc");
            });

            index++;
		}

		// List children 4 to 6 are locked slots that open at rounds 28, 32 and 36, and the "Text
		// (1)" label shows only before round 28. The list needs at least seven children.
		list.transform.GetChild(4).gameObject.SetActive (false);
		list.transform.GetChild(5).gameObject.SetActive (false);
		list.transform.GetChild(6).gameObject.SetActive (false);
		list.transform.parent.Find("Text (1)").gameObject.SetActive (true);
		if (player_data.Player_data_instance.Round_current >= 28) {
			list.transform.GetChild(4).gameObject.SetActive (true);
			list.transform.parent.Find("Text (1)").gameObject.SetActive (false);
		}
		if (player_data.Player_data_instance.Round_current >= 32) {
			list.transform.GetChild(5).gameObject.SetActive (true);
		}
		if (player_data.Player_data_instance.Round_current >= 36) {
			list.transform.GetChild(6).gameObject.SetActive (true);
		}
    }

    /// <summary>
    /// 基本能力限制，是否满足前提条件
    /// </summary>
    /// <returns><c>true</c>, if talk was ised, <c>false</c> otherwise.</returns>
    public bool is_talk(int girlid)
    {
        // loving_type picks which stat must be strictly above loving_para: types 1 to 7 check Iq,
        // Eq, Stamination, Memory, Imagination, Charm and Round_money, and any other type passes.
        // With type 2 and a para of 50, an Eq of 50 fails and 51 passes.
        XmlData girlInfo = girlList.Get(girlid);
        int loving_para = girlInfo.GetInt("loving_para");
        switch (girlInfo.GetInt("loving_type"))
        {
            case 1:
                if(player_data.Player_data_instance.Iq > loving_para)
                {
                    return true;
                }
                return false;
            case 2:
                
                if(player_data.Player_data_instance.Eq > loving_para)
                {
                    return true;
                }
                return false;
            case 3:
                
                if(player_data.Player_data_instance.Stamination > loving_para)
                {
                    return true;
                }
                return false;
            case 4:
                
                if(player_data.Player_data_instance.Memory > loving_para)
                {
                    return true;
                }
                return false;
            case 5:
                
                if(player_data.Player_data_instance.Imagination > loving_para)
                {
                    return true;
                }
                return false;
            case 6:
                
                if(player_data.Player_data_instance.Charm > loving_para)
                {
                    return true;
                }
                return false;
            case 7:

                if(player_data.Player_data_instance.Round_money > loving_para)
                {
                    return true;
                }
                return false;
            default:
                return true;
        }
    }

    /// <summary>
    /// Potential cost of one date, checked and spent in the background-button click handler.
    /// </summary>
    static int need_potential = 20;
	//行动面板中的约会对话界面
	public void chatPanel(int id)
	{
		// The chat panel goes under this panel's parent because this panel is destroyed at the end
		// of the method.
		GameObject chatObject = Instantiate(ChatGameObject, transform.parent.position, Quaternion.identity, this.transform.parent);

        // choose must return at least three gift ids, one each for Button1 to Button3; Button4 is
        // hidden.
        List<int> giftIds = girlmanager.InstanceGirlmanager.choose();
        // Every date raises alertness, whether or not a gift is bought.
        add_alert();
		chatObject.transform.Find("Panel/Button4").gameObject.SetActive(false);
        for (int i = 0; i < 3; i++)
        {
			XmlData giftData = ReadXml.GetData("girl_gift", giftIds[i]);
			GameObject giftButton = chatObject.transform.Find("Panel/Button" + (i + 1)).gameObject;
			giftButton.transform.Find("Text").GetComponent<Text>().text = giftData.GetString("name");
			EventTriggerListener.Get(giftButton.gameObject).onClick = (GameObject go) => {
				int needMoney = giftData.GetInt("needmoney");
				if (player_data.Player_data_instance.Money >= needMoney) {
					// The name "ButtonN" split on 'n' leaves "N", so Button2 gives index 1. The
					// button is then renamed to the gift id, which is parsed back for effect.
					int index = int.Parse(go.name.Split(new char[]{'n'})[1]) - 1;
					go.name = giftIds[index].ToString();
					player_data.Player_data_instance.Money -= needMoney;
					effect(int.Parse(go.name), id);
					MessageCenter.sendMessage("refresh_ui_data", null);
					Destroy(chatObject);
				} else {
					// With too little money the chat panel stays open, so another gift can be
					// tried.
					TipsManager.instance.AddTips("零用钱不够用了~",1);
				}
				return;

			};

        }
        int hello = girlList.Get(id).GetInt("hello_good");
        // The opening hello_good chat starts inside the chat panel before this panel goes away.
        chat_manager.InstanceChatManager.start_chat(ReadXml.GetRandomID("chat", "type", hello.ToString()), 0, 0, null, null, chatObject.transform);
        Destroy(this.gameObject);
	}
    //送礼物
    public void effect(int id, int girl_id)
    {
        int love = 0;
		XmlData gift = ReadXml.GetData("girl_gift", id);
        XmlData girl = girlList.Get(girl_id);
		
        // The gift table has one column per girl id, so girl 3 reads "girl3". Its sign picks the
        // peaceful, happy or angry dialogue below.
        love = gift.GetInt("girl" + girl_id);

		int man_dialogue = gift.GetInt("man_dialogue");

		if (love == 0) {
			string peace_dialogue = girl.GetString("peace_dialogue");
			chat_manager.InstanceChatManager.start_chat(man_dialogue, ReadXml.GetRandomID("chat", "type", peace_dialogue), (int)chatid_girl_happy.wujing, null, null);
		} else if (love > 0) {
			string happy_dialogue = girl.GetString("happy_dialogue");
            chat_manager.InstanceChatManager.start_chat(man_dialogue, ReadXml.GetRandomID("chat", "type", happy_dialogue), (int)chatid_girl_happy.happy, null, null);
		} else {
			string bad_dialogue = girl.GetString("bad_dialogue");
            chat_manager.InstanceChatManager.start_chat(man_dialogue, ReadXml.GetRandomID("chat", "type", bad_dialogue), (int)chatid_girl_happy.angry, null, null);
		}   
		// Affection changes only for girls already in the dictionary. Achievements are checked
		// only after such a change, so Max never sees an empty dictionary.
		if (girlmanager.InstanceGirlmanager.GirlsDictionary.ContainsKey(girl_id))
		{
			// Gain is love plus base_loving, capped at the gift's max_loving. For example, 40 + 5
			// + 3 = 48 when max is 100; affection already above the cap is kept, not lowered.
			int loving = girlmanager.InstanceGirlmanager.GirlsDictionary[girl_id];
			girlmanager.InstanceGirlmanager.GirlsDictionary[girl_id] += love + gift.GetInt("base_loving");
            girlmanager.InstanceGirlmanager.GirlsDictionary[girl_id] = Mathf.Min(girlmanager.InstanceGirlmanager.GirlsDictionary[girl_id], Mathf.Max(gift.GetInt("max_loving"), loving));
            CheckAchievement();
		}   
    }

    /// <summary>
    /// 检查成就
    /// </summary>
    private void CheckAchievement()
    {
        // Love is like tide needs the highest affection strictly above its threshold. Sister
        // master needs every girl at or above its threshold, so the loop returns at the first one
        // below it.
        if(girlmanager.InstanceGirlmanager.GirlsDictionary.Values.Max() > ReadXml.GetAchievement("Love is like tide"))
        {
            global_data.InstanceGlobalData.SetAchievement("Love is like tide");
        }

		int sisterValue = ReadXml.GetAchievement ("Sister master");
		foreach (KeyValuePair<int,int> pair in girlmanager.InstanceGirlmanager.GirlsDictionary)
        {
			if (pair.Value < sisterValue) {
				return;
			}
        }
		global_data.InstanceGlobalData.SetAchievement ("Sister master");
    }

    /// <summary>
    /// 警觉值
    /// </summary>
    public void add_alert()
    {
        // Random.Range with ints excludes the upper bound, so alertness grows by 20 to 44.
        girlmanager.InstanceGirlmanager.alertness += UnityEngine.Random.Range(20,45);
    }


    void Start () {
        // The close button found in Awake destroys the whole panel; refresh builds the list once
        // the panel is opened.
        close.onClick.AddListener(delegate () { 
			Destroy(this.gameObject);
		});

        lib_ui.open_panel(gameObject, true);
		refresh();
	}

    void Update () {
    }
}
