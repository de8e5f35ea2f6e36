using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pre-fight panel that offers up to nine learned talents, allows one reroll, then starts the duel.
/// </summary>
public class panel_fight_choose : MonoBehaviour
{



    public int facefight_id;
    public GameObject Panel_fighting;
    public GameObject ItemGameObject;
    public int times;

    public List<trick> finalList;
    Transform list;
    GameObject change;
    GameObject confirm;
    private void Awake()
    {
        list = transform.Find("list");
        change = transform.Find("change").gameObject;
        confirm = transform.Find("confirm").gameObject;
    }

    /// <summary>
    /// Starts the fight with the chosen talents. The id argument is ignored and facefight_id is
    /// used instead. The encounter is also removed from the action lists and the saved record so it
    /// is not offered again.
    /// </summary>
    public void create_panel(int id, List<trick> myTricks)
    {
        GameObject obj_fight = Instantiate(Panel_fighting, transform.parent.position, Quaternion.identity, gameObject.transform.parent.transform);
        lib_ui.open_panel(obj_fight, true);
        obj_fight.GetComponent<panel_fight>().fight_id = facefight_id;
        obj_fight.GetComponent<panel_fight>().finalList = myTricks;
        print(obj_fight.GetComponent<panel_fight>().finalList.Count);
        action_manager.InstanceActionManager.ActionGameObjectsliList.Remove(gameObject);
        action_manager.InstanceActionManager.FacefightList.Remove(facefight_id);
        record_manager.InstanceManagerRecord.CurrentRecord.FacefightList.Remove(facefight_id);

        Destroy(gameObject);
    }
    /// <summary>
    /// With nine or fewer learned talents, all are offered in dictionary order. Otherwise nine
    /// distinct ones are drawn at random, since each pick is removed from the temporary pool.
    /// </summary>
    public void init(int id)
    {
        XmlData d = ReadXml.GetData("facefight", id);
        transform.Find("Text").GetComponent<Text>().DOText(d.GetString("intro"), 1f);


        // 我有的特长随机

        if (trick_manager.InstanceManager.LearnedTricks.Count <= 9)
        {
            print(trick_manager.InstanceManager.LearnedTricks.Count);
            finalList = new List<trick>();

            foreach (var i in trick_manager.InstanceManager.LearnedTricks)
            {
                finalList.Add(i.Value);
                print(i);
                GameObject item = Instantiate(ItemGameObject, list.position, Quaternion.identity, list);
                item.transform.Find("Text").GetComponent<Text>().text = i.Value.name;
                item.transform.Find("value").GetComponent<Text>().text = i.Value.attack.ToString();
                change_image(item.GetComponent<Image>(), i.Value);
            }
            print(finalList.Count);
        }
        else
        {
            List<trick> trickTemp = new List<trick>();
            finalList = new List<trick>();
            foreach (var i in trick_manager.InstanceManager.LearnedTricks)
            {
                trickTemp.Add(i.Value);
            }

            for (int i = 0; i < 9; i++)
            {
                int temp = UnityEngine.Random.Range(0, trickTemp.Count);
                finalList.Add(trickTemp[temp]);
                trickTemp.RemoveAt(temp);
            }

            foreach (var i in finalList)
            {
                GameObject item = Instantiate(ItemGameObject, list.position, Quaternion.identity, list);

                item.transform.Find("Text").GetComponent<Text>().text = i.name;
                item.transform.Find("value").GetComponent<Text>().text = i.attack.ToString();

                change_image(item.GetComponent<Image>(), i);
            }

        }

        EventTriggerListener.Get(change).onClick = change_item;
        EventTriggerListener.Get(confirm).onClick =
                (GameObject o)=>{
                // Clears the handler first so a second click cannot start another fight.
                EventTriggerListener.Get(confirm).onClick = null;
                create_panel(facefight_id, finalList);
                Destroy(gameObject);
                 };
    }


    /// <summary>
    /// Rerolls the offer. This only applies with more than nine talents, and only while times is
    /// above zero; times is 1 from Start. The existing nine rows are reused by child index.
    /// </summary>
    public void change_item(GameObject go)
    {
        if (trick_manager.InstanceManager.LearnedTricks.Count <= 9)
        {
            TipsManager.instance.AddTips("似乎也只有这些特长了", 1);
        }
        else
        {
            if (times == 0)
            {
                TipsManager.instance.AddTips("已经来不及咯！就这样吧！", 2);

            }
            else
            {
                List<trick> trickTemp = new List<trick>();
                finalList = new List<trick>();
                foreach (var i in trick_manager.InstanceManager.LearnedTricks)
                {
                    trickTemp.Add(i.Value);
                }

                for (int i = 0; i < 9; i++)
                {
                    int temp = UnityEngine.Random.Range(0, trickTemp.Count);
                    finalList.Add(trickTemp[temp]);
                    trickTemp.RemoveAt(temp);
                }

                for (int i = 0; i < finalList.Count; i++)
                {
                    GameObject col = list.GetChild(i).gameObject;

                    string temp =  finalList[i].name;
                    string temp_2=  finalList[i].attack.ToString();
                    // Values are copied into locals so each tween callback keeps its own row's
                    // data.
                    trick temp_3 = finalList[i];
                    col.transform.DOScaleY(0, 0.5f)
                        .OnComplete(delegate ()
                        {
                            col.transform.Find("Text").GetComponent<Text>().text = temp;
                            col.transform.Find("value").GetComponent<Text>().text = temp_2;
                            change_image(col.GetComponent<Image>(), temp_3);
                            col.transform.DOScaleY(1, 0.5f);
                        }
                        );
                }

                times -= 1;
                // The confirm handler is replaced so it sends the rerolled list. This one does not
                // clear itself.
                EventTriggerListener.Get(confirm).onClick = delegate (GameObject o)
                {
                    create_panel(facefight_id, finalList);
                    Destroy(gameObject);
                };
            }
        }
    }



    /// <summary>
    /// Rank 1 to 4 picks the frame sprite. Any other rank leaves the existing sprite.
    /// </summary>
    public void change_image(Image aImage, trick myTrick)
    {
        switch (myTrick.rank)
        {
            case 1:
                aImage.sprite = Resources.Load("UI/Main_ui/item/trick_normal", typeof(Sprite)) as Sprite;
                break;
            case 2:
                aImage.sprite = Resources.Load("UI/Main_ui/item/trick_rare", typeof(Sprite)) as Sprite;
                break;
            case 3:
                aImage.sprite = Resources.Load("UI/Main_ui/item/trick_song", typeof(Sprite)) as Sprite;
                break;
            case 4:
                aImage.sprite = Resources.Load("UI/Main_ui/item/trick_legend", typeof(Sprite)) as Sprite;
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        times = 1;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
