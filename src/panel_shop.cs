/*
 * Builds the shop screen from the shop table. refresh_panel asks shop to filter its stock, lays
 * items into slots grouped by type, selects the first item and calls showinfo, which fills the
 * info pane and wires the buy button to buy. Clicking a slot sets current_item_id and moves the
 * highlight. buy checks one-time and per-round limits and money before charging and applying the
 * item's process, effect, skill unlock and chat. Awake adds a lottery entry and Start raises the
 * stat panels above the shop and plays an opening transition.
 */
using System;
using GameAnalyticsSDK;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class panel_shop : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start to the running panel and returned by InstanceShop.
    /// </summary>
    private static panel_shop instanceShop;

    public GameObject ItemGameObject;
    //由于商店物品是从xml里面读出来的所以要把rect降低，这里是空的gamobject 父目录。
    public GameObject ItemlistGameObject;
    public int current_item_id;

    public Text NameText;
    public Text DescText;
    public Text moneyText;
    public GameObject BuyGameObject;

    /// <summary>
    /// Lottery button under this panel, looked up in Awake only when a lottery is pending.
    /// </summary>
    private GameObject lottery;

    private void Awake()
    {
        
        // Shows the lottery button when draws remain or a number set exists. Its sprite is the
        // closed picture when no numbers are held or they are already bought, and the open picture
        // otherwise.
        if (player_data.Player_data_instance.lotteryCount > 0 || player_data.Player_data_instance.lotteryNum != null)
        {
            int[] lotteryNum = player_data.Player_data_instance.lotteryNum;
            lottery = transform.Find("Image_Lottery").gameObject;
            lottery.SetActive(true);
            string picture = lotteryNum == null || player_data.Player_data_instance.lotteryBought ? "lottery" : "lottery_open";
            lottery.GetComponent<Image>().sprite = Resources.Load("UI/lottery/"+picture, typeof(Sprite)) as Sprite;
            EventTriggerListener.Get(lottery).onClick = OpenLotteryPanel;
        }
    }

    /// <summary>
    /// Spawns the lottery panel as a sibling of the shop and hands it the lottery button object.
    /// </summary>
    private void OpenLotteryPanel(GameObject go)
    {
        Panel_Lottery lotteryPanel =
            Instantiate(Resources.Load("UIPanel/Panel_Lottery") as GameObject, transform.parent)
                .GetComponent<Panel_Lottery>();
        lotteryPanel.Init(lottery);
    }

    public static panel_shop InstanceShop
    {
        get
        {
            if (instanceShop == null)
            {
                instanceShop = new panel_shop();
            }

            return instanceShop;
        }
        set { instanceShop = value; }

    }

    // Use this for initialization
    void Start ()
    {
        instanceShop = this;


        // The close button destroys the shop and switches back to the main background music.
        gameObject.transform.Find("Button").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Destroy(this.gameObject);
            audio_manager.InstanceAudioManager.PlayMainBGM();

        });





        // These lines bind the item list and info texts by path, overwriting any Inspector values,
        // before refresh_panel needs them.
        ItemlistGameObject = gameObject.transform.Find("mask").Find("Rect").Find("list").gameObject;
        NameText = transform.Find("info").Find("name").gameObject.GetComponent<Text>();
        DescText = transform.Find("info").Find("desc").gameObject.GetComponent<Text>();
        moneyText = transform.Find("info").Find("money").gameObject.GetComponent<Text>();







        refresh_panel();

        // Moves five stat panels to the end of the parent's children in turn so they draw above
        // the shop; panel_parentdream ends up last.
        gameObject.transform.parent.Find("panel_money").gameObject.transform.SetAsLastSibling();
        gameObject.transform.parent.Find("panel_wisdom").gameObject.transform.SetAsLastSibling();
        gameObject.transform.parent.Find("panel_potential").gameObject.transform.SetAsLastSibling();
        gameObject.transform.parent.Find("panel_pressure").gameObject.transform.SetAsLastSibling();
        gameObject.transform.parent.Find("panel_parentdream").gameObject.transform.SetAsLastSibling();

        // The shop guide chat starts at most once: on the shop-opening round, in the first
        // generation, and only while is_guide_shop is still false.
        if (player_data.Player_data_instance.Round_current == player_data.shop_open_round&player_data.Player_data_instance.Generations==1&!guide_manager.InstanceGuideManager.is_guide_shop)

        {
            chat_manager.InstanceChatManager.start_chat(23001, 0, 0, null, null, null);
            guide_manager.InstanceGuideManager.is_guide_shop = true;
        }


			// Opening transition: the cover image is made transparent at once while the spine
			// transition plays once. When it finishes, the cover turns opaque black, fades out
			// over half a second and is then destroyed, while the transition object is destroyed
			// immediately.
			transform.Find ("Image").GetComponent<Image> ().DOFade (0, 0);
			lzhspine.change_anim_ui (transform.Find ("transition").GetComponent<SkeletonGraphic> (), transform.Find ("transition").GetComponent<SkeletonGraphic> ().SkeletonDataAsset, "animation", false, () => {
				transform.Find ("Image").GetComponent<Image> ().color = Color.black;
				transform.Find ("Image").GetComponent<Image> ().DOFade (0, 0.5f).OnComplete (() => {
					Destroy (transform.Find ("Image").gameObject);
				});

				Destroy (transform.Find ("transition").transform.gameObject);
			});
    }
    /// <summary>
    /// Fills list child index with itemid and hides its highlight. It then adds a click handler
    /// that selects the item and leaves only this slot highlighted.
    /// </summary>
    public void create_item(int itemid, int index)
    {
        GameObject slot = ItemlistGameObject.transform.GetChild(index).gameObject;
        slot.SetActive(true);
        slot.GetComponent<shop_item>().create(itemid);
        slot.transform.Find("spine").gameObject.SetActive(false);

        slot.GetComponent<Button>().onClick.AddListener(delegate ()
        {

            current_item_id = itemid;

            print(itemid);
            show_arrow();
            slot.transform.Find("spine").gameObject.SetActive(true);
        });

    }

    /// <summary>
    /// Hides every highlight, then shows the one on the list child named after current_item_id, so
    /// slot objects must carry their item id as their name.
    /// </summary>
    public void show_arrow()
    {

        for (int i = 0; i < ItemlistGameObject.transform.childCount; i++)
        {
            ItemlistGameObject.transform.GetChild(i).transform.Find("spine").gameObject.SetActive(false);
        }
        transform.Find("mask").Find("Rect").Find("list").Find(current_item_id + "").gameObject.transform.Find("spine").gameObject.SetActive(true);


    }


    /// <summary>
    /// Loads the current item's row into the info pane; literal backslash-n sequences in desc
    /// become real line breaks.
    /// </summary>
    public void showinfo()
    {
        int itemId = current_item_id;
        XmlData data = ReadXml.GetData("shop", itemId);
        NameText.text = data.GetString("name");
        DescText.text = data.GetString("desc").Replace("\\n", "\n");
        moneyText.text = data.GetString("money");
        BuyGameObject = this.gameObject.transform.Find("info").Find("buy").gameObject;

        // Clearing listeners first stops repeated calls from stacking several buy handlers on the
        // button.
        this.gameObject.transform.Find("info").Find("buy").gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        BuyGameObject.GetComponent<Button>().onClick.AddListener(delegate () { buy(); });
    }



    /// <summary>
    /// Checks run in order: a one-time item that shop.is_condition rejects, then a repeatable item
    /// with no purchases left this round, then money. Example: Money 50, cost 30, can_repeat 1 and
    /// snacksTime 2 leave Money 20 and snacksTime 1.
    /// </summary>
    public void buy()
    {
        XmlData data = ReadXml.GetData("shop", current_item_id);
        int money = data.GetInt("money");
        int canRepeat = data.GetInt("can_repeat");
        if (canRepeat == 0 && !shop.InstanceShop.is_condition(current_item_id))
        {

            TipsManager.instance.AddTips("这个物品只能买一次哟~", 1);
            return;
        }
        else if (canRepeat == 1 && player_data.Player_data_instance.snacksTime <= 0)
        {

            TipsManager.instance.AddTips("本回合无法再购买减压道具了！~", 1);
            return;
        }
        else if (player_data.Player_data_instance.Money >= money)
        {

            // Analytics records the balance before the charge, the item id, and a money sink equal
            // to the price.
            GameAnalytics.NewDesignEvent(begin_analytic.ShopMoney + player_data.Player_data_instance.Money);
            GameAnalytics.NewDesignEvent(begin_analytic.ShopItem + current_item_id);
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "money", (float)money, "shopItem", current_item_id.ToString());

            player_data.Player_data_instance.Money -= money;
            // Sent right after the charge so listeners read the new balance.
            MessageCenter.sendMessage("refresh_ui_data");
            if (canRepeat == 1)
            {
                player_data.Player_data_instance.snacksTime--;
                TipsManager.instance.AddTips(ReadXml.GetString("Shop_BuySuccess"), 1);
            }
            if (canRepeat == 0)
            {
                // One-time items go on BoughtList and get a sold-out overlay parented to their
                // slot.
                shop.InstanceShop.BoughtList.Add(current_item_id);
                GameObject soldOutObject = (GameObject)Instantiate(Resources.Load("UI/shop/soldout"), transform.Find("mask").Find("Rect").Find("list").Find(current_item_id + "").transform.position, Quaternion.identity, transform.Find("mask").Find("Rect").Find("list").Find(current_item_id + "").transform);
            }
            // Each of process, effect_id, uncontain_skill and chat_id is applied only when
            // non-zero; a process adds a new life process and increments NewAmuse.
            int process = data.GetInt("process");

            if (process != 0)
            {
                lifeprocess_manager.InstanceLifeprocessManager.CurrentLifeprocessesList.Add(lifeprocess.create(process));
                lifeprocess_manager.InstanceLifeprocessManager.NewAmuse++;
                TipsManager.instance.AddTips("获得了新的娱乐：" + ReadXml.GetData("lifeprocess", process).GetString("Name"), 2);

            }
            int effectid = data.GetInt("effect_id");

            if (effectid != 0)
            {
                effect_data.Instance.Effect(effectid, false);
            }

            int  uncontain_skill= data.GetInt("uncontain_skill");
            if (uncontain_skill != 0)
            {
                skill_manager.InstanceManager.unlock_skill(uncontain_skill, false);

            }


            
            int chatid = data.GetInt("chat_id");
            if (chatid != 0)
            {
                
                chat_manager.InstanceChatManager.start_chat(chatid, 0, 0, null, null, null);
            }


        }
        else
        {
            TipsManager.instance.AddTips("零用钱不足！老板对你超不屑！", 1);
            return;
        }
    }

    /// <summary>
    /// Hides all slots and highlights, refilters stock, then places up to four items per type: type
    /// 1 in slots 0–3, type 2 in 4–7 and type 3 in 8–11; further items of a full type are skipped.
    /// Example: finalList types 2, 1, 2 put the first item at slot 4, the second at 0 and the third
    /// at 5.
    /// </summary>
    public void refresh_panel()
    {
        for (int i = 0; i < ItemlistGameObject.transform.childCount; i++)
        {
            ItemlistGameObject.transform.GetChild(i).transform.Find("spine").gameObject.SetActive(false);
            ItemlistGameObject.transform.GetChild(i).gameObject.SetActive(false);
        }

        shop.InstanceShop.filter();

        int type1Count = 0, type2Count = 0, type3Count = 0;
        for (int i = 0; i < shop.InstanceShop.finalList.Count; i++)
        {
            XmlData data = ReadXml.GetData("shop", shop.InstanceShop.finalList[i]);
            int type = data.GetInt("type");
            if (type == 1 && type1Count < 4)
            {
                create_item(shop.InstanceShop.finalList[i], type1Count);
                type1Count++;
            }
            if (type == 2 && type2Count < 4)
            {
                create_item(shop.InstanceShop.finalList[i], type2Count + 4);
                type2Count++;
            }
            if (type == 3 && type3Count < 4)
            {
                create_item(shop.InstanceShop.finalList[i], type3Count + 8);
                type3Count++;
            }
        }
        // finalList must hold at least one item here.
        current_item_id = shop.InstanceShop.finalList[0];
        // Its slot is the first of its type's row: 0, 4 or 8.
        ItemlistGameObject.transform.GetChild((ReadXml.GetData("shop", current_item_id).GetInt("type") - 1) * 4).transform.Find("spine").gameObject.SetActive(true);
        showinfo();
    }

}
