/*
 * Keeps the player's learned tricks keyed by id. trick_delete drops tricks whose maxround has been
 * reached, posts a notice for each, re-ranks the rest and broadcasts "trick_list_init". trick_sort
 * lists ids by descending rank in TricksrankInts. Start sets InstanceManager and, before round 6,
 * grants trick 8010001 and records it in RecordTrickDictionary with false if it is absent there.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class trick_manager : MonoBehaviour
{
    public static trick_manager InstanceManager;
    private SerializableDictionary<int, trick> learnedTricks;
    public List<int> TricksrankInts;
    public GameObject itemobj;
    public GameObject ItemlistGameObject;

    public SerializableDictionary<int, trick> LearnedTricks
    {
        get
        {
            // Built only on first access from the current record's LearnedTrickList; setting the
            // property to null makes the next read rebuild it.
            if (learnedTricks == null)
            {
                learnedTricks = new SerializableDictionary<int, trick>();
                if (record_manager.InstanceManagerRecord.CurrentRecord.LearnedTrickList.Count != 0)
                {
                    foreach (int trickId in record_manager.InstanceManagerRecord.CurrentRecord.LearnedTrickList)
                    {
                        learnedTricks.Add(trickId, trick.create(trickId));
                    }
                }
            }
            return learnedTricks;
        }
        set { learnedTricks = value; }
    }

    public void trick_sort()//按rank从高到低排序
    {
        // orderby is a stable sort, so tricks of equal rank keep the dictionary's enumeration
        // order.
        var ranked = from pair in LearnedTricks
                     orderby pair.Value.rank descending
                     select pair;
        TricksrankInts = new List<int>();
        foreach (var pair in ranked)
        {
            TricksrankInts.Add(pair.Key);
        }
    }

    public void trick_delete()//移除已经超过maxround的trick
    {
        // Ids are collected first and removed in a second loop, so the collection is not changed
        // while its Keys are being enumerated.
        List<int> expired = new List<int>();
        foreach (int trickId in LearnedTricks.Keys)
        {
            trick current = LearnedTricks[trickId];
            // A trick expires on its maxround round itself: a trick with maxround 5 is removed
            // once Round_current reaches 5.
            if (current.maxround <= player_data.Player_data_instance.Round_current)
            {
                print("LearnedTricks:" + current.id);
                expired.Add(trickId);
                emailbox.InstanceEmailbox.Addemail(current.name + "已经无法再继续为父母赢得面子了！");
            }
        }
        foreach (int trickId in expired)
        {
            LearnedTricks.Remove(trickId);
            print("LearnedTricks.Remove:" + trickId);
        }
        trick_sort();
        MessageCenter.sendMessage("trick_list_init");
    }

    public void showcue()
    {
    }

    public void offcue()
    {
        itemobj.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        InstanceManager = this;
        // The check uses the player's current round, so loading a record at round 6 or later skips
        // the grant.
        if (!InstanceManager.LearnedTricks.ContainsKey(8010001) && player_data.Player_data_instance.Round_current < 6)
        {
            InstanceManager.LearnedTricks.Add(8010001, trick.create(8010001));
            if (!record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.ContainsKey(8010001))
            {
                record_manager.InstanceManagerRecord.CurrentRecord.RecordTrickDictionary.Add(8010001, false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
