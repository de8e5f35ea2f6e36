/*
 * Drives several kinds of on-screen tips: queued floating property tips, one reusable hover panel
 * tip, a hangover tip, and completion popups for tasks and skills that list their reward stats.
 * Property tips are shown one at a time in order. add_proptips enqueues a tip and instantiates it
 * only when the queue was empty. Each tips_property tweens upward, then dequeues itself and asks
 * the manager to show the next head. UIManager is a lazily created singleton that holds a stack of
 * BasePanel and instantiates panel prefabs from Resources under Canvas. panel_tips checks that
 * stack and shows only while exactly one panel is on it. UIManager also builds the generic reward
 * popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class tips_property_manager : MonoBehaviour {



	/// <summary>
	/// Set in Awake; map_init and tips_property reach the manager through this field.
	/// </summary>
	public static tips_property_manager instance;
	/// <summary>
	/// The head of the queue is the tip currently on screen. Each entry stays in the queue until
	/// its own OnComplete dequeues it.
	/// </summary>
	public Queue<tips_property> propertips_dict;
	public GameObject prefab;
	public GameObject transfomparent;
	GameObject HangovertipsGameObject;
	public GameObject complete_task_gameobject;
	public GameObject property_item_gameobject;

	public bool is_tips_show=false;
	public GameObject PaneltipsGameObject;


	Text mTitleText;
	Text mDetailText;
	RectTransform mRect;
	Text hangoverTitleText;
	Text hangoverDetailText;



	public GameObject a;
	/// <summary>
	/// Property names checked in the player_effect XML row; the same names are used as icon file
	/// names under UI/Main_ui/icon/.
	/// </summary>
	string[] effectStr = { "wisdom","potentiality","IQ","EQ","imagination","memory","stamination","charm","confidence"};

	public void create_propertytips(tips_property tipProperty)
    {
		
		GameObject tipObject = Instantiate(this.prefab,GameObject.Find("Canvas").transform.Find("Panel_info_tips"));


		tipObject.transform.Find("Text").GetComponent<Text>().text = tipProperty.text.ToString();
	}

	public void add_proptips(tips_property tipProperty, string value)
    {
		// The text is assigned after enqueueing but before send_proptips, so create_propertytips
		// reads the new value.
		propertips_dict.Enqueue(tipProperty);
		tipProperty.text =value;
		send_proptips();
	}

	public void send_proptips()
    {
		// A count of 1 means nothing else is showing, so the tip appears at once; otherwise it
		// waits for the OnComplete chain. Three quick calls show the first tip, and the other two
		// follow one by one.
		if(propertips_dict.Count == 1)
        {
			print(propertips_dict.Peek().text);
			create_propertytips(propertips_dict.Peek());
		}
        else
        {
		}
	}

	public void callback_send_propertips()
    {
		// Called after the head has been dequeued; it shows the new head, if any.
		if (propertips_dict.Count > 0)
		{
			create_propertytips(propertips_dict.Peek());
		}
	}

	void Awake()
    {
		instance = this;
		// The panel tip is created once, hidden, and reused by every panel_tips call.
		a = Instantiate(PaneltipsGameObject, transform.position,Quaternion.identity,this.gameObject.transform);
		a.SetActive(false);
		var hangoverTipsPrefab = Resources.Load("UI/hangover_tips") as GameObject;
		HangovertipsGameObject = Instantiate(hangoverTipsPrefab, transform.position, Quaternion.identity,this.transform);
		mTitleText = a.transform.Find("Text_Title").GetComponent<Text>();
		mDetailText = a.transform.Find("Text_Detail").GetComponent<Text>();
		hangoverTitleText=HangovertipsGameObject.transform.Find("Text_Title").GetComponent<Text>();
		hangoverDetailText = HangovertipsGameObject.transform.Find("Text_Detail").GetComponent<Text>() ;

		mRect = a.GetComponent<RectTransform>();
		if (mRect == null) { mRect = a.AddComponent<RectTransform>(); }
		
	}

	/// <summary>
	/// Acts only while UIManager's stack holds exactly one panel. The tip is hidden first so that a
	/// delayed show starts from hidden.
	/// </summary>
	public void panel_tips(string text, GameObject anchorGameObject = null, float delay = 0, int offx = 0, int offy = 0, bool showTitle = false)
	{
		if (UIManager.instance.panelStack.Count == 1)
		{
			is_tips_show = true;
			mDetailText.text = text;
			a.SetActive(false);
			mTitleText.gameObject.SetActive(showTitle);

			var rect = anchorGameObject.GetComponent<RectTransform>();
			// Places the tip below the anchor: x plus offx, and y minus half the anchor's height
			// plus offy. An anchor at y 100 and 40 high with offy 0 puts the tip at y 80.
			// anchorGameObject must be non-null despite its default.
			mRect.localPosition = new Vector2(rect.localPosition.x + offx, rect.localPosition.y - 0.5f * rect.sizeDelta.y + offy);
			if (delay > 0) { StartCoroutine(waitEnumerator(delay)); }
			else { a.SetActive(true); }
			a.tag = "paneltips";
			// Moving it late in the sibling order draws it over earlier siblings.
			a.transform.SetSiblingIndex(90);
		}
	}

    /// <summary>
    /// Sets the title, then shows the tip with the title visible.
    /// </summary>
    public void panel_tips(string title, string detail, GameObject anchorGameObject = null, float delay = 0, int offx = 0, int offy = 0)
    {
        mTitleText.text = title;
        panel_tips(detail, anchorGameObject, delay, offx, offy, true);
    }

    IEnumerator waitEnumerator(float time)
    {
        yield return new WaitForSeconds(time);
        // The flag lets remove_paneltips, called before the delay ends, cancel the delayed show.
        if (is_tips_show)
        {
            a.SetActive(true);
        }
    }
    public void remove_paneltips()
    {
		is_tips_show = false;
		a.SetActive(false);
	}

    public void hangOverTipsShow(string content,Vector3 positionVector3,bool showTitle=false)
    {
        hangoverTitleText.gameObject.SetActive(showTitle);
        // Literal backslash-n sequences become real line breaks, so text from data can span lines.
        hangoverDetailText.text = content.Replace("\\n","\n");
        HangovertipsGameObject.SetActive(true);
        HangovertipsGameObject.transform.localPosition = positionVector3;
        HangovertipsGameObject.transform.SetAsLastSibling();
	}
    public void hangOverTipsShow(string title,string content, Vector3 positionVector3)
    {
        hangoverTitleText.text = title;
        hangOverTipsShow(content, positionVector3, true);
    }

	public void hangOverTipsclose()
    {
		HangovertipsGameObject.SetActive(false);
	}

	IEnumerator showhangoverEnumerator(Vector3 positionVector3)
    {
		yield return new WaitForSeconds(0.1f);
	}
	
	
	public void show_complete_task2(task thisTask)
    {
		
		 StartCoroutine(show_complete_task(thisTask));
	}

	public void show_complete_skill2(skill thisskill)
    {
		StartCoroutine(show_complete_skill(thisskill));
	}

	IEnumerator show_complete_task(task thisTask)
    {
		// Hides the cursor for 1.3 seconds and schedules the popup's destruction 0.5 seconds
		// later. It then attaches a click listener and finally rebuilds the task item list.
		GameObject popup = Instantiate(complete_task_gameobject, this.gameObject.transform.position,Quaternion.identity, this.transform);
		
		popup.transform.Find("Panel/Text").GetComponent<Text>().text = thisTask.name;
		playereffect_show_item(thisTask.reward_effect, popup.transform.Find("Panel"));

		Cursor.visible = false;
		yield return new WaitForSeconds(1.3f);
		Destroy(popup.gameObject, 0.5f);
		Cursor.visible = true;
		//点击关闭
		popup.GetComponent<Button>().onClick.AddListener(() =>
		{
			if (Input.GetMouseButtonUp(0))
			{
				Destroy(popup.gameObject);
			}
		});
		item_manager_task.InstanceManager.is_freshcd = false;

		item_manager_task.InstanceManager.init_itemlist();

	}


	IEnumerator show_complete_skill(skill thisskill)
    {
		GameObject popup = Instantiate(complete_task_gameobject, this.gameObject.transform.position,Quaternion.identity, this.gameObject.transform);
		// The skill variant swaps in a different background sprite, waits 1.2 seconds, and ends
		// with a further 5-second wait.
		popup.transform.Find("Panel").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/panel/complete_skill_bg", typeof(Sprite)) as Sprite;
		popup.transform.Find("Panel").transform.Find("Text").GetComponent<Text>().text = thisskill.name;
		playereffect_show_item(thisskill.reward_id, popup.transform.Find("Panel").transform);
		Cursor.visible = false;
		yield return new WaitForSeconds(1.2f);

		popup.GetComponent<Button>().onClick.AddListener(() =>
		{
			if (Input.GetMouseButtonUp(0))
			{
				Destroy(popup.gameObject);
			}
		});
		Destroy(popup, 0.5f);
		Cursor.visible = true;

		yield return new WaitForSeconds(5);



	}

	void playereffect_show_item(int effectid, Transform parentTransform)
    {
		// Adds one item for each name in effectStr whose value in player_effect row effectid is
		// nonzero. A row with IQ 3 and charm 0 yields one IQ item reading "+3".
		XmlData info = ReadXml.GetData("player_effect", effectid);
		foreach (var str in effectStr)
		{
			if (info.GetInt(str) != 0)
			{
				load_show_item(str,parentTransform,effectid);
			}
		}
	}

	void load_show_item(string property,Transform parentTransform,int effectid)
    {
		// The parent is the "Panel" child of the passed transform. Callers pass the popup's Panel,
		// so items land under Panel/Panel.
		GameObject itemObject = Instantiate(property_item_gameobject, parentTransform.position, Quaternion.identity, parentTransform.transform.Find("Panel"));
		itemObject.transform.Find("Image").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/"+property, typeof(Sprite)) as Sprite;
		itemObject.transform.Find("Text").GetComponent<Text>().text = "+"+ ReadXml.GetData("player_effect", effectid).GetString(property);
	}


	void Start()
    {
		
		propertips_dict = new Queue<tips_property>();
		// Sets an initial anchored position; panel_tips overwrites localPosition on each show.
		mRect.anchoredPosition = new Vector3(0, 250, 0);

		HangovertipsGameObject.SetActive(false);

		print(Screen.width + "" + Screen.height);

	}
	
	
	void Update () {
	}
}

public class UIManager
{

	//单例模式

	private static UIManager _instance;
	/// <summary>
	/// Created on first access; the private constructor fills the panel paths.
	/// </summary>
	public static UIManager instance
	{
		get {
			if (_instance == null)
			{
				_instance = new UIManager();
			}
			return _instance;
		}
	}

	//子面板堆栈
	public Stack<BasePanel> panelStack;
	//子面板的路径
	private Dictionary<UIPanelType, string> PanelPath;
	//存储所有实例化面板的游戏物体身上的BasePanel组件
	public Dictionary<UIPanelType, BasePanel> PanelDict;



	//父物体
	private Transform canvas_transform;
	/// <summary>
	/// Finds the object named "Canvas" on first use and caches its transform.
	/// </summary>
	private Transform Canvas_transform
	{
		get
		{
			if (canvas_transform == null)
			{
				canvas_transform = GameObject.Find("Canvas").transform;
			}
			return canvas_transform;
		}
	}



	

	private UIManager()
	{
		UIPanelDict_load();
	}





	/// <summary>
	/// Maps six panel types to Resources paths. For any other type, getPanel gets a null path.
	/// </summary>
	private void UIPanelDict_load()
	{
		PanelPath = new Dictionary<UIPanelType, string>();
		PanelPath.Add(UIPanelType.mainMenu, "UIpanel/MainMenu");
		PanelPath.Add(UIPanelType.player_data, "UIpanel/Panel_player_info");
        PanelPath.Add(UIPanelType.activity, "UIpanel/Panel_activity");
        PanelPath.Add(UIPanelType.task, "UIpanel/Panel_task");
        PanelPath.Add(UIPanelType.mail, "UIpanel/Panel_mail");
        PanelPath.Add(UIPanelType.skill, "UIpanel/Panel_skill");
    }

	public BasePanel getPanel(UIPanelType panelType)
	{
		if (PanelDict == null)
		{
			PanelDict = new Dictionary<UIPanelType, BasePanel>();
		}
		//看缓存字典里面有没有对应的找不到
		PanelDict.Clear();//每次刷新新的场景必须全部清空
		// Because the dictionary is cleared just above, this lookup finds nothing. Every call
		// therefore instantiates a fresh panel, attaches it to Canvas with worldPositionStays
		// false, and leaves only that panel in the dictionary.
		BasePanel panel;
		PanelDict.TryGetValue(panelType, out panel);
		//判断是不是空
		if (panel == null)
		{
			string path = null;
			//把路径赋值给p
			PanelPath.TryGetValue(panelType, out path);
			GameObject panelObject = (GameObject)GameObject.Instantiate(Resources.Load(path));
			panelObject.transform.SetParent(Canvas_transform, false);

			PanelDict.Add(panelType, panelObject.GetComponent<BasePanel>());//加进去好找下次
			return panelObject.GetComponent<BasePanel>();
		}
		else
		{
			return panel.GetComponent<BasePanel>();
		}
	}





	public void remove_from_PanelDict(UIPanelType panelType)
	{
	    if (PanelDict.ContainsKey(panelType))
        {
            PanelDict.Remove(panelType);
            // Pops the stack top whatever panel it is, so this is correct only when type panelType is the
            // top panel.
            panelStack.Pop();
        }
        else
        {
            Debug.Log("不存在panel的实例在dict中");
        }    
		
	}

	/// <summary>
	/// Pauses the current top panel, then enters the new panel and pushes it.
	/// </summary>
	public void pushPanel(UIPanelType paneltype)
	{
		if (panelStack == null)
			panelStack = new Stack<BasePanel>();


		if (panelStack.Count > 0)
		{
			BasePanel basePanel = panelStack.Peek();
			basePanel.OnPause();
		}

		BasePanel panel = getPanel(paneltype);
		panel.OnEnter();
		panelStack.Push(panel);
	}

	public void popPanel()
	{
		if (panelStack == null)
			panelStack = new Stack<BasePanel>();

		if (panelStack.Count <= 0) return;

		// Calls OnExit on the top panel but leaves it on the stack; remove_from_PanelDict does the
		// popping.
		BasePanel topPanel = panelStack.Peek();
		topPanel.OnExit();

		if (panelStack.Count <= 0) return;

	}



    /// <summary>
    /// 展示通用奖励界面
    /// </summary>
	public GameObject ShowRewardPanel(string title, int value,string icon, EventTriggerListener.VoidDelegate call=null,Transform parent=null)
    {
        // The parent defaults to Canvas. The popup shows the title, "+value" and the icon from
        // UI/Main_ui/icon/. A click runs the supplied callback, or destroys the popup when none is
        // given. The panel is returned so a custom callback can remove it.
        if (!parent)
        {
            parent = Canvas_transform;
        }
        GameObject rewardPanel = (GameObject)GameObject.Instantiate(Resources.Load("UIPanel/Panel_CommonReward"), parent.position, Quaternion.identity,parent);
        rewardPanel.transform.Find("Panel/Text_Title").GetComponent<Text>().text = title;
        rewardPanel.transform.Find("Panel/Text").GetComponent<Text>().text = "+"+value;
        rewardPanel.transform.Find("Panel/Image").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/icon/" + icon, typeof(Sprite)) as Sprite;
        if (call != null)
        {
            EventTriggerListener.Get(rewardPanel).onClick = call;
        }
        else
        {
            EventTriggerListener.Get(rewardPanel).onClick = (go) =>
            {
                GameObject.Destroy(rewardPanel);
            };
        }
        return rewardPanel;
    }
}

/// <summary>
/// Lives for one tween: Start moves it to local y 200 over 0.5 seconds with OutCubic easing.
/// OnComplete then dequeues the manager's queue head, triggers the next tip and destroys this
/// object.
/// </summary>
public class tips_property : MonoBehaviour
{
	public string text;
	private Tween t;

	public void changetext(string txt = null)
	{
		// Needs a Text component on the same object.
		gameObject.GetComponent<Text>().text = txt;
		text = txt;
	}

	void move_up()
	{
		var tweenTool = transform.DOLocalMoveY(200, 0.5f);
		tweenTool.SetEase(Ease.OutCubic);
		tweenTool.OnComplete(OnComplete);
	}

	void OnComplete()
	{
		tips_property_manager.instance.propertips_dict.Dequeue();
		 
		tips_property_manager.instance.callback_send_propertips();
		GameObject.Destroy(gameObject);
	}

	void Start()
	{
		move_up();
	}

	void Update()
	{
	}
}
