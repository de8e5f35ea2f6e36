/*
 * Runs the parent-request feature. A hover icon expands to show request and work buttons.
 * open_panel builds the request panel, wires its buttons by round thresholds, then fills three
 * card components from MyFacerewards. The manager tracks the remaining request count, which drives
 * the red points, and the ids already obtained, which are copied from the save record in Start.
 * Cards read both through the static instance, so Start must have run before a panel is refreshed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class facereward_manager : MonoBehaviour {

	int rewardTimes;
	List<facereward> myFacerewards;
	public GameObject PanelGameObject;
	public GameObject PanelworkGameObject;
	public GameObject PanelothersGameObject;
   public  GameObject ButtonGameObject;

    List<int> alreadyIds; // 已经索取过的东西的id
    private static facereward_manager instanceFacerewardManager;
	/// <summary>
	/// Start stores the scene instance here. If nothing is stored yet, the getter creates one with
	/// new and keeps it.
	/// </summary>
	public static facereward_manager InstanceFacerewardManager
	{
		get
		{
			if (instanceFacerewardManager == null)
			{
				instanceFacerewardManager = new facereward_manager();
			}
			return instanceFacerewardManager;
		}

		set
		{
			instanceFacerewardManager = value;
		}
	}
	

	public int RewardTimes
	{
		get
		{
			// The value is loaded from the record only when the static field is empty. Otherwise
			// the cached value is returned as it is.
			if (instanceFacerewardManager == null)
            {
                rewardTimes = record_manager.InstanceManagerRecord.CurrentRecord.RewardTimes;

            }
            return rewardTimes;
		}

		set
		{
            rewardTimes = value;
            // Every change to the count updates the red point right away.
            SetRedPoint();
		}
	}

	public List<facereward> MyFacerewards
	{
		get
		{ if (myFacerewards == null)
			{
				// The list is assigned before loadreward runs, so loadreward's own MyFacerewards
				// calls get this same list instead of loading again.
				myFacerewards = new List<facereward>();
				loadreward();
				showcount();
            }
			return myFacerewards;
		}

		set
		{
			myFacerewards = value;
		}
	}
	public List<int> AlreadyIds
	{
        get
        {
           
            return alreadyIds;
        }
           

        set
        {
            alreadyIds = value;
        }
    }

    // 图标
    Transform mFaceReward;
    RectTransform mFaceRewardRect;
    GameObject redPoint;

    private void Awake()
    {
        // Caches the icon, its rect and its red point, then hooks hover enter and exit to grow and
        // shrink it.
        mFaceReward = transform.Find("face_reward");
        mFaceRewardRect = mFaceReward.GetComponent<RectTransform>();
        redPoint = mFaceReward.Find("Button/RedPoint").gameObject;
        SetRedPoint();
        EventTriggerListener.Get(mFaceReward.gameObject).onEnter = enter_button;
        EventTriggerListener.Get(mFaceReward.gameObject).onExit = exit_button;
    }

    public void showcue()
	{
		if (RewardTimes > 0) {
			this.gameObject.transform.Find ("face_reward").gameObject.transform.Find("cue").gameObject.SetActive(true);
		} else {
			this.gameObject.transform.Find ("face_reward").gameObject.transform.Find("cue").gameObject.SetActive(false);
		}
	}

	public void showcount()
	{
	}

    public void loadreward()
    {

		// Up to round 5 nothing is loaded, and MyFacerewards stays empty.
		if (player_data.Player_data_instance.Round_current <= 5) {
			print ("无需载入");
		} else {
			// Selects faceReward rows whose "age" column matches the current week's reward_type,
			// then takes the first three, so at least three must match.
			var rewardIds = ReadXml.GetIDList ("faceReward", "age", ReadXml.GetData ("week_data", player_data.Player_data_instance.Round_current).GetString ("reward_type"));
			MyFacerewards.Clear ();
			for (int i = 0; i < 3; i++) {
				var reward = facereward.create (rewardIds [i]);
				MyFacerewards.Add (reward);
			}
		}
			
	
    }


    public void open_panel(bool isshake=true)
    {
		GameObject facerewardPanel = Instantiate (PanelGameObject, transform.position, Quaternion.identity, transform);
		// The listener reads the static field when clicked, so it closes whatever panel that
		// instance finds.
		facerewardPanel.transform.Find ("main").Find ("Button").transform.GetComponent<Button> ().onClick.AddListener (() => {
			instanceFacerewardManager.close ();
		});
		lib_ui.open_panel (facerewardPanel.transform.gameObject,isshake);
		if (player_data.Player_data_instance.Round_current >= player_data.work_open_round) {
			facerewardPanel.transform.Find ("Button_work").gameObject.SetActive (true);
            facerewardPanel.transform.Find("Button_work").GetComponent<Button>().onClick.RemoveAllListeners();
            facerewardPanel.transform.Find ("Button_work").GetComponent<Button> ().onClick.AddListener (() => {
				instanceFacerewardManager.close ();
				Instantiate (PanelworkGameObject, transform.position, Quaternion.identity, transform);
			});
		} else {
			facerewardPanel.transform.Find ("Button_work").gameObject.SetActive (false);
		}
		// The other-panel button is only wired from round 99; before that it is hidden.
		if (player_data.Player_data_instance.Round_current >= 99) {
			facerewardPanel.transform.Find ("Button_other").GetComponent<Button> ().onClick.AddListener (() => {
				instanceFacerewardManager.close ();
				Instantiate (PanelothersGameObject, transform.position, Quaternion.identity, transform);
			});

		} else {
			facerewardPanel.transform.Find ("Button_other").gameObject.SetActive (false);
		}
			

		// Runs after Instantiate because refresh locates the panel by its clone name.
		refresh ();
		// The request guide starts once, in the first generation, on the round the feature opens.
		if (player_data.Player_data_instance.Generations == 1 & player_data.Player_data_instance.Round_current == player_data.facereward_open_round & !guide_manager.InstanceGuideManager.is_guide_facereward) {
            guide_manager.InstanceGuideManager.start_normal_panel (guide_manager.InstanceGuideManager.guide_facereward);
            guide_manager.InstanceGuideManager.is_guide_facereward = true;

        }
    }

    public void close()
    {
        // Unity names instances "<prefab>(Clone)", and Find returns the first child with that
        // name.
        Destroy (this.gameObject.transform.Find ("Panel_facereward(Clone)").transform.gameObject);
    }

    public void refresh()
    {
        // The three fixed slots item1 to item3 map to MyFacerewards[0] to MyFacerewards[2].
        var facereward_card1 = transform.Find("Panel_facereward(Clone)").transform.Find("main").Find("item1").gameObject;
        var facereward_card2 = transform.Find("Panel_facereward(Clone)").transform.Find("main").Find("item2").gameObject;
        var facereward_card3 = transform.Find("Panel_facereward(Clone)").transform.Find("main").Find("item3").gameObject;

        // Each card reloads its table row by id before redrawing, so the display follows the
        // loaded list.
        facereward_card1.GetComponent<facereward>().create_data(MyFacerewards[0].id);
        facereward_card1.GetComponent<facereward>().refresh();

        facereward_card2.GetComponent<facereward>().create_data(MyFacerewards[1].id);
        facereward_card2.GetComponent<facereward>().refresh();

        facereward_card3.GetComponent<facereward>().create_data(MyFacerewards[2].id);
        facereward_card3.GetComponent<facereward>().refresh();

       transform.Find("Panel_facereward(Clone)").transform.Find("main").Find("reward_time").GetComponent<Text>().text = "可向父母索取" + RewardTimes + "次";
        showcount();
    }
    private void ClearButtons()
    {
        // Only the clones of ButtonGameObject were made by CreateButton; the fixed children (the
        // base button, cue) stay.
        for (int i = mFaceReward.childCount - 1; i >= 0; i--)
        {
            // Immediate destroy so the buttons are gone before enter_button makes new ones.
            if (mFaceReward.GetChild(i).name == ButtonGameObject.name + "(Clone)")
                DestroyImmediate(mFaceReward.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Returns null until the given round is reached. The button becomes a child of the icon, where
    /// ClearButtons looks for it.
    /// </summary>
    private GameObject CreateButton(int round, string name, EventTriggerListener.VoidDelegate call)
    {
        if (player_data.Player_data_instance.Round_current >= round)
        {
            GameObject button = Instantiate(ButtonGameObject, transform.position, Quaternion.identity, mFaceReward);
            button.transform.Find("Text").GetComponent<Text>().text = name;
            EventTriggerListener.Get(button).onClick = call;
            return button;
        }
        return null;
    }
    public void SetRedPoint(GameObject childRed = null)
    {
        bool isShow = RewardTimes > 0;
        // The Unity object check also treats a destroyed object as absent.
        if (redPoint)
        {
            redPoint.SetActive(isShow);
        }
        if (childRed)
        {
            childRed.SetActive(isShow);
        }
        
    }
    public void enter_button(GameObject gObject)
    {
        // The icon grows to 270 in height to fit the buttons and shrinks back to 90 on exit.
        mFaceRewardRect.sizeDelta = new Vector2(mFaceRewardRect.sizeDelta.x, 270);
        ClearButtons();
        // Before facereward_open_round no button is made, faceButton is null and the child red
        // point is skipped.
        GameObject faceButton = CreateButton(player_data.facereward_open_round, "索取", (GameObject go) =>
        {
            open_panel();
        });
        CreateButton(player_data.work_open_round, "打工", (GameObject go) =>
        {
            GameObject workPanel = Instantiate(PanelworkGameObject, transform.position, Quaternion.identity, transform);
            lib_ui.open_panel(workPanel);
        });
        if (faceButton != null)
        {
            GameObject red = faceButton.transform.Find("RedPoint").gameObject;
            SetRedPoint(red);
        }
    }
    public void exit_button(GameObject go)
    {
        mFaceRewardRect.sizeDelta = new Vector2(mFaceRewardRect.sizeDelta.x, 90);
        ClearButtons();
    }


	// Use this for initialization
	void Start () 
	{
        // Start replaces both the instance and the id list, so the record's ids are loaded when
        // the scene starts.
        AlreadyIds = new List<int>();
		showcount ();
		InstanceFacerewardManager = this;
        //初始化已经索取过的ID
        alreadyIds = new List<int>();
        // The ids are copied into a new list, so adding obtained ids later does not change the
        // record's list.
        foreach (int id in record_manager.InstanceManagerRecord.CurrentRecord.AlreadyIds)
       {
            alreadyIds.Add(id);
       }
             
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
