/*
 * Loads story events from the "story_event" table and, whenever the manager's check runs, fires
 * the ones whose conditions the current player meets. storyevent_manager keeps the events in a
 * dictionary keyed by event id. It builds that dictionary lazily, either from the ids in the saved
 * record or from every id in the table. is_OnEvent asks each event to test itself. An event that
 * fires applies its effect and life process, then queues its id in DeleteList, and the manager
 * removes queued ids only after the loop, because removing entries from the dictionary while
 * enumerating it would throw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

public class storyevent:MonoBehaviour
{
	public int id;
	public string name;
	public float percent;
	public int level;
	public int type;
    public int min_round;
    public int max_round;
	
	public int contain_skill;
    //uncontain_skill是事件发生的前提---没有学会某技能
	public int uncontain_skill;
	public int min_exp;
	public int min_wisdom;
	public int min_potentiality;
	public int min_IQ;
	public int min_EQ;
	public int min_imagination;
	public int min_memory;
	public int min_stamination;
	public int min_charm;
	public int min_confidence;
	public int effectid;
    public int process;
    public int sex;
    public int min_face;

	
	public bool can_active;
	public storyevent()
	{
	}
	/// <summary>
	/// Fills every condition from the table row with this id; fields not read here, such as level,
	/// min_exp and min_wisdom, keep the int default 0.
	/// </summary>
	public static storyevent create(int id)
	{
		storyevent storyEvent = new storyevent();
        XmlData eventData = ReadXml.GetData("story_event", id);
		storyEvent.id = id;
		storyEvent.name = eventData.GetString("name").ToString();
		storyEvent.percent = eventData.GetFloat("percent");
		storyEvent.type = eventData.GetInt("type");
        storyEvent.min_round = eventData.GetInt("min_round");
        storyEvent.max_round = eventData.GetInt("max_round");

        storyEvent.contain_skill = eventData.GetInt("contain_skill");
		storyEvent.uncontain_skill = eventData.GetInt("uncontain_skill");
		storyEvent.min_IQ = eventData.GetInt("min_IQ");
		storyEvent.min_EQ = eventData.GetInt("min_EQ");
		storyEvent.min_imagination = eventData.GetInt("min_imagination");
		storyEvent.min_memory = eventData.GetInt("min_memory");
		storyEvent.min_stamination = eventData.GetInt("min_stamination");
		storyEvent.min_charm = eventData.GetInt("min_charm");
		storyEvent.min_confidence = eventData.GetInt("min_confidence");
		storyEvent.effectid = eventData.GetInt("effectid");
        storyEvent.sex = eventData.GetInt("sex");
        storyEvent.min_face = eventData.GetInt("min_face");
        storyEvent.process = eventData.GetInt("process");

        storyEvent.can_active = true;

		return storyEvent;

	}

    /// <summary>
    /// Each gate returns early, so the probability roll at the end happens only when every
    /// condition passes. The round window is inclusive: with min_round 3 and max_round 5, rounds 3,
    /// 4 and 5 pass.
    /// </summary>
    public void is_triggerevent()
    {
        if (min_round > player_data.Player_data_instance.Round_current || max_round < player_data.Player_data_instance.Round_current)
            return;

        if (player_data.Player_data_instance.Iq < min_IQ)
            return;
        if (player_data.Player_data_instance.Eq < min_EQ)
            return;

        if (player_data.Player_data_instance.Imagination < min_imagination)
            return;
        if (player_data.Player_data_instance.Memory < min_memory)
            return;

        if (player_data.Player_data_instance.Stamination < min_stamination)
            return;
        if (player_data.Player_data_instance.Charm < min_charm)
            return;

        if (player_data.Player_data_instance.Confidence < min_confidence)
            return;
        if (player_data.Player_data_instance.Face < min_face)
            return;
        // A sex of 0 accepts any player; any other value must equal the player's sex.
        if (sex != 0)
        {
            if (sex != player_data.Player_data_instance.sex)
                return;
        }

        // A skill id of 0 switches the check off. Otherwise contain_skill must already be learned
        // and uncontain_skill must not be: with contain_skill 5, the event waits until skill 5 is
        // in LearnedDictionary.
        if (!skill_manager.InstanceManager.LearnedDictionary.ContainsKey(this.contain_skill) && contain_skill !=0)
            return;
        if (skill_manager.InstanceManager.LearnedDictionary.ContainsKey(this.uncontain_skill) && uncontain_skill != 0)
            return;

        if(NumbercialDesigner.probability(percent))
        {
            if(effectid != 0)
                effect_data.Instance.Effect(this.effectid);
            if(process !=0)
                lifeprocess_manager.InstanceLifeprocessManager.Addprocess(this.process);
            this.can_active = false;

            // The id is only queued here because the manager is enumerating MainDictionary while
            // this runs; the actual removal happens in delete_storyeventlist after the loop.
            storyevent_manager.InstanceManager.DeleteList.Add(this.id);
        }

    }
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}

public class storyevent_manager : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start; init and delete_storyeventlist reach the dictionary through this field,
    /// so they need Start to have run first.
    /// </summary>
    public static storyevent_manager InstanceManager;
  
    //将要删除的事件
    List<int> deleteList;
    public List<int> DeleteList
    {
        get
        {
            if (deleteList == null)
            {
                deleteList = new List<int>();
            }
            return deleteList;
        }
        set
        {
            deleteList = value;
        }
    }
    SerializableDictionary<int, storyevent> mainDictionary;
    /// <summary>
    /// With a saved record that lists event ids, only those events are rebuilt, since fired events
    /// were dropped. Otherwise every table id is loaded through init. init itself reads
    /// InstanceManager.MainDictionary, so an empty dictionary is assigned before init is called.
    /// That way the nested read returns it instead of re-entering this branch.
    /// </summary>
    public SerializableDictionary<int, storyevent> MainDictionary
    {
        get
        {
            if(mainDictionary == null)
            {
                if (record_manager.InstanceManagerRecord.CurrentRecord.StoryeventList.Count != 0)
                {
                    mainDictionary = new SerializableDictionary<int, storyevent>();
                    foreach (var item in record_manager.InstanceManagerRecord.CurrentRecord.StoryeventList)
                    {
                        mainDictionary.Add(item, storyevent.create(item));
                    }
                }
                else
                {
                    mainDictionary = new SerializableDictionary<int, storyevent>();
                    print(Time.realtimeSinceStartup);
                    init();
                    print(Time.realtimeSinceStartup);
                    print("maindictionary: is init");
                }
            }
            return mainDictionary;
        }
        set
        {
            mainDictionary = value;
        }
    }

    //删掉已经完成的事件
    public void delete_storyeventlist()
    {
        // Runs after the trigger loop has finished enumerating. The list is not cleared here, so
        // ids already removed are requested again on later passes.
        foreach(var item in DeleteList)
            InstanceManager.MainDictionary.Remove(item);
    }

	public void init()
	{
        print(Time.realtimeSinceStartup);
        List<int> eventIds = ReadXml.GetIDList("story_event");
        print(Time.realtimeSinceStartup);
        InstanceManager.MainDictionary.Clear();
        foreach (int item in eventIds)
        {
            InstanceManager.MainDictionary.Add(item, storyevent.create(item));
        }
        print(Time.realtimeSinceStartup);



    }

    public void is_OnEvent()
    {
        if (MainDictionary == null)
            return;
        foreach (KeyValuePair<int,storyevent> pair in MainDictionary)
        {
            pair.Value.is_triggerevent();
        }
        delete_storyeventlist();

    }

	// Use this for initialization
	void Start ()
	{
		InstanceManager = this;

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
