/*
 * Fills a child "item_list" with entries for activities whose XML type is 2, reading ids from
 * activity_manager_daily's activity_dict at Start. Each entry is named after its id by
 * activity.create_data, which lets remove_item find and destroy it. Both methods ignore ids of
 * other types.
 */
using UnityEngine;

public class item_manager_amusement : MonoBehaviour
{
    public GameObject activity_item;

    public void create_item(int activity_Id)//从LearnedActivityList创建对应item
    {
        if (ReadXml.GetData("activity", activity_Id).GetInt("type") == 2)
        {
            GameObject now_item = Instantiate(activity_item, transform.Find("item_list").transform.position, Quaternion.identity, transform.Find("item_list"));
            now_item.GetComponent<activity>().create_data(activity_Id);
        }

    }
    public void remove_item(int activity_Id)//删除对应item
    {
        if (ReadXml.GetData("activity", activity_Id).GetInt("type") == 2)
        {
            // Find returns null when no entry has that name, so removing an id that was never
            // added does nothing.
            Transform old_item = transform.Find("item_list").Find(activity_Id.ToString());
            if (old_item != null)
            {
                Destroy(old_item.gameObject);
            }
        }

    }

    public void init_itemlist()
    {
        foreach (var item in activity_manager_daily.instance.activity_dict)
        {
            create_item(item.Key);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        init_itemlist();

    }

    // Update is called once per frame
    void Update()
    {

    }
}
