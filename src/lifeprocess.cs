/*
 * Holds one row of the "lifeprocess" table and applies it to the player_data singleton. create
 * copies the row's columns into fields, valuestring turns the nonzero changes into display text,
 * and effect adds every change to the player. effect may also teach the row's trick and update a
 * friend's value, may trigger an emotion event, and always ends with a random insight roll in
 * learn_break. An emotion event picks a random row of the "emotion" table and resets Parentdream
 * or Pressure to 50; it may run a chat whose callback applies that row through things_effect and
 * shows a popup. The already_parent, already_self and inEvent flags live on lifeprocess_manager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
public class lifeprocess : MonoBehaviour {
    // Values of Type.
    public enum LifeAffair { Study = 1, Amuse = 2 }

	//数据构造
    public int Id;
	public int Type;
	public int sort;
	public string Image;
	public string Rank;
	public string Name;
	public string Desc;
	public int consensus;
	public int ComicType;
	public string comic;
	public float Wisdom;
	public float Potentiality;
	public float Parentdream;
	public float Pressure;
	public float Face;
	public float IQ;
	public float Eq;
	public float Imagination;
	public float Memory;
	public float Stamination;
	public float Charm;
	public float Confidence;
	public float IQ_round;
	public float EQ_round;
	public float imagination_round;
	public float memory_round;
	public float stamination_round;
	public int remove_id1;
	public int remove_id2;
	public int max_round;
	public int Trick;
	public int Trick_rnd;
	public int friend;
	public int love;
    /// <summary>
    /// CheckAchievement checks these keys in array order and sets at most one per call.
    /// </summary>
    string[] trickAchievements = { "Collect madman", "Mahatma", "Hardcore fans", "Deep experience"};

    /// <summary>
    /// Builds an instance from the table row with the given id. Integer columns are stored into the
    /// float stat fields unchanged, so a column value of 5 becomes 5f.
    /// </summary>
    public static lifeprocess create(int id)
    {
        lifeprocess process = new lifeprocess();

        XmlData row = ReadXml.GetData("lifeprocess", id);
        process.Id = id;
        process.Type = row.GetInt("Type");
        process.sort = row.GetInt("sort");
        process.Image = row.GetString("Image");
        process.Rank = row.GetString("Rank");
        process.Name = row.GetString("Name");
        process.Desc = row.GetString("Desc");
        process.consensus = row.GetInt("consensus");
        process.ComicType = row.GetInt("comic_type");
        process.comic = row.GetString("comic");
        process.Wisdom = row.GetInt("Wisdom");
        process.Potentiality = row.GetInt("Potentiality");
        process.Pressure = row.GetInt("Pressure");
        process.Parentdream = row.GetInt("Parentdream");
        process.Face = row.GetInt("Face");
        process.IQ = row.GetInt("IQ");
        process.Eq = row.GetInt("Eq");
        process.Imagination = row.GetInt("Imagination");
        process.Memory = row.GetInt("Memory");
        process.Stamination = row.GetInt("Stamination");
        process.Charm = row.GetInt("Charm");
        process.Confidence = row.GetInt("Confidence");
        process.IQ_round = row.GetInt("IQ_round");
        process.EQ_round = row.GetInt("EQ_round");
        process.imagination_round = row.GetInt("imagination_round");
        process.memory_round = row.GetInt("memory_round");
        process.stamination_round = row.GetInt("stamination_round");
        process.remove_id1 = row.GetInt("remove_id1");
        process.remove_id2 = row.GetInt("remove_id2");
        process.max_round = row.GetInt("max_round");
        process.Trick = row.GetInt("Trick");
        process.Trick_rnd = row.GetInt("Trick_rnd");
        process.friend = row.GetInt("friend");
        process.love = row.GetInt("love");
        return process;


    }
    /// <summary>
    /// Puts "+" before zero and positive values, so 3 gives "+3" and 0 gives "+0"; -3 gives "-3"
    /// from the number's own minus sign.
    /// </summary>
    public static string plusorminus(int value)
    {
        string sign = value >= 0 ? "+" : string.Empty;
        return sign + value.ToString();
    }

    /// <summary>
    /// Only the stats that change are appended; when none does, the NothingChange text is returned.
    /// </summary>
    public string valuestring()
    {
        // Each nonzero stat is appended as its label text followed by its signed value, with no
        // separator. A negative value gets its minus from float formatting, so Wisdom 5 and IQ -2
        // give the Wisdom label, "+5", the IQ label and "-2" run together. Pressure and
        // Parentdream are not included, though effect applies them.
        string result = string.Empty;
        string sign = Wisdom > 0 ? "+" : string.Empty;
        if (Wisdom != 0) result += ReadXml.GetString("Wisdom") + sign + Wisdom;
        sign = Potentiality > 0 ? "+" : string.Empty;
        if (Potentiality != 0) result += ReadXml.GetString("Potentiality") + sign + Potentiality;
        sign = Face > 0 ? "+" : string.Empty;
        if (Face != 0) result += ReadXml.GetString("ParentFace") + sign + Face;
        sign = IQ > 0 ? "+" : string.Empty;
        if (IQ != 0) result += ReadXml.GetString("IQ") + sign + IQ;
        sign = Eq > 0 ? "+" : string.Empty;
        if (Eq != 0) result += ReadXml.GetString("EQ") + sign + Eq;
        sign = Imagination > 0 ? "+" : string.Empty;
        if (Imagination != 0) result += ReadXml.GetString("Imagination") + sign + Imagination;
        sign = Memory > 0 ? "+" : string.Empty;
        if (Memory != 0) result += ReadXml.GetString("Memory") + sign + Memory;
        sign = Stamination > 0 ? "+" : string.Empty;
        if (Stamination != 0) result += ReadXml.GetString("Stamination") + sign + Stamination;
        sign = Charm > 0 ? "+" : string.Empty;
        if (Charm != 0) result += ReadXml.GetString("Charm") + sign + Charm;
        sign = Confidence > 0 ? "+" : string.Empty;
        if (Confidence != 0) result += ReadXml.GetString("Confidence") + sign + Confidence;
        sign = IQ_round > 0 ? "+" : string.Empty;
        if (IQ_round != 0) result += ReadXml.GetString("RoundIQ") + sign + IQ_round;
        sign = EQ_round > 0 ? "+" : string.Empty;
        if (EQ_round != 0) result += ReadXml.GetString("RoundEQ") + sign + EQ_round;
        sign = imagination_round > 0 ? "+" : string.Empty;
        if (imagination_round != 0) result += ReadXml.GetString("RoundImagination") + sign + imagination_round;
        sign = memory_round > 0 ? "+" : string.Empty;
        if (memory_round != 0) result += ReadXml.GetString("RoundMemory") + sign + memory_round;
        sign = stamination_round > 0 ? "+" : string.Empty;
        if (stamination_round != 0) result += ReadXml.GetString("RoundStamination") + sign + stamination_round;
        return result == string.Empty ? ReadXml.GetString("NothingChange") : result;
    }
    //相关效果
    public void effect()
    {
        // Every change is added to the player, including Pressure and Parentdream.
        player_data.Player_data_instance.Wisdom += this.Wisdom;
        player_data.Player_data_instance.Potentiality += this.Potentiality;
        player_data.Player_data_instance.Pressure += this.Pressure;
        player_data.Player_data_instance.Parentdream += this.Parentdream;
        player_data.Player_data_instance.Face += this.Face;
        player_data.Player_data_instance.Iq += this.IQ;
        player_data.Player_data_instance.Eq += this.Eq;
        player_data.Player_data_instance.Imagination += this.Imagination;
        player_data.Player_data_instance.Memory += this.Memory;
        player_data.Player_data_instance.Stamination += this.Stamination;
        player_data.Player_data_instance.Charm += this.Charm;
        player_data.Player_data_instance.Confidence += this.Confidence;
        player_data.Player_data_instance.IQ_round += this.IQ_round;
        player_data.Player_data_instance.EQ_round += this.EQ_round;
        player_data.Player_data_instance.Imagination_round += imagination_round;
        player_data.Player_data_instance.Memory_round += memory_round;
        player_data.Player_data_instance.Stamination_round += stamination_round;
        print(this.Trick + "TrickTrick");
        // A trick is a candidate only if the row names one, the player has not learned it yet, and
        // that trick's maxround is still above the current round. Trick_rnd then goes to
        // NumbercialDesigner.probability to decide whether it is learned.
        if (Trick != 0 && !trick_manager.InstanceManager.LearnedTricks.ContainsKey(Trick) && trick.create(Trick).maxround > player_data.Player_data_instance.Round_current)
        {
            //这里算概率
            if (NumbercialDesigner.probability(Trick_rnd))
            {
                trick_manager.InstanceManager.LearnedTricks.Add(Trick, trick.create(Trick));
                // The current record tracks learned tricks apart from trick_manager. Only the
                // first time a trick enters the record are its per-round family bonuses from the
                // "trick" table added and the collection achievements re-checked.
                if(!record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.ContainsKey(Trick))
                {
                    XmlData trickRow = ReadXml.GetData("trick", Trick);
                    record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.Add(Trick, false);
                    record_manager.InstanceManagerRecord.CurrentRecord.family_IQ_round += trickRow.GetInt("IQ_round");
                    record_manager.InstanceManagerRecord.CurrentRecord.family_EQ_round += trickRow.GetInt("EQ_round");
                    record_manager.InstanceManagerRecord.CurrentRecord.family_StaminationRound += trickRow.GetInt("stamination_round");
                    record_manager.InstanceManagerRecord.CurrentRecord.family_MemoryRound += trickRow.GetInt("memory_round");
                    record_manager.InstanceManagerRecord.CurrentRecord.family_ImaginationRound += trickRow.GetInt("imagination_round");
                    CheckAchievement();
                }

                // The list is re-sorted and "trick_list_init" is broadcast after the add, so
                // listeners rebuild from the new contents.
                trick_manager.InstanceManager.showcue();
                trick_manager.InstanceManager.trick_sort();
                MessageCenter.sendMessage("trick_list_init", null);
                // No tip is shown in rounds before trick_tips_round.
                if (player_data.Player_data_instance.Round_current >= player_data.trick_tips_round)
                {
                    TipsManager.instance.AddTips(ReadXml.GetString("GetTrick") + trick.create(Trick).name, 1);
                }
            }
        }
        // A friend id of 0 means the row touches no friend; otherwise love is added to that
        // friend's entry.
        if (friend != 0)
        {
            player_data.Player_data_instance.FriendlistDictionary[friend] += love;
        }
        // Emotion events start one round after emotion_open_round and are skipped while the
        // manager's roundpoint is 9.
        if (player_data.Player_data_instance.Round_current >= player_data.emotion_open_round + 1 && lifeprocess_manager.InstanceLifeprocessManager.roundpoint != 9)
        {
            is_emotion();
        }
        // Runs on every call, whether or not a trick or emotion happened.
        learn_break();

    }

    /// <summary>
    /// Computes the percentage of all trick ids that appear in the record, rounded to two decimals;
    /// 3 recorded out of 12 gives 25.0. The first key in array order whose threshold is below that
    /// value is set and the loop stops, so a later key is reached only when no earlier threshold is
    /// exceeded.
    /// </summary>
    private void CheckAchievement()
    {
        double value = Math.Round(100f * record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.Count / ReadXml.GetIDList("trick").Count,2);
        for(int i=0;i<trickAchievements.Length;i++)
        {
            if(value>ReadXml.GetAchievement(trickAchievements[i]))
            {
                global_data.InstanceGlobalData.SetAchievement(trickAchievements[i]);
                break;
            }
        }
    }

    /// <summary>
    /// Parent mood is checked before pressure. A parent event sets already_parent and returns, so
    /// the pressure check is skipped on that call. While already_parent is set, the parent checks
    /// do nothing.
    /// </summary>
    public void is_emotion()
    {
        // Below 10 a low-Parentdream event always fires. From 10 up to 39 the chance value is (1 -
        // Parentdream/100)^4 * 100, truncated; Parentdream 20 gives 0.8^4 = 0.4096, so 40.
        if (player_data.Player_data_instance.Parentdream < 40 && !lifeprocess_manager.InstanceLifeprocessManager.already_parent)//差
        {
            if (player_data.Player_data_instance.Parentdream < 10)
            {
                emotion_thing(1);
                lifeprocess_manager.InstanceLifeprocessManager.already_parent = true;
                return;
            }
            else
            {
            if (NumbercialDesigner.probability((int)(Math.Pow(1f - player_data.Player_data_instance.Parentdream / 100f, 4) * 100)) && !lifeprocess_manager.InstanceLifeprocessManager.already_parent)
            {
                emotion_thing(1);
                lifeprocess_manager.InstanceLifeprocessManager.already_parent = true;
                return;
            }
            }
        }
        // Above 90 a high-Parentdream event always fires. Above 70 up to 90 the chance value is
        // (Parentdream/100)^3 * 100, truncated, so 80 gives 51.
        if (player_data.Player_data_instance.Parentdream > 70 && !lifeprocess_manager.InstanceLifeprocessManager.already_parent)//好
        {
            if (player_data.Player_data_instance.Parentdream > 90)
            {
                emotion_thing(2);
                audio_manager.InstanceAudioManager.PlayAudio("goodthing");
                lifeprocess_manager.InstanceLifeprocessManager.already_parent = true;
                return;
            }
            else
            {
            if (NumbercialDesigner.probability((int)(Math.Pow(player_data.Player_data_instance.Parentdream / 100f, 3) * 100)) && !lifeprocess_manager.InstanceLifeprocessManager.already_parent)
            {
                emotion_thing(2);
                audio_manager.InstanceAudioManager.PlayAudio("goodthing");
                lifeprocess_manager.InstanceLifeprocessManager.already_parent = true;
                return;
            }
            }
        }
        // Pressure above 90 fires event 4 whenever already_self is not set. Pressure strictly
        // between 0 and 30, after round 12, may fire event 3 with chance value (1 -
        // Pressure/100)^3 * 100; Pressure 20 gives 51. Pressure of exactly 0 never fires it.
        if (player_data.Player_data_instance.Pressure > 90 && !lifeprocess_manager.InstanceLifeprocessManager.already_self)//压力太大
        {
            emotion_thing(4);
            lifeprocess_manager.InstanceLifeprocessManager.already_self = true;
            audio_manager.InstanceAudioManager.PlayAudio("badthing");
        }
        else if (player_data.Player_data_instance.Pressure > 0 && player_data.Player_data_instance.Pressure < 30 && player_data.Player_data_instance.Round_current > 12 && !lifeprocess_manager.InstanceLifeprocessManager.already_self && NumbercialDesigner.probability((int)(Math.Pow(1f - player_data.Player_data_instance.Pressure / 100f, 3) * 100)))//没压力
        {
            print("压力刚好，动力十足！");
            audio_manager.InstanceAudioManager.PlayAudio("goodthing");
            emotion_thing(3);
            lifeprocess_manager.InstanceLifeprocessManager.already_self = true;

        }
    }
    /// <summary>
    /// Types 1 and 2 come from low and high Parentdream, types 3 and 4 from low and high Pressure,
    /// as chosen in is_emotion.
    /// </summary>
    public void emotion_thing(int type)
    {
        // inEvent is set here and cleared here only when the chosen emotion has no chat. In that
        // case things_effect is not called and no popup appears.
        lifeprocess_manager.InstanceLifeprocessManager.inEvent = true;
        List<int> emotionIds = ReadXml.GetIDList("emotion", "type", type.ToString());
        // Random.Range with int bounds excludes the maximum, so any id in the list can be picked;
        // an empty list makes the index lookup throw.
        int rnd = UnityEngine.Random.Range(0, emotionIds.Count);
        int chatId = ReadXml.GetData("emotion", emotionIds[rnd]).GetInt("chat");
        if(chatId!=0)
        {
            // The lambda captures the chosen list and index, so things_effect applies that emotion
            // row when chat_manager invokes the callback.
            chat_manager.InstanceChatManager.start_chat(chatId, 0, 0, () => { things_effect(emotionIds[rnd]); }, null, null);}
        else
        {
            lifeprocess_manager.InstanceLifeprocessManager.inEvent = false;
        }

        // The switch runs right away, without waiting for the chat. The matching stat is reset to
        // 50 and a shake message is sent: "2" for types 1 and 4, "1" for types 2 and 3. Types 3
        // and 4 also add a mood status of type 2 or 1.
        switch (type)
        {
            case 1: reset_parent_emotion(); MessageCenter.sendMessage("parentdream_shake", new keyValueUpdate(2.ToString(), null)); break;
            case 2: reset_parent_emotion();facereward_manager.InstanceFacerewardManager.showcount();MessageCenter.sendMessage("parentdream_shake", new keyValueUpdate(1.ToString(), null)); break;
            case 3: reset_self_emotion(); addstatus(2); MessageCenter.sendMessage("pressure_shake", new keyValueUpdate(1.ToString(), null)); break;
            case 4: reset_self_emotion(); addstatus(1); MessageCenter.sendMessage("pressure_shake", new keyValueUpdate(2.ToString(), null)); break;
        }
    }

    /// <summary>
    /// With six or more statuses, one is removed first: type 2 for a new type 1, type 1 for
    /// anything else. The new status is added only if it is not already held, so a duplicate pick
    /// after a removal leaves the list one shorter.
    /// </summary>
    public void addstatus(int type)
    {
        if (player_data.Player_data_instance.status.Count > 5)
        {
            if (type == 1) remove_status(2);
            else remove_status(1);
        }
        List<int> statusIds = ReadXml.GetIDList("status", "type", type.ToString());
        // Same exclusive upper bound as above, so any status id of the type can be chosen.
        int rnd = UnityEngine.Random.Range(0, statusIds.Count);
        //重复检测
        if (!player_data.Player_data_instance.status.Contains(statusIds[rnd]))
        {
            player_data.Player_data_instance.status.Add(statusIds[rnd]);
            TipsManager.instance.AddTips(ReadXml.GetString("NewHeartState")+ ReadXml.GetData("status", statusIds[rnd]).GetString("name"), 1);
        }
    }
    public void remove_status(int needtype)
    {
        // Zero marks "none found", so a status id of 0 cannot be matched. The loop keeps the last
        // status of the wanted type. If none has that type, the entry at index 0 (the earliest
        // still held) is removed instead, which needs a non-empty list.
        int matchedStatus = 0;
        for (int i = 0, j = player_data.Player_data_instance.status.Count; i < j; i++)
        {
            if (ReadXml.GetData("status", player_data.Player_data_instance.status[i]).GetInt("type") == needtype)
            {
                matchedStatus = player_data.Player_data_instance.status[i];
            }
        }

        if (matchedStatus != 0)
        {
            player_data.Player_data_instance.status.Remove(matchedStatus);
        }
        else
        {
            player_data.Player_data_instance.status.RemoveAt(0);
        }
    }

    public void things_effect(int id)
    {
        // Wisdom, potentiality and shadow are flat additions. The other seven stats treat the
        // column as a percent of the current value, rounded up: Iq 80 with IQ 10 gives +8, and Iq
        // 90 with IQ -5 gives -4.5, rounded up to -4.
        XmlData emotionRow = ReadXml.GetData("emotion", id);
        player_data.Player_data_instance.Wisdom += emotionRow.GetInt("wisdom");
        player_data.Player_data_instance.Potentiality += emotionRow.GetInt("potentiality");
        player_data.Player_data_instance.Iq += Mathf.CeilToInt(player_data.Player_data_instance.Iq * emotionRow.GetInt("IQ") / 100f);
        player_data.Player_data_instance.Eq += Mathf.CeilToInt(0.01f * emotionRow.GetInt("EQ") * player_data.Player_data_instance.Eq);
        player_data.Player_data_instance.Imagination += Mathf.CeilToInt(0.01f * emotionRow.GetInt("imagination") * player_data.Player_data_instance.Imagination);
        player_data.Player_data_instance.Memory += Mathf.CeilToInt(0.01f * emotionRow.GetInt("memory") * player_data.Player_data_instance.Memory);
        player_data.Player_data_instance.Stamination += Mathf.CeilToInt(0.01f * emotionRow.GetInt("stamination") * player_data.Player_data_instance.Stamination);
        player_data.Player_data_instance.Charm += Mathf.CeilToInt(0.01f * emotionRow.GetInt("charm") * player_data.Player_data_instance.Charm);
        player_data.Player_data_instance.Confidence += Mathf.CeilToInt(0.01f * emotionRow.GetInt("confidence") * player_data.Player_data_instance.Confidence);
        player_data.Player_data_instance.Shadow += emotionRow.GetInt("shadow");
        // The popup is parented to the manager's object, and its close button destroys it.
        GameObject popup = Instantiate(lifeprocess_manager.InstanceLifeprocessManager.EmotionGameObject, lifeprocess_manager.InstanceLifeprocessManager.gameObject.transform.position, Quaternion.identity, lifeprocess_manager.InstanceLifeprocessManager.gameObject.transform);
        popup.transform.Find("close").GetComponent<Button>().onClick.AddListener(delegate() { Destroy(popup.gameObject); print("is button"); });
        popup.transform.Find("name").gameObject.GetComponent<Text>().text = emotionRow.GetString("name");
        // The shadow column is parsed with int.Parse, so a non-integer value throws here. Zero or
        // more is shown with "+" in red; negatives are shown in yellow.
        if (int.Parse(emotionRow.GetString("shadow")) >= 0)
        {
            popup.transform.Find("shadow").gameObject.GetComponent<Text>().text = "+" + emotionRow.GetString("shadow");
            popup.transform.Find("shadow").gameObject.GetComponent<Text>().color = Color.red;
        }
        if (int.Parse(emotionRow.GetString("shadow")) < 0)
        {
            popup.transform.Find("shadow").gameObject.GetComponent<Text>().text = emotionRow.GetString("shadow");
            popup.transform.Find("shadow").gameObject.GetComponent<Text>().color = Color.yellow;
        }
        // The loop keeps the last nonzero stat in array order, so when several change only that
        // one's value and icon appear. The icon is loaded from a path built from the stat name.
        string valueText = string.Empty;
        string[] statNames = new string[9] { "wisdom", "potentiality", "IQ", "EQ", "imagination", "memory", "stamination", "charm", "confidence" };
        foreach (string statName in statNames)
        {
            string statValue = emotionRow.GetString(statName);
            if (statValue != 0.ToString())
            {
                valueText = statValue;
                popup.transform.Find("image_property").gameObject.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/" + statName, typeof(Sprite)) as Sprite;
            }
        }
        popup.transform.Find("image_property").gameObject.GetComponent<Image>().SetNativeSize();


        Color valueColor = new Color();
        // If every stat is zero, valueText stays empty and the label stays empty. A "%" suffix is
        // stripped only for the sign check; the label keeps it.
        if (valueText != string.Empty && int.Parse(valueText.Replace("%",string.Empty)) >= 0)
        {
            valueText = "+" + valueText;
            valueColor = Color.yellow;
        }

        else
            valueColor=Color.red;
 popup.transform.Find("property").gameObject.GetComponent<Text>().text = valueText;
        popup.transform.Find("property").gameObject.GetComponent<Text>().color = valueColor;
        popup.transform.Find("property").gameObject.GetComponent<Text>().text = valueText;
        // Only emotions whose type is neither 1 nor 4 give a reward, and only from
        // emotion_open_round on. Half the time the reward is one extra RewardTimes. Otherwise it
        // is the round's money after shop_open_round, and the extra RewardTimes before it.
        if (player_data.Player_data_instance.Round_current >= player_data.emotion_open_round && emotionRow.GetString("type") != 1.ToString() && emotionRow.GetString("type") != 4.ToString())
        {
            if (NumbercialDesigner.probability(50))
            {
                facereward_manager.InstanceFacerewardManager.RewardTimes += 1;
                popup.transform.Find("image_money").gameObject.GetComponent<Image>().sprite = Resources.Load("UI/emotion/suoqucishu", typeof(Sprite)) as Sprite;
                popup.transform.Find("Image").gameObject.GetComponent<Image>().SetNativeSize();
                popup.transform.Find("money").gameObject.GetComponent<Text>().text = ("+1").ToString();
                facereward_manager.InstanceFacerewardManager.showcount();
            }
            else
            {
                if (player_data.Player_data_instance.Round_current > player_data.shop_open_round)
                {
                    player_data.Player_data_instance.Money += player_data.Player_data_instance.Round_money;
                    popup.transform.Find("money").gameObject.GetComponent<Text>().text = "+" + player_data.Player_data_instance.Round_money.ToString();
                    popup.transform.Find("image_money").gameObject.GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/money", typeof(Sprite)) as Sprite;
                    popup.transform.Find("Image").gameObject.GetComponent<Image>().SetNativeSize();
                }
                else
                {
                    facereward_manager.InstanceFacerewardManager.RewardTimes += 1;
                    popup.transform.Find("image_money").gameObject.GetComponent<Image>().sprite = Resources.Load("UI/emotion/suoqucishu", typeof(Sprite)) as Sprite;
                    popup.transform.Find("Image").gameObject.GetComponent<Image>().SetNativeSize();
                    popup.transform.Find("money").gameObject.GetComponent<Text>().text = ("+1").ToString();
                    facereward_manager.InstanceFacerewardManager.showcount();
                }
            }
        }
        else
        {
            // The other emotions clear the reward icon and text.
            popup.transform.Find("image_money").gameObject.GetComponent<Image>().sprite = null;
            popup.transform.Find("money").gameObject.GetComponent<Text>().text = string.Empty.ToString();
        }
        // Types 1 and 4 get the "emotion_bad" background and the "wuya" object; other types get
        // "emotion_good" and the "explode1_L" object.
        if (emotionRow.GetInt("type") == 1 || emotionRow.GetInt("type") == 4)
        {
            popup.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Resources.Load("UI/emotion/emotion_bad", typeof(Sprite)) as Sprite;
            popup.transform.Find("wuya").gameObject.SetActive(true);
            popup.transform.Find("explode1_L").gameObject.SetActive(false);
        }
        else
        {
            popup.transform.Find("Image").gameObject.GetComponent<Image>().sprite = Resources.Load("UI/emotion/emotion_good", typeof(Sprite)) as Sprite;
            popup.transform.Find("wuya").gameObject.SetActive(false);
            popup.transform.Find("explode1_L").gameObject.SetActive(true);
        }
        // The zero-duration tween snaps the popup to a tenth of its size. It then grows to full
        // size over 0.2 seconds and shakes once on completion.
        popup.transform.DOScale(new Vector3(0.1f, 0.1f, 1), 0);
        Tweener growTweener = popup.transform.DOScale(new Vector3(1, 1, 1), 0.2f);
        growTweener.OnComplete(delegate { popup.transform.DOShakeScale(0.2f, new Vector3(0.3f, 0.3f, 1), 1, 90, true); });

    }
    /// <summary>
    /// The roll runs from 0 to 99. Rolls 0–15 (16%) add 30 potentiality, 16–22 (7%) add 45 and
    /// 23–25 (3%) add 60; the remaining 74% add nothing. Each hit spawns a "lingwu" Spine object
    /// under the comic node.
    /// </summary>
    public void learn_break()
    {
        int roll = UnityEngine.Random.Range(0, 100);
        // A previous "lingwu(Clone)" is destroyed before the roll is applied when the comic node
        // has exactly two children.
        if (lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic").transform.childCount == 2)
        {
            Destroy(lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.transform.Find("comic").Find("lingwu(Clone)").gameObject);
        }
        if (roll <= 15)
        {
            player_data.Player_data_instance.Potentiality += 30;
            GameObject insight=(GameObject)Instantiate(Resources.Load("UIpanel/lingwu"), lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic/spine/Image").position, Quaternion.identity, lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic"));//获得30顿悟
            Transform imageTransform = lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic/spine/Image");
            // The 30-point insight is placed at the comic image's local position.
            insight.transform.localPosition = imageTransform.localPosition;
            lzhspine.change_anim_ui(insight.GetComponent<SkeletonGraphic>(), insight.GetComponent<SkeletonGraphic>().SkeletonDataAsset, "2", false);
        }
        if (roll > 15 && roll <= 22)
        {
            player_data.Player_data_instance.Potentiality += 45;
            GameObject insight = (GameObject)Instantiate(Resources.Load("UIpanel/lingwu"), lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic").Find("spine").Find("Image").transform.position, Quaternion.identity, lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic").transform);
            // The 45- and 60-point insights are shifted 200 left and 130 up in anchored
            // coordinates from where they were spawned.
            insight.GetComponent<RectTransform>().anchoredPosition = new Vector2(insight.GetComponent<RectTransform>().anchoredPosition.x - 200, insight.GetComponent<RectTransform>().anchoredPosition.y + 130);
            lzhspine.change_anim_ui(insight.GetComponent<SkeletonGraphic>(), insight.GetComponent<SkeletonGraphic>().SkeletonDataAsset, "3", false);
        }
        if (roll > 22 && roll <= 25)
        {
            player_data.Player_data_instance.Potentiality += 60;
            GameObject insight = (GameObject)Instantiate(Resources.Load("UIpanel/lingwu"), lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic").Find("spine").Find("Image").transform.position, Quaternion.identity, lifeprocess_manager.InstanceLifeprocessManager.PanelProcesscurrent.transform.Find("comic").transform);
            insight.GetComponent<RectTransform>().anchoredPosition = new Vector2(insight.GetComponent<RectTransform>().anchoredPosition.x - 200, insight.GetComponent<RectTransform>().anchoredPosition.y + 130);
            lzhspine.change_anim_ui(insight.GetComponent<SkeletonGraphic>(), insight.GetComponent<SkeletonGraphic>().SkeletonDataAsset, "4", false);

        }
    }
    /// <summary>
    /// Waits 0.27 seconds, then deactivates the given object.
    /// </summary>
    IEnumerator closelingwuEnumerator(GameObject aGameObject)//子协同延迟组件
    {
        print("lingwu is await");
        yield return new WaitForSeconds(0.27f);
        aGameObject.SetActive(false);
    }
    /// <summary>
    /// emotion_thing calls this after each parent event, putting Parentdream back to 50, between
    /// the 40 and 70 trigger thresholds.
    /// </summary>
    public void reset_parent_emotion()
    {
        player_data.Player_data_instance.Parentdream = 50;
    }
    public void reset_self_emotion()
    {
        player_data.Player_data_instance.Pressure = 50;
    }
    void Start () {
     
    }
    /// <summary>
    /// Deep-copies a list by serialising it to JSON with Newtonsoft.Json and reading it back, so
    /// only what JSON serialises survives the copy. Returns null when the argument is not a
    /// List&lt;T&gt;.
    /// </summary>
    public static List<T> Clone<T>(object list)
    {
        List<T> source = list as List<T>;
        if (source == null)
        {
            return null;
        }
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(source);
        return Newtonsoft.Json.JsonConvert.DeserializeObject<List<T>>(json);
    }
}
