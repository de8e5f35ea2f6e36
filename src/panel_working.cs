/*
 * Runs a timed work mini-game. A slider fills from 0 to 1 over time seconds, and random windows
 * along it switch the spine to its fire animation and raise a pay multiplier while the slider is
 * inside them. When the slider reaches 1, done pays the job's money times the multiplier and waits
 * for a click to close. init has to be called after instantiation to load the job row, spine,
 * background and windows, and Awake finds the child widgets before that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;
using System.Linq;
public class panel_working : MonoBehaviour
{
    public float ParaSingle;
    private float multiplier;
    public bool is_done = false;
    public SkeletonGraphic MyGraphic;
    public Text ValueText;
    public Text DialogueText;
    public GameObject NextGameObject;

    public int id;
    public int posx;
    public int posy;
    private Sprite BgSprite;
    public float time;

    public float finaltime;
    /// <summary>
    /// Maps each window's start fraction to its end fraction; the slider listener removes a window
    /// once the slider passes its end.
    /// </summary>
    public Dictionary<float, float> TimelistDictionary;
    private XmlData workData;
    public int index;
    public bool is_continue_show;
    public Slider loadingvalue;


    public void init(int id)
    {

        lib_ui.open_panel(gameObject);

        print(id);
        this.id = id;
        this.workData = ReadXml.GetData("work", id);

        posx = workData.GetInt("posx");
        posy = workData.GetInt("posy");
        string spineName = workData.GetString("spine");
        time = 10f;
        print(posx + posy + spineName);

        transform.Find("Panel").GetComponent<Image>().sprite = Resources.Load("spine/working/" + workData.GetString("bg"), typeof(Sprite)) as Sprite;

        MyGraphic.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(posx, posy);
        MyGraphic.skeletonDataAsset = Resources.Load("spine/working/" + spineName, typeof(SkeletonDataAsset)) as SkeletonDataAsset;
        lzhspine.change_anim_ui2(MyGraphic, MyGraphic.skeletonDataAsset, workData.GetString("idle"), true);
        DialogueText.text = string.Empty;


        TimelistDictionary = Maketimedic();

        print(TimelistDictionary.Keys.Count);
        print(TimelistDictionary.Values.Count);
        index = 0;
        Multiplier = 1f;

        is_continue_show = false;

        // Runs on every slider change. The first remaining window opens once the slider reaches
        // its start and is dropped once the slider reaches its end. is_continue_show keeps the
        // opening from repeating on each change.
        loadingvalue.onValueChanged.AddListener(delegate (float sliderValue)
        {
            if (TimelistDictionary.Count != 0)
            {
                //begin
                if (loadingvalue.value >= TimelistDictionary.First().Key & !is_continue_show)
                {
                    is_continue_show = true;
                    MyGraphic.Initialize(true);
                    lzhspine.change_anim_ui2(MyGraphic, MyGraphic.skeletonDataAsset, workData.GetString("fire"), true);
                    // The coroutine gets the window end so it stops adding once the slider leaves
                    // the window.
                    StartCoroutine(addvalue(TimelistDictionary.First().Value));
                }
                if (loadingvalue.value >= TimelistDictionary.First().Value)
                {
                    MyGraphic.Initialize(true);
                    lzhspine.change_anim_ui2(MyGraphic, MyGraphic.skeletonDataAsset, workData.GetString("idle"), true);
                    TimelistDictionary.Remove(TimelistDictionary.First().Key);
                    is_continue_show = false;
                }

            }
        });

    }

    IEnumerator addvalue(float windowEnd)
    {
        // A 20 percent roll makes this window worth five times more. Ten ticks of 0.2 seconds add
        // up to 1.0 normally or 5.0 with the roll, and less if the slider leaves the window first.
        float scale=1f;
        if(NumbercialDesigner.probability(20f)){
            scale=5f;
        }
        for (int i = 0; i < 10; i++)
        {

            if (loadingvalue.value < windowEnd & loadingvalue.value < 1)
            {
                Multiplier += 0.1f*scale;
            }

            yield return new WaitForSeconds(0.2f);
        }

    }
    public float Multiplier
    {
        get { return multiplier; }
        set
        {
            multiplier = value;
            ValueText.text = value.ToString("f1");
            // Snaps the text to 1.2 scale at once, then shrinks it back over half a second, giving
            // a pop on each change.
            ValueText.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0f);
            ValueText.transform.DOScale(new Vector3(1f, 1f, 1f), 0.5f);


        }
    }

    public Dictionary<float, float> Maketimedic()
    {
        Dictionary<float, float> timelist = new Dictionary<float, float>();
        float left = 0;
        float right = 0;
        // The first window starts between 0.1 and 0.3 and lasts 0.05 to 0.2. Each following window
        // begins 0.1 to 0.3 after the previous end, for example 0.2–0.3 and then 0.45–0.6.
        left = UnityEngine.Random.Range(0.1f, 0.3f);
        right = left + UnityEngine.Random.Range(0.05f, 0.2f);

        timelist.Add(left, right);

        // Adds windows while the last start is below 0.8, at most five more, so there are one to
        // six windows; the last one may start at or beyond 0.8.
        for (int i = 0; left < 0.8f & i < 5; i++)
        {
            left = right + UnityEngine.Random.Range(0.1f, 0.3f);
            right = left + UnityEngine.Random.Range(0.05f, 0.2f);
            timelist.Add(left, right);
        }

        return timelist;
    }

    public void done()
    {
        print("working is done");
        MyGraphic.Initialize(true);
        lzhspine.change_anim_ui2(MyGraphic, MyGraphic.skeletonDataAsset, workData.GetString("idle"), true);

        // Rounded up at the shown multiplier (one decimal); money 10 with multiplier 1.6 pays 16.
        int pay=Mathf.CeilToInt( workData.GetInt("money")*Mathf.RoundToInt(Multiplier*10)/10f );
        string desc=workData.GetString("name")+"的工作终于完成了！"+"获得零用钱： "+pay+"！";
        player_data.Player_data_instance.Money+=pay;
        MessageCenter.sendMessage("refresh_ui_data");
       
        DialogueText.text=string.Empty;
        DialogueText.DOText(desc,1f).OnComplete(delegate(){
            NextGameObject.SetActive(true);
            // The panel's own button is enabled only now, so the closing click cannot come before
            // the result text finishes.
            gameObject.GetComponent<Button>().interactable=true;
            gameObject.GetComponent<Button>().onClick.AddListener(delegate(){
                 Destroy(gameObject);
                 panel_work.InstancePanelWork.isWorking=false;
            })
;        });
    }
    private void Awake()
    {
        MyGraphic = gameObject.transform.Find("Panel").Find("player").GetComponent<SkeletonGraphic>();
        ValueText = gameObject.transform.Find("Panel").Find("value").GetComponent<Text>();
        DialogueText = gameObject.transform.Find("Panel").Find("dialogue").GetComponent<Text>();
        NextGameObject = gameObject.transform.Find("Panel").Find("next").gameObject;
        NextGameObject.SetActive(false);
        loadingvalue = gameObject.transform.Find("Panel").Find("Slider").gameObject.GetComponent<Slider>();
        loadingvalue.value = 0;
        // Kept non-interactable until done so the panel cannot be closed mid-game.
        gameObject.GetComponent<Button>().interactable=false;
        is_done = false;
    }

    void FixedUpdate()
    {
        if (loadingvalue.value < 1)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step. With time 10 the slider
            // gains a tenth per second and fills in about ten seconds.
            loadingvalue.value += (1 / time)*Time.deltaTime;
        }else{
            loadingvalue.value = 1;
            // is_done makes done run once, although this branch repeats on every step after the
            // slider is full.
            if(!is_done){
                done();
                is_done=true;
            }
        }
        
     }
}
