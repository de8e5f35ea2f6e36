/*
 * Keeps the daily activities that are currently open, keyed by id, and applies each activity's
 * open or close effect through effect_data whenever one is added or removed. Start must run before
 * any add or remove call, since it creates the dictionary and publishes the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class activity_manager_daily : MonoBehaviour {
    public static activity_manager_daily instance;

    public Dictionary<int, activity> activity_dict;

    /// <summary>
    /// 增加
    /// </summary>
    /// <param name="id"></param>
    public void add_activity(int id)
    {
        // A duplicate id is ignored, so its open effect is not applied a second time.
        if (activity_dict.ContainsKey(id))
        {
            return;
        }
        activity_dict.Add(id, activity.create(id));
        effect_data.Instance.Effect(activity.create(id).open_effectid, false);
    }

    /// <summary>
    /// 移除
    /// </summary>
    /// <param name="id"></param>
    public void remove_activity(int id)
    {
        if (activity_dict.ContainsKey(id))
        {
            activity_dict.Remove(id);
            effect_data.Instance.Effect(activity.create(id).close_effectid, false);
        }
        else
        {
            print("移除时，发现本身没有这个活动：" +id);
        }
    }

    // Use this for initialization
    void Start () {
        instance = this;
        activity_dict = new Dictionary<int, activity>();
    }

    // Update is called once per frame
    void Update () {

    }
}
