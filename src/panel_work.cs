/*
 * Job selection panel. It lists the jobs the work manager holds for the player and shows the
 * selected job's name, description, pay and action-point cost, and the start button starts that
 * job. Starting subtracts the cost, then either opens the timed panel_working mini-game for type 1
 * jobs or pays at once and removes the job. The static InstancePanelWork and the isWorking flag
 * are shared with panel_working, which clears isWorking when its panel closes, so the start button
 * cannot launch a second job meanwhile.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
public class panel_work : MonoBehaviour
{
    public int current_work_id;
    public GameObject ItemGameObject;
    public GameObject ListGameObject;
    public GameObject FacerewardGameObject;
    public GameObject OtherGameObject;
    public GameObject PanelworkinGameObject;
    public Text NameText;
    public Text DescText;
    public Text NeedvalueText;
    public Text GetvalueText;
    public Button StartButton;
    private XmlList workList;
    /// <summary>
    /// Set in Start; panel_working uses it to reset isWorking after a type 1 job.
    /// </summary>
    public static panel_work InstancePanelWork;
    /// <summary>
    /// Blocks start_work through the start button while a mini-game panel is open.
    /// </summary>
    public bool isWorking = false;

    /// <summary>
    /// Builds one button per owned job named by its id; show_id later finds the button by that
    /// name. The first job, if any, is selected by default.
    /// </summary>
    public void init()
    {
        workList = ReadXml.GetList("work");
        foreach (int i in workmanager.InstanceWorkmanager.MyworkInts)
        {
            print(i);
            GameObject item = Instantiate(ItemGameObject, ListGameObject.transform.position, Quaternion.identity, ListGameObject.transform);
            // The button's name carries the job id; show_id and start_work find buttons by this
            // name.
            item.name = i.ToString();
            
            item.transform.Find("Text").GetComponent<Text>().text = workList.Get(i).GetString("name");
            item.transform.Find("value").GetComponent<Text>().text = workList.Get(i).GetString("money");

            item.GetComponent<Image>().sprite = Resources.Load("UI/work/item_labour", typeof(Sprite)) as Sprite;

            item.transform.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                // Reads the id back from the button name instead of the loop variable.
                show_id(int.Parse(  item.name ));
            });

        }
        //default 

        if (workmanager.InstanceWorkmanager.MyworkInts.Count > 0)
            show_id(workmanager.InstanceWorkmanager.MyworkInts[0]);

     	
    }
    public void show_id(int id)
    {
        XmlData xmlData=workList.Get(id);
        NameText.text=xmlData.GetString("name");
        DescText.text=xmlData.GetString("desc");
        GetvalueText.text=xmlData.GetString("money");
        NeedvalueText.text=xmlData.GetString("need_potentiality");

        //Dynamic value transfer  resolvement
        current_work_id=id;
        // Assigning onClick replaces the previous handler rather than adding one, so selecting
        // several jobs leaves only one start action. That action starts current_work_id, which is
        // the id shown last.
        EventTriggerListener.Get(StartButton.gameObject).onClick = delegate (GameObject go)
         {
            print(id);
            if (!isWorking)
            {
                start_work(current_work_id);
            }
         };


		//按钮换图
		for (int i = 0; i < ListGameObject.transform.childCount; i++) {
            ListGameObject.transform.GetChild(i).gameObject.GetComponent<Image> ().sprite = Resources.Load ("UI/work/item_labour", typeof(Sprite)) as Sprite;
		}
        // Every button is reset to the normal sprite first, then the button matching id gets the
        // selected sprite.
        ListGameObject.transform.Find(id.ToString()).gameObject.GetComponent<Image> ().sprite = Resources.Load ("UI/work/item_labour_click", typeof(Sprite)) as Sprite;
    }
    public void start_work(int id)
    {
        XmlData xmlData=workList.Get(id);
        // Stops with a tip when the job's cost exceeds the current action points, and nothing is
        // spent in that case. A cost equal to the points is allowed.
        if(int.Parse(xmlData.GetString("need_potentiality")) > player_data.Player_data_instance.Potentiality){
            TipsManager.instance.AddTips("行动力不足！无法进行该项事务~",1);
            return;
        }
        print(id);
        isWorking=true;
        player_data.Player_data_instance.Potentiality-=int.Parse(xmlData.GetString("need_potentiality"));
        int type =int.Parse( xmlData.GetString("type") ) ;
        // Only type 1 opens the timed mini-game; other types pay the job's money at once.
        switch (type)
        {
            case 1:
                // panel_working.init takes over from here; isWorking stays true until that panel's
                // closing click.
                GameObject working_panel = Instantiate(PanelworkinGameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);
                working_panel.GetComponent<panel_working>().init(id);
                break;
            default:
                player_data.Player_data_instance.Money += int.Parse(xmlData.GetString("money"));
                isWorking = false;
                break;
        }

        // Non-type-1 jobs are consumed: their button goes and the first job left, if any, is shown;
        // with none left, the start button starts nothing.
        if(xmlData.GetString("type") != 1.ToString()){
            workmanager.InstanceWorkmanager.MyworkInts.Remove(id);
            Destroy(ListGameObject.transform.Find(id.ToString()).gameObject);
            if (workmanager.InstanceWorkmanager.MyworkInts.Count > 0)
                show_id(workmanager.InstanceWorkmanager.MyworkInts[0]);
            else
                EventTriggerListener.Get(StartButton.gameObject).onClick = null;
        }    
        // Broadcast so listeners such as the wisdom text redraw after points and money change.
        MessageCenter.sendMessage("refresh_ui_data");
    }


    void Start()
    {
        InstancePanelWork = this;
        // Start overwrites these references by finding fixed child paths, so the prefab has to
        // keep these names.
        ListGameObject = transform.Find("mask").Find("Rect").Find("list").gameObject;

        NameText = transform.Find("info").Find("name").GetComponent<Text>();
        DescText = transform.Find("info").Find("desc").GetComponent<Text>();
        NeedvalueText = transform.Find("info").Find("need").GetComponent<Text>();
        GetvalueText = transform.Find("info").Find("get").GetComponent<Text>();
        StartButton = transform.Find("info").Find("Button").GetComponent<Button>();

        gameObject.transform.Find("close").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Destroy(gameObject);
        });
        // init runs only after ListGameObject and the info texts are found, because show_id writes
        // into them.
        init();

        // Moving these three sibling panels to the end draws them above this panel.
        gameObject.transform.parent.Find("panel_money").gameObject.transform.SetAsLastSibling();
        gameObject.transform.parent.Find("panel_wisdom").gameObject.transform.SetAsLastSibling();
        gameObject.transform.parent.Find("panel_potential").gameObject.transform.SetAsLastSibling();

        gameObject.transform.Find("Button_facereward").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            facereward_manager.InstanceFacerewardManager.open_panel(false);
            Destroy(gameObject);
        });
        // The Button_other route exists only from round 99 on; before that the button is hidden.
        if(player_data.Player_data_instance.Round_current >= 99){
            gameObject.transform.Find("Button_other").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Instantiate(OtherGameObject, transform.parent.transform.position, Quaternion.identity, transform.parent.transform);
            Destroy(gameObject);
        });
        }else{
        gameObject.transform.Find("Button_other").gameObject.SetActive(false);
        }
    }
}
