/*
 * Drives the panel that lists learned tricks. Each time the panel is enabled, and whenever a
 * "trick_list_init" message arrives while it is enabled, init empties the list container and
 * builds one item per learned trick, highest rank first. Start hooks up the help, close and map
 * buttons, registers this panel as the shared instance, and shows a guide panel the first time the
 * panel opens for a save record.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class item_manager_trick : MonoBehaviour
{

    public GameObject PrefabGameObject;
    public GameObject PaneltrickMap;
    public GameObject HelpGameObject;
    public List<Sprite> BgSprites;
    private static item_manager_trick instanceManagerTrick;
    public static item_manager_trick InstanceManagerTrick
    { //属性，这是单例
        get
        {
            if (instanceManagerTrick == null)
                instanceManagerTrick = new item_manager_trick();

            return instanceManagerTrick;
        }
        set { instanceManagerTrick = value; }
    }

    public void init()
    {
        // GetComponentsInChildren also returns the container's own Transform, and the check below
        // keeps it, so only the item children are destroyed.
        foreach (var item in this.gameObject.transform.Find("mask").Find("scroll").Find("list").transform.GetComponentsInChildren<Transform>())
        {
            if (item.gameObject != this.gameObject.transform.Find("mask").Find("scroll").Find("list").gameObject) //ScrollRectContents
            {
                DestroyObject(item.gameObject);
            }
        }



        //重新按名次排序
        trick_manager.InstanceManager.trick_sort();

        //按照名次排序进行初始化
        var selectedTrick = from entry in trick_manager.InstanceManager.LearnedTricks
                            orderby entry.Value.rank descending
                            select entry;
        // The order of this loop is the on-screen order, so higher ranks appear first.
        foreach (var pair in selectedTrick)
        {
            GameObject item = Instantiate(PrefabGameObject, this.gameObject.transform.Find("mask").Find("scroll").Find("list").transform);

            // Rank 1 maps to BgSprites[0], so every rank must lie between 1 and the sprite count.
            item.GetComponent<Image>().sprite = BgSprites[trick.create(pair.Key).rank - 1];
            item.GetComponent<trick>().createItem(pair.Key);
            // Resets the scale to 1 after the item is parented under the container.
            item.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);
        }



    }
    void Start()
    {

        // The help overlay starts hidden. The help button opens it, and clicking the overlay
        // itself closes it.
        HelpGameObject = transform.Find("help").gameObject;
        HelpGameObject.SetActive(false);

        this.transform.Find("Button_help").GetComponent<Button>().onClick.AddListener(() =>
        {
            HelpGameObject.SetActive(true);
        });
        this.transform.Find("help").GetComponent<Button>().onClick.AddListener(() =>
        {
            HelpGameObject.SetActive(false);
        });
        // This is set in Start, after the first OnEnable has already run init.
        InstanceManagerTrick = this;
        //按钮事件处理
        this.gameObject.transform.Find("close").GetComponent<Button>().onClick.AddListener(() =>
        {//关闭界面
            DestroyObject(this.gameObject);
        });
        this.gameObject.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {//地图
            // The map panel is created as a child of this panel at its position, so closing this
            // panel destroys the map as well.
            GameObject trickMap = Instantiate(PaneltrickMap, this.gameObject.transform.position, Quaternion.identity, this.gameObject.transform);

        });
        // The id is stored in the save record, so the guide opens only once per record.
        if (!record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(102))
        {
            record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(102);
            guide_manager.InstanceGuideManager.start_normal_panel((GameObject)Resources.Load("UIpanel/Panel_guide_trick"));
            
        }
    }
    /// <summary>
    /// OnEnable and OnDisable tie the listener to the panel's active state, so messages rebuild the
    /// list only while it is shown.
    /// </summary>
    void OnEnable()
    {
        //监听技能列表刷新消息
        MessageCenter.AddMsgListener("trick_list_init", refreshui);
        init();

    }


    void OnDisable()
    {
        MessageCenter.RemoveMsgListener("trick_list_init", refreshui);
    }

    void refreshui(keyValueUpdate kv)
    {
        //刷新技能UI
        init();
    }



    // Update is called once per frame
    void Update()
    {
    }
}
