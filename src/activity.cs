/*
 * Holds one row of the "activity" XML table and drives its list entry. create_data fills the
 * fields through InitData, renames the GameObject to the id so the item managers can later find
 * and remove it by name, and writes name and desc into child Texts. activity_use spends the row's
 * need_potentiality from the player and applies its effect, or posts a notice to the email box
 * when points run short.
 */
using UnityEngine;
using UnityEngine.UI;

public class activity : MonoBehaviour//每项td属性
{
    public int id;
    public string activity_name;
    public int level;
    public int type;
    public int need_family;
    public int close_week;
    public int need_potentiality;
    public int effectid;
    public string desc;
    public int open_effectid;
    public int close_effectid;

    public static activity create(int activity_id)
    {
        activity mactivity = new activity();
        InitData(mactivity, activity_id);
        return mactivity;
    }
    /// <summary>
    /// Copies each read column of the row for activity_id into the given instance; the static
    /// factory and create_data share this reader.
    /// </summary>
    private static void InitData(activity mActivity, int activity_id)
    {

        XmlData data = ReadXml.GetData("activity", activity_id);
        mActivity.id = activity_id;
        mActivity.activity_name = data.GetString("name");
        mActivity.level = data.GetInt("level");
        mActivity.type = data.GetInt("type");
        mActivity.need_family = data.GetInt("need_family");
        mActivity.close_week = data.GetInt("close_week");
        mActivity.need_potentiality = data.GetInt("need_potentiality");
        mActivity.effectid = data.GetInt("effectid");
        mActivity.desc = data.GetString("desc");
        mActivity.open_effectid = data.GetInt("open_effectid");
        mActivity.close_effectid = data.GetInt("close_effectid");
    }

    public void create_data(int activity_id)
    {
        InitData(this, activity_id);
        gameObject.name = activity_id.ToString();
        gameObject.transform.Find("name").GetComponent<Text>().text = activity_name;
        gameObject.transform.Find("desc").GetComponent<Text>().text = desc;
    }

    public void activity_use()
    {
        // Equal values are enough: with Potentiality 3 and need_potentiality 3 the check passes
        // and Potentiality drops to 0.
        if (need_potentiality <= player_data.Player_data_instance.Potentiality)
        {
            player_data.Player_data_instance.Potentiality -= need_potentiality;
            effect_data.Instance.Effect(effectid, false);
            Debug.Log("完成了方法");

        }
        else
        {
            Debug.Log("行动力不足，无法进行活动！");
            emailbox.InstanceEmailbox.Addemail("行动力不足，无法进行当前活动！下一回合可恢复行动力！");

        }
    }



    void start()
    {
    }



}
