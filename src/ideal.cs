/*
 * Builds the list of distinct skill types among the learned skills, in the order first met, by
 * looking up each learned skill's type in the skill table.
 */
using System.Collections.Generic;
using UnityEngine;

public class ideal : MonoBehaviour {

    List<int> ideal_type;

    public List<int> learn_ideal()
    {
        ideal_type = new List<int>();
        foreach (var skill in skill_manager.InstanceManager.LearnedDictionary)
        {
            int type = ReadXml.GetData("skill", skill.Key).GetInt("type");
            if (!ideal_type.Contains(type))
            {
                ideal_type.Add(type);
            }
        }

        return ideal_type;
    }
    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {

    }
}
