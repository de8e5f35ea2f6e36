/*
 * Shows the screen before a duel for one facefight entry: init types the entry's intro and lays
 * out up to nine of the player's learned tricks, each row showing name, attack and a frame for its
 * rank. With more than nine learned, the nine are drawn at random and the change button can redraw
 * them while times is above zero. The confirm button passes finalList and facefight_id to a new
 * panel_fight through create_panel, which removes this fight from the action and record lists and
 * destroys this panel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class panel_fight_choose : MonoBehaviour
{



    /// <summary>
    /// create_panel passes this field on to the fight, not its id argument.
    /// </summary>
    public int facefight_id;
    public GameObject Panel_fighting;
    public GameObject ItemGameObject;
    /// <summary>
    /// Rerolls left for the change button.
    /// </summary>
    public int times;

    /// <summary>
    /// The tricks shown in the rows, in row order; the same list object goes to panel_fight, which
    /// removes tricks from it during the duel.
    /// </summary>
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

    public void create_panel(int id, List<trick> myTricks)
    {
        // The fight panel becomes a sibling of this one under the same parent.
        GameObject fightPanel = Instantiate(Panel_fighting, transform.parent.position, Quaternion.identity, gameObject.transform.parent.transform);
        lib_ui.open_panel(fightPanel, true);
        // Set right after Instantiate and before the new panel's Start, which is when panel_fight
        // reads fight_id and begins.
        fightPanel.GetComponent<panel_fight>().fight_id = facefight_id;
        fightPanel.GetComponent<panel_fight>().finalList = myTricks;
        print(fightPanel.GetComponent<panel_fight>().finalList.Count);
        // Removes this fight from the pending lists and the current record, so it is not offered
        // again.
        action_manager.InstanceActionManager.ActionGameObjectsliList.Remove(gameObject);
        action_manager.InstanceActionManager.FacefightList.Remove(facefight_id);
        record_manager.InstanceManagerRecord.CurrentRecord.FacefightList.Remove(facefight_id);

        Destroy(gameObject);
    }
    public void init(int id)
    {
        XmlData fightData = ReadXml.GetData("facefight", id);
        transform.Find("Text").GetComponent<Text>().DOText(fightData.GetString("intro"), 1f);


        // 我有的特长随机

        if (trick_manager.InstanceManager.LearnedTricks.Count <= 9)
        {
            print(trick_manager.InstanceManager.LearnedTricks.Count);
            // With nine or fewer learned tricks, every one is shown in dictionary order and no
            // draw is made.
            finalList = new List<trick>();

            foreach (var pair in trick_manager.InstanceManager.LearnedTricks)
            {
                finalList.Add(pair.Value);
                print(pair);
                GameObject item = Instantiate(ItemGameObject, list.position, Quaternion.identity, list);
                item.transform.Find("Text").GetComponent<Text>().text = pair.Value.name;
                item.transform.Find("value").GetComponent<Text>().text = pair.Value.attack.ToString();
                change_image(item.GetComponent<Image>(), pair.Value);
            }
            print(finalList.Count);
        }
        else
        {
            // Draws nine distinct tricks: each pick leaves the pool, so with 12 learned the range
            // shrinks from 12 on the first pick to 4 on the ninth.
            List<trick> trickPool = new List<trick>();
            finalList = new List<trick>();
            foreach (var pair in trick_manager.InstanceManager.LearnedTricks)
            {
                trickPool.Add(pair.Value);
            }

            for (int i = 0; i < 9; i++)
            {
                int pick = UnityEngine.Random.Range(0, trickPool.Count);
                finalList.Add(trickPool[pick]);
                trickPool.RemoveAt(pick);
            }

            foreach (var offered in finalList)
            {
                GameObject item = Instantiate(ItemGameObject, list.position, Quaternion.identity, list);

                item.transform.Find("Text").GetComponent<Text>().text = offered.name;
                item.transform.Find("value").GetComponent<Text>().text = offered.attack.ToString();

                change_image(item.GetComponent<Image>(), offered);
            }

        }

        // change rerolls; confirm starts the duel and clears its own handler first, so a second
        // click does nothing.
        EventTriggerListener.Get(change).onClick = change_item;
        EventTriggerListener.Get(confirm).onClick =
                (GameObject o)=>{
                EventTriggerListener.Get(confirm).onClick = null;
                create_panel(facefight_id, finalList);
                Destroy(gameObject);
                 };
    }


    /// <summary>
    /// Redraws nine tricks the same way as init and rewrites the existing rows in place; it relies
    /// on init having made nine rows, as its branch for more than nine tricks does.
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
                List<trick> trickPool = new List<trick>();
                finalList = new List<trick>();
                foreach (var pair in trick_manager.InstanceManager.LearnedTricks)
                {
                    trickPool.Add(pair.Value);
                }

                for (int i = 0; i < 9; i++)
                {
                    int pick = UnityEngine.Random.Range(0, trickPool.Count);
                    finalList.Add(trickPool[pick]);
                    trickPool.RemoveAt(pick);
                }

                // Values are copied into locals on each pass because the callback runs after the
                // loop, when i would already be 9.
                for (int i = 0; i < finalList.Count; i++)
                {
                    GameObject row = list.GetChild(i).gameObject;

                    string trickName =  finalList[i].name;
                    string trickAttack=  finalList[i].attack.ToString();
                    trick rowTrick = finalList[i];
                    // Each row squashes to zero height, swaps its text and frame, then grows back,
                    // one second in all.
                    row.transform.DOScaleY(0, 0.5f)
                        .OnComplete(delegate ()
                        {
                            row.transform.Find("Text").GetComponent<Text>().text = trickName;
                            row.transform.Find("value").GetComponent<Text>().text = trickAttack;
                            change_image(row.GetComponent<Image>(), rowTrick);
                            row.transform.DOScaleY(1, 0.5f);
                        }
                        );
                }

                times -= 1;
                EventTriggerListener.Get(confirm).onClick = delegate (GameObject o)
                {
                    create_panel(facefight_id, finalList);
                    Destroy(gameObject);
                };
            }
        }
    }



    /// <summary>
    /// Picks the row frame from the trick's rank, 1 to 4; any other rank leaves the current sprite.
    /// </summary>
    public void change_image(Image frameImage, trick myTrick)
    {
        switch (myTrick.rank)
        {
            case 1:
                frameImage.sprite = Resources.Load("UI/Main_ui/item/trick_normal", typeof(Sprite)) as Sprite;
                break;
            case 2:
                frameImage.sprite = Resources.Load("UI/Main_ui/item/trick_rare", typeof(Sprite)) as Sprite;
                break;
            case 3:
                frameImage.sprite = Resources.Load("UI/Main_ui/item/trick_song", typeof(Sprite)) as Sprite;
                break;
            case 4:
                frameImage.sprite = Resources.Load("UI/Main_ui/item/trick_legend", typeof(Sprite)) as Sprite;
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Allows one reroll per panel.
        times = 1;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
