/*
 * Loads comedy entries from the "comedy" XML list and, at each week end, checks every entry
 * against the current save and player state to offer those that qualify. Start sets the static
 * instance and loads Document, and ComedyList turns Document into comedy objects on first read and
 * caches them. week_end walks that list through is_comedy_condition, which reads round,
 * generations, shadow, statuses, learned skills, girl affection and the unlocked-comedy record
 * from other managers, then adds a button for each passing entry that has a chat.
 */
using System.Collections.Generic;
using UnityEngine;

public class comedy_manager : MonoBehaviour {
    public static comedy_manager instanceManager;
    public XmlList Document;
    void Start () {
        instanceManager = this;
        Document = ReadXml.GetList ("comedy");
    }

    void Update () {

    }

    private List<comedy> comedyList;
    public List<comedy> ComedyList {
        get {
            // Built once, lazily, from Document, so Start must have loaded Document by then;
            // setting the property replaces the cache, and setting null causes a rebuild on the
            // next read.
            if (null == comedyList) {
                comedyList = new List<comedy> ();
                foreach (var item in Document.value) {
                    comedyList.Add (CreateComedy (item.Key, item.Value));
                }
            }
            return comedyList;
        }
        set {
            comedyList = value;
        }
    }
    /// <summary>
    /// Maps each snake_case XML column to its field, and the XML key becomes the id.
    /// </summary>
    public comedy CreateComedy (int id, XmlData data) {
        comedy myComedy = new comedy () {
            id = id,
                generation = data.GetInt ("generation"),
                generationMax = data.GetInt ("generation_max"),
                round_min = data.GetInt ("round_min"),
                round_max = data.GetInt ("round_max"),
                uncontain_id = data.GetInt ("uncontain_id"),
                contain_id = data.GetInt ("contain_id"),
                contain_skill = data.GetInt ("contain_skill"),
                contain_status = data.GetInt ("contain_status"),
                love1001 = data.GetInt ("love1001"),
                love1002 = data.GetInt ("love1002"),
                love1003 = data.GetInt ("love1003"),
                love1004 = data.GetInt ("love1004"),
                love1005 = data.GetInt ("love1005"),
                love1006 = data.GetInt ("love1006"),
                love1007 = data.GetInt ("love1007"),
                shadow = data.GetInt ("shadow"),
                chat_id = data.GetInt ("chat_id"),
                chat_type_id = data.GetInt ("chat_type_id"),
                isWegameDlc = data.GetInt ("is_wegame_dlc"),
        };
        return myComedy;
    }
    public void week_end () {
        print (player_data.Player_data_instance.Round_current);
        foreach (var item in ComedyList) {
            if (is_comedy_condition (item)) {
                print ("comedy is true   " + item);
                // Entries with chat_id 0 pass the check but get no button and no analytics event;
                // the design event name is the ComedyOpen prefix followed by the id.
                if (item.chat_id != 0) {
                    action_manager.InstanceActionManager.add_button_comedy (item.id);
                    GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.ComedyOpen + item.id);
                }
            }
        }
    }
    public bool is_comedy_condition (comedy myComedy) {
        // 判断是否解锁过this
        if (record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Count > 0 &&
            record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains (myComedy.id)) {
            // An entry already in the unlocked record is never offered again.
            return false;
        }
        // Ranges are inclusive: with round_min 3 and round_max 5, rounds 3 to 5 pass and round 6
        // fails.
        if (player_data.Player_data_instance.Round_current >= myComedy.round_min &&
            player_data.Player_data_instance.Round_current <= myComedy.round_max) {
            // A zero in any requirement field means no requirement; contain_id asks that another
            // comedy is already unlocked, and uncontain_id that one is not.
            if (myComedy.contain_id == 0 || record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains (myComedy.contain_id)) {
                if (player_data.Player_data_instance.Generations >= myComedy.generation &&
                    player_data.Player_data_instance.Generations <= myComedy.generationMax) {
                    if (myComedy.uncontain_id == 0 || record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains (myComedy.uncontain_id) == false) {
                        if (myComedy.contain_skill == 0 || skill_manager.InstanceManager.LearnedDictionary.ContainsKey (myComedy.contain_skill)) {
                            if (myComedy.contain_status == 0 || player_data.Player_data_instance.status.Contains (myComedy.contain_status)) {

                                // Each love field is a minimum affection for the girl with that
                                // key, e.g. love1003 = 50 needs GirlsDictionary[1003] at 50 or
                                // more.
                                if (myComedy.love1001 == 0 || girlmanager.InstanceGirlmanager.GirlsDictionary[1001] >= myComedy.love1001) {

                                    if (myComedy.love1002 == 0 || girlmanager.InstanceGirlmanager.GirlsDictionary[1002] >= myComedy.love1002) {
                                        if (myComedy.love1003 == 0 || girlmanager.InstanceGirlmanager.GirlsDictionary[1003] >= myComedy.love1003) {
                                            if (myComedy.love1004 == 0 || girlmanager.InstanceGirlmanager.GirlsDictionary[1004] >= myComedy.love1004) {
                                                if (myComedy.love1005 == 0 || girlmanager.InstanceGirlmanager.GirlsDictionary[1005] >= myComedy.love1005) {
                                                    if (myComedy.love1006 == 0 || girlmanager.InstanceGirlmanager.GirlsDictionary[1006] >= myComedy.love1006) {
                                                        if (myComedy.love1007 == 0 || girlmanager.InstanceGirlmanager.GirlsDictionary[1007] >= myComedy.love1007) {
                                                            if (myComedy.shadow == 0 || player_data.Player_data_instance.Shadow >= myComedy.shadow) {
                                                                // DLC entries also need a wegame instance whose
                                                                // wegameDlc flag is set.
                                                                if (myComedy.isWegameDlc == 0 || (wegame.Instance && wegame.Instance.wegameDlc)) 
                                                                    return true;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
        // Failing any single check falls through to false.
        return false;

    }

}
