/*
 * Models one candidate in the campaign minigame. init fills the stats either from the player's
 * data (type 3) or from a random candidate XML record of the given type. The skill methods then
 * change masses, moral, relation and excuse counts on the acting and target candidates. Each skill
 * call hands a random line from GetTalk, and a result text, to the Panel_candidate singleton for
 * display. FindMaxAdd and FindMinAdd report which flat gain is largest or smallest, as a
 * CandidateProperty.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class candidate : MonoBehaviour
{
    public string name;
    /// <summary>
    /// Three running scores; init sets them and the skill methods raise or cut them by flat amounts
    /// or rounded-up percentages.
    /// </summary>
    public int masses;
    public int moral;
    public int relation;
    /// <summary>
    /// Flat amounts the matching self-boost skill adds on each use; FindMaxAdd and FindMinAdd
    /// compare these three in the order masses, moral, relation.
    /// </summary>
    public int masses_add;
    public int moral_add;
    public int relation_add;
    /// <summary>
    /// Count of exposed slip-ups. defame and report reset the target's count to 0, and defame
    /// multiplies its moral damage by 1.2 raised to this count.
    /// </summary>
    public int excuse_count;
    public int type;
    public float rate;
    /// <summary>
    /// Portrait key: for the player, self1, self2 or self3 by school stage; otherwise the record's
    /// head column.
    /// </summary>
    public string head;


    /// <summary>
    /// Type 3 builds the candidate from player_data; any other type draws a random record whose
    /// type column matches.
    /// </summary>
    public void init(int type)
    {
        this.type = type;
        // Each init starts with no excuses, so reinitialising the component clears the previous
        // count.
        this.excuse_count = 0;
        if (this.type==3)
        {
            print(type);
            this.name = player_data.Player_data_instance.self_name;
            // The player starts at 30 in every score. Each gain is 10 plus one per started block
            // of the stat, e.g. Charm 1200 gives 10 + ceil(2.4) = 13.
            this.masses = 30;
            this.moral = 30;
            this.relation = 30;
            this.masses_add = 10
                + Mathf.CeilToInt(player_data.Player_data_instance.Charm / 500f);
            this.moral_add = 10
                + Mathf.CeilToInt(player_data.Player_data_instance.Eq / 500f);
            // Face uses a 300 divisor, e.g. Face 450 gives 10 + ceil(1.5) = 12.
            this.relation_add = 10
                + Mathf.CeilToInt(player_data.Player_data_instance.Face / 300f);
            this.rate = 0;
            // The three round checks below together cover every round, so the player's head never
            // stays empty; when more than one matches, the last one wins.
            this.head = string.Empty;
            if (player_data.Player_data_instance.Round_current < player_data.start_chuzhong_round)
            {
                this.head = "self1";
            }
            if (player_data.Player_data_instance.Round_current < player_data.start_gaozhong_round && player_data.Player_data_instance.Round_current >= player_data.start_chuzhong_round)
            {
                this.head = "self2";
            }
            if (player_data.Player_data_instance.Round_current >= player_data.start_gaozhong_round)
            {
                this.head = "self3";
            }
        }
        else
        {
            // Picks a random record with the requested type, then copies its stats and portrait
            // key.
            int candidateId = ReadXml.GetRandomID("candidate", "type", type.ToString());
            XmlData candidateXmlData = ReadXml.GetData("candidate", candidateId);
            this.name = candidateXmlData.GetString("name");
            this.masses = candidateXmlData.GetInt("masses");
            this.moral = candidateXmlData.GetInt("moral");
            this.relation = candidateXmlData.GetInt("relation");
            this.masses_add = candidateXmlData.GetInt("masses_add");
            this.moral_add = candidateXmlData.GetInt("moral_add");
            this.relation_add = candidateXmlData.GetInt("relation_add");
            this.rate = 0;
            this.head = candidateXmlData.GetString("head");
        }

    }


    // 技能1 加班费
    public void skill_add_masses(candidate attackCandidate, candidate defenderCandidate)
    {
        // The gain is flat but the side cost is a percentage rounded up, e.g. relation 40 with a
        // roll of 0.07 loses ceil(2.8) = 3.
        this.masses += this.masses_add;
        // 舆论增加时子女关系随机减少关系的5%~10%
        this.relation -= Mathf.CeilToInt(this.relation * UnityEngine.Random.Range(0.05f, 0.1f));
        string excuse_text = string.Empty;
        // 30% chance of an excuse. The count rises on this object, while the message names
        // attackCandidate.
        if (NumbercialDesigner.probability(30f))
        {
            this.excuse_count++;
            excuse_text = attackCandidate.name + "有了话柄！";

        }
        else
        {

        }
        // showTalk gets the line and the speaker. showText gets both sides, the skill number and
        // the excuse text, which stays empty when no excuse was rolled.
        Panel_candidate.InstanceCandidate.showTalk(this.GetTalk(attackCandidate, defenderCandidate, 1),this,1);
        Panel_candidate.InstanceCandidate.showText(attackCandidate, defenderCandidate, 1, excuse_text);


    }

    // 技能2 学习课时表
    public void skill_add_moral(candidate attackCandidate,candidate defenderCandidate)
    {
        // This self-boost never adds an excuse. Masses pays 5–10% of its value, rounded up.
        this.moral += this.moral_add;
        // 道德增加时子女舆论随机减少的5%~10%
        this.masses -= Mathf.CeilToInt(this.masses * UnityEngine.Random.Range(0.05f, 0.1f));
        Panel_candidate.InstanceCandidate.showTalk(this.GetTalk(attackCandidate, defenderCandidate, 2), this, 2);
        Panel_candidate.InstanceCandidate.showText(attackCandidate, defenderCandidate, 2, string.Empty);

    }


    // 技能3 周末补课
    public void skill_add_relation(candidate attackCandidate, candidate defenderCandidate)
    {
        string excuse_text = string.Empty;
        // 50% excuse chance, the highest of the three self-boost skills.
        this.relation += this.relation_add;
        // 关系增加时随机减少道德的5%~10%
        this.moral -= Mathf.CeilToInt(this.moral * UnityEngine.Random.Range(0.05f, 0.1f));
        if (NumbercialDesigner.probability(50f))
        {
            this.excuse_count++;
            excuse_text = attackCandidate.name + "有了话柄！";

        }
        else
        {

        }
        Panel_candidate.InstanceCandidate.showTalk(this.GetTalk(attackCandidate,defenderCandidate, 3), this, 3);
        Panel_candidate.InstanceCandidate.showText(attackCandidate, defenderCandidate, 3, excuse_text);
    }

    // 主动 中伤对方
    public void defame(candidate attackCandidate, candidate defenderCandidate)
    {
        // 降低对方的道德
        defenderCandidate.moral -= Mathf.CeilToInt(defenderCandidate.moral * UnityEngine.Random.Range(0.15f, 0.3f)
            * Mathf.Pow(1.2f, defenderCandidate.excuse_count));
        // The target's moral loss above is 15–30% times 1.2^excuses, taken before the count
        // resets. E.g. moral 50, roll 0.2 and 2 excuses give ceil(50 × 0.2 × 1.44) = ceil(14.4) =
        // 15. The attacker then loses 5–15% of its own moral.
        attackCandidate.moral -= Mathf.CeilToInt(attackCandidate.moral * UnityEngine.Random.Range(0.05f, 0.15f));
        string excuse_text = string.Empty;
        // Reset only after the damage, so the accumulated excuses strengthen this one hit and are
        // then spent.
        defenderCandidate.excuse_count = 0;

        // 70% chance the attacker gains an excuse.
        if (NumbercialDesigner.probability(70f))
        {
            attackCandidate.excuse_count++;
            excuse_text = attackCandidate.name + "有了话柄！";
        }
        else
        {

        }
        // Unlike the self-boost skills, the speaker passed is attackCandidate and the target is
        // added as a fourth argument.
        Panel_candidate.InstanceCandidate.showTalk(this.GetTalk(attackCandidate, defenderCandidate, 4),attackCandidate, 4, defenderCandidate);
        Panel_candidate.InstanceCandidate.showText(attackCandidate, defenderCandidate, 4, excuse_text);


    }

    // 主动 举报对方
    public void report(candidate attackCandidate, candidate defenderCandidate)
    {
        defenderCandidate.relation -= Mathf.CeilToInt(defenderCandidate.relation * UnityEngine.Random.Range(0.15f, 0.3f));
        // Order matters: the attacker's gain is 5–10% of the target's relation after the cut. E.g.
        // target 60 with a 0.2 roll drops by 12 to 48, then a 0.08 roll gives the attacker
        // ceil(3.84) = 4.
        attackCandidate.relation += Mathf.CeilToInt(defenderCandidate.relation * UnityEngine.Random.Range(0.05f, 0.1f));
        attackCandidate.masses -= Mathf.CeilToInt(attackCandidate.masses * UnityEngine.Random.Range(0.05f, 0.15f));
        // Clears the target's excuses without using them, and report never gives the attacker an
        // excuse.
        defenderCandidate.excuse_count = 0;
        Panel_candidate.InstanceCandidate.showTalk(this.GetTalk(attackCandidate, defenderCandidate, 5), attackCandidate, 5, defenderCandidate);
        Panel_candidate.InstanceCandidate.showText(attackCandidate, defenderCandidate, 5, string.Empty);
    }

    // 主动 孤立对方
    public void isolate(candidate attackCandidate, candidate defenderCandidate)
    {
        defenderCandidate.masses -= Mathf.CeilToInt(defenderCandidate.masses * UnityEngine.Random.Range(0.15f, 0.3f));
        // The attacker's relation cost is computed from the target's relation, not its own.
        attackCandidate.relation -= Mathf.CeilToInt(defenderCandidate.relation * UnityEngine.Random.Range(0.05f, 0.1f));
        string excuse_text = string.Empty;


        // 70% chance the attacker gains an excuse.
        if (NumbercialDesigner.probability(70f))
        {
            attackCandidate.excuse_count++;
            excuse_text = attackCandidate.name + "有了话柄！";
        }
        else
        {

        }
        Panel_candidate.InstanceCandidate.showTalk(this.GetTalk(attackCandidate, defenderCandidate, 6), attackCandidate, 6, defenderCandidate);
        Panel_candidate.InstanceCandidate.showText(attackCandidate, defenderCandidate, 6, excuse_text);
    }

    // 主动 结盟对方
    public void Ally(candidate attackCandidate, candidate defenderCandidate)
    {
        // Both sides gain 10–25% masses, each rolled separately, and both pay 5–15% relation. No
        // excuse can be rolled here.
        attackCandidate.masses += Mathf.CeilToInt(attackCandidate.masses * UnityEngine.Random.Range(0.1f, 0.25f));
        defenderCandidate.masses += Mathf.CeilToInt(defenderCandidate.masses * UnityEngine.Random.Range(0.1f, 0.25f));
        attackCandidate.relation -= Mathf.CeilToInt(attackCandidate.relation * UnityEngine.Random.Range(0.05f, 0.15f));
        defenderCandidate.relation -= Mathf.CeilToInt(defenderCandidate.relation * UnityEngine.Random.Range(0.05f, 0.15f));
        Panel_candidate.InstanceCandidate.showTalk(this.GetTalk(attackCandidate, defenderCandidate, 7), attackCandidate, 7, defenderCandidate);
        Panel_candidate.InstanceCandidate.showText(attackCandidate, defenderCandidate, 7, string.Empty);
    }

    // 设置工作坊里面候选人的语音
    public string GetTalk(candidate attackCandidate, candidate defenderCandidate, int type)
    {
        List<string> talkList = new List<string>();
        // Skill numbers match the callers: 1–3 self-boosts, 4 defame, 5 report, 6 isolate, 7 ally.
        // Lines that insert a name use defenderCandidate. Any other number leaves the list empty.
        switch (type)
        {
            case 1:
                talkList.Add("毫无疑问，选" + defenderCandidate.name + "大家选我，我为大家！");
                talkList.Add("我绝对不拿同学一针一线！");
                talkList.Add("让我们班再次伟大！！");
                talkList.Add("为同学们服务，是我一贯宗旨！");
                talkList.Add("大家选我之后，一定不会失望");
                talkList.Add("相信大家会投我庄严的一票！");
                talkList.Add("我最爱服务，做人不能自顾自！");
                talkList.Add("忠于同学，也忠于内心！选我，选我！");
                talkList.Add("现在老师抓得严，我会给大家更多的喘息空间！");
                talkList.Add("作业问题不用担心，我最喜欢为大家服务了！");
                break;
            case 2:
                talkList.Add("我觉得我" + defenderCandidate.name + "可以为大家做个表率！");
                talkList.Add("我" + defenderCandidate.name + "一定能起模范带头作用！");
                talkList.Add("大海航行靠舵手，我是道德小能手");
                talkList.Add("道德谁先行？全靠我车头带！");
                talkList.Add("扶老奶奶过马路，我每星期都做一次！");
                talkList.Add("值日的时候，我从不迟到早退！");
                talkList.Add("有困难就找我，我是道德小楷模！");
                talkList.Add("我只说一句！我爸是处长！");
                talkList.Add("根正苗红这个成语，就是为我量身定做");
                talkList.Add("班里谁能比我更有带头作用呢？");
                break;
            case 3:
                talkList.Add("我可是老师的得力小助手！");
                talkList.Add("老师，上次那块手表跑的还准吗？");
                talkList.Add("为老师分忧！让老师开心！");
                talkList.Add("一日为师终身为父");
                talkList.Add("班主任真是赛过我亲爷爷啊~");
                talkList.Add("老师说东，我绝不往西！");
                talkList.Add("我给老师解决每年活动的赞助费！");
                talkList.Add("老师太辛苦了！要多保重身体啊！");
                talkList.Add("老师，您最大的缺点就是太不注意身体了！");
                talkList.Add("我和老师沟通最多！最合适！");
                break;
            case 4:
                talkList.Add(defenderCandidate.name + "做过什么大家都清楚！！");
                talkList.Add(defenderCandidate.name + "想继续搞自己那套，我们坚决不答应！");
                talkList.Add(defenderCandidate.name + "似乎还没脱离低级趣味啊！");
                talkList.Add("不知道给老师打小报告的那位，心里无愧吗？");
                talkList.Add("我就知道是" + defenderCandidate.name + "干的！");
                talkList.Add("看来" + defenderCandidate.name + "的事，大家都清楚了吧！");
                talkList.Add("我从未见过" + defenderCandidate.name + "如此厚颜无耻之人");
                talkList.Add("我从没说过" + defenderCandidate.name + "的不是，大家自己分析");
                talkList.Add("生活最喜欢" + defenderCandidate.name + "的不是，大家自己分析");
                talkList.Add(defenderCandidate.name + "一屋都不扫，怎么扫天下？");
                break;
            case 5:
                talkList.Add("老师我举报" + defenderCandidate.name + "!");
                talkList.Add("我举报" + defenderCandidate.name + "，邪不压正！");
                talkList.Add("我不匿名了！" + defenderCandidate.name + "就是那件事的罪魁祸首！");
                talkList.Add(defenderCandidate.name + "别想逍遥法外了！");
                talkList.Add(defenderCandidate.name + "，你的事，我已经告诉老师了！");
                talkList.Add(defenderCandidate.name + "我已经举报你了，你自首吧！");
                talkList.Add(defenderCandidate.name + "的事情，早晚大白于天下！");
                talkList.Add("我检举！我揭发！");
                talkList.Add("我检举！绝不让" + defenderCandidate.name + "逍遥法外！");
                break;
            case 6:
                talkList.Add("我们都别理" + defenderCandidate.name);
                talkList.Add("你看" + defenderCandidate.name + "这样的人，真不好过啊！");
                talkList.Add("别理" + defenderCandidate.name + "，就他戏多！");
                talkList.Add("咱们聊聊" + defenderCandidate.name + "的事儿，好不好？");
                talkList.Add("你们没发现最近" + defenderCandidate.name + "特烦人吗？");
                talkList.Add("我就觉得" + defenderCandidate.name + "不像好人！");
                talkList.Add("都说" + defenderCandidate.name + "爱说别人闲话！");
                talkList.Add("我就觉得" + defenderCandidate.name + "偷偷跟老师说了什么！");
                talkList.Add("最好" + defenderCandidate.name + "跟咱们解释下到底谁告密了！");
                break;
            case 7:
                talkList.Add(defenderCandidate.name + ",大家对咱们都很期待啊！");
                talkList.Add(defenderCandidate.name + "和我是好朋友！我们共同进步！");
                talkList.Add(defenderCandidate.name + "和我一直是战略合作关系！");
                talkList.Add(defenderCandidate.name + "的事，就是我的事！");
                talkList.Add(defenderCandidate.name + "和我一样，都为大家服务！");
                talkList.Add(defenderCandidate.name + "和我特别投缘");
                talkList.Add(defenderCandidate.name + "就是我的代言人！");
                talkList.Add(defenderCandidate.name + "的意见就是我的意见！！");
                talkList.Add("没人能分裂我和" + defenderCandidate.name);
                talkList.Add("我和" + defenderCandidate.name + "是不可分割的一部分！");
                break;
        }

        // One line is drawn from the list built for this skill number.
        return syvenex_lib.randomItem_inList<string>(talkList);
    }

    // 找出基础属性加成最大的属性
    public CandidateProperty FindMaxAdd()
    {
        // The result is the array index cast to CandidateProperty: 0 for masses_add, 1 for
        // moral_add, 2 for relation_add.
        int[] adds = { this.masses_add, this.moral_add, this.relation_add };
        // Starts at 0 with a strict comparison, so ties keep the earlier index, and gains that are
        // all 0 or less give index 0. E.g. gains 12, 15, 15 give 1.
        int maxAdd = 0;
        int propertyIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            if (adds[i] > maxAdd)
            {
                maxAdd = adds[i];
                propertyIndex = i;
            }
        }
        return (CandidateProperty)propertyIndex;
    }

    // 找出基础属性加成最小的属性
    public CandidateProperty FindMinAdd()
    {
        int[] adds = { this.masses_add, this.moral_add, this.relation_add };
        // Starts at int.MaxValue so the first gain always replaces it; ties keep the earlier
        // index, e.g. 12, 10, 10 give 1.
        int minAdd = int.MaxValue;
        int propertyIndex = 0;
        for (int i =0;i<3;i++)
        {
            if(adds[i]<minAdd)
            {
                minAdd = adds[i];
                propertyIndex = i;
            }
        }
        return (CandidateProperty)propertyIndex;
    }



}
