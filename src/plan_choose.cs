/*
 * One selectable entry in a plan list inside a scroll view. It passes scroll drags to the
 * ScrollRect two levels up and shows its circle marker when its name or id matches Panel_plan's
 * current id. The marker is refreshed on start and whenever the show_plan_choose message arrives
 * while the entry is enabled. The static textvalue and textvalue2 turn a lifeprocess built from an
 * id into display lines of stat changes.
 */
using UnityEngine;
using UnityEngine.UI;
public class plan_choose : MonoBehaviour
{
    public int id;
    public string text;
    private Image circle;
    void Awake()
    {
        //fix the scroll rect item raycast block
        ScrollRectListener scrollRectListener = ScrollRectListener.GetGameobject(this.gameObject);
        // The item is expected to sit under a content object whose parent holds the ScrollRect.
        scrollRectListener.SetScrollRect(transform.parent.parent.GetComponent<ScrollRect>());

        EventTriggerListener.Get(gameObject).onClick = OnClick;
        if (transform.Find("circle"))
            circle = transform.Find("circle").GetComponent<Image>();
    }

    void Start()
    {
        ChangeClicked();
    }

    /// <summary>
    /// Lists each nonzero stat in a fixed order, one line each: positive values get a plus sign and
    /// negative ones keep their own minus, while zero stats are left out. For example, Face -1 and
    /// IQ 2 give the Face line with -1, then the IQ line with +2.
    /// </summary>
    public static string textvalue(int id)
    {
        lifeprocess lifeprocess = lifeprocess.create(id);
        string value = string.Empty;
        if (lifeprocess.Wisdom > 0)
        {
            value += "悟性   +" + lifeprocess.Wisdom + "\n";
        }
        if (lifeprocess.Wisdom < 0)
        {
            value += "悟性   " + lifeprocess.Wisdom + "\n";
        }
        if (lifeprocess.Face > 0)
        {
            value += "面子   +" + lifeprocess.Face + "\n";
        }
        if (lifeprocess.Face < 0)
        {
            value += "面子   " + lifeprocess.Face + "\n";
        }
        if (lifeprocess.IQ > 0)
        {
            value += "智商   +" + lifeprocess.IQ + "\n";
        }
        if (lifeprocess.IQ < 0)
        {
            value += "智商   " + lifeprocess.IQ + "\n";
        }
        if (lifeprocess.Eq > 0)
        {
            value += "情商   +" + lifeprocess.Eq + "\n";
        }
        if (lifeprocess.Eq < 0)
        {
            value += "情商   " + lifeprocess.Eq + "\n";
        }
        if (lifeprocess.Imagination > 0)
        {
            value += "想象力 +" + lifeprocess.Imagination + "\n";
        }
        if (lifeprocess.Imagination < 0)
        {
            value += "想象力 " + lifeprocess.Imagination + "\n";
        }
        if (lifeprocess.Memory > 0)
        {
            value += "记忆力 +" + lifeprocess.Memory + "\n";
        }
        if (lifeprocess.Memory < 0)
        {
            value += "记忆力 " + lifeprocess.Memory + "\n";
        }
        if (lifeprocess.Stamination > 0)
        {
            value += "体魄   +" + lifeprocess.Stamination + "\n";
        }
        if (lifeprocess.Stamination < 0)
        {
            value += "体魄   " + lifeprocess.Stamination + "\n";
        }
        if (lifeprocess.Charm > 0)
        {
            value += "魅力   +" + lifeprocess.Charm + "\n";
        }
        if (lifeprocess.Charm < 0)
        {
            value += "魅力   " + lifeprocess.Charm + "\n";
        }
        if (lifeprocess.Confidence > 0)
        {
            value += "自信   +" + lifeprocess.Confidence + "\n";
        }
        if (lifeprocess.Confidence < 0)
        {
            value += "自信   " + lifeprocess.Confidence + "\n";
        }
        if (lifeprocess.Potentiality > 0)
        {
            value += "行动力 +" + lifeprocess.Potentiality + "\n";
        }
        if (lifeprocess.Potentiality < 0)
        {
            value += "行动力 " + lifeprocess.Potentiality + "\n";
        }

        return value;
    }

    public static string textvalue2(int id)
    {
        lifeprocess lifeprocess = lifeprocess.create(id);
        string value = string.Empty;
        // Parent satisfaction lines end with a newline, while pressure lines end with two spaces,
        // so a pressure value stays on the same line as whatever follows it.
        if (lifeprocess.Parentdream > 0 & lifeprocess.Parentdream.ToString() != 0.ToString())
        {
            value += "父母满意度 +" + lifeprocess.Parentdream + "\n";
        }
        if (lifeprocess.Parentdream < 0 & lifeprocess.Parentdream.ToString() != 0.ToString())
        {
            value += "父母满意度 " + lifeprocess.Parentdream + "\n";
        }
        if (lifeprocess.Pressure > 0 & lifeprocess.Pressure.ToString() != 0.ToString())
        {
            value += "我的压力 +" + lifeprocess.Pressure+ "  ";
        }
        if (lifeprocess.Pressure < 0 & lifeprocess.Pressure.ToString() != 0.ToString())
        {
            value += "我的压力 " + lifeprocess.Pressure+ "  ";
        }
        return value;
    }
    public void OnClick(GameObject go)
    {
        // Hides the circle child of every sibling except the last one, then shows this entry's
        // circle only if Panel_plan already has this id as current.
        for (int i = 0; i < transform.parent.childCount-1; i++)
        {
            gameObject.transform.parent.transform.GetChild(i).transform.Find("circle").gameObject.SetActive(false);
        }
        if (Panel_plan.InstancePanelPlan.current_id == id)
        {
            transform.Find("circle").gameObject.SetActive(true);

        }
    }

    public void getmsg(keyValueUpdate aKeyValueUpdate)
    {
        ChangeClicked();
    }

    void ChangeClicked()
    {
        // Matches on the GameObject name, not the id field, and toggles the Image component, which
        // is separate from the circle GameObject's active state used in OnClick.
        circle.enabled = Panel_plan.InstancePanelPlan.current_id.ToString() == gameObject.name;
    }

    void OnEnable()
    {
        // Subscribed only while enabled; OnDisable removes the same handler so disabled entries
        // ignore the message.
        MessageCenter.AddMsgListener("show_plan_choose", getmsg);

    }
    void OnDisable()
    {
        MessageCenter.RemoveMsgListener("show_plan_choose", getmsg);

    }

    // Update is called once per frame
    void Update()
    {

    }
}
