/*
 * One card for requesting an item from the parents. Its data comes from a row of the "faceReward"
 * table. create builds a detached holder, which the manager uses for ids. create_data reloads a
 * card component in place, and refresh redraws its texts, icon and button. refresh decides done
 * and enabled state from the manager's AlreadyIds, the player's Face value and the remaining
 * request count. is_win spends a request, rolls against weight, applies the reward on success and
 * shows the parent's reply. It then redraws both the card and the manager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class facereward : MonoBehaviour {
	public int id ;
	public string name;
	public int age;
	public string desc;
	public int needface;
	public int weight;
	public string agree_dialogue;
	public string refuse_dialogue;
	public int effect_id;
	public int Index;
	public int process;
	public bool is_done;
	public bool can_do;

	/// <summary>
	/// The returned object only carries table data; the manager reads its id to fill the on-screen
	/// cards.
	/// </summary>
	public static facereward create(int id){
		var reward = new facereward();
		InitData (reward, id);
		reward.is_done = false;
		reward.can_do = true;
		return reward;
	}

	/// <summary>
	/// Copies table columns only; is_done, can_do and Index are left as they are.
	/// </summary>
	static void InitData(facereward face,int id){
		XmlData data = ReadXml.GetData ("faceReward", id);
		face.id = id;
		face.name = data.GetString ("name");
		face.age = data.GetInt ("age");
		face.desc = data.GetString ("desc");
		face.needface = data.GetInt ("needface");
		face.weight = data.GetInt ("weight");
		face.agree_dialogue = data.GetString ("agree_dialogue");
		face.refuse_dialogue = data.GetString ("refuse_dialogue");
		face.effect_id = data.GetInt ("effect_id");
		face.process = data.GetInt ("process");
	}

	public void create_data(int id){
		InitData (this, id);

	}
	public void refresh(){
		this.gameObject.transform.Find ("name").GetComponent<Text> ().text = name;
		this.gameObject.transform.Find ("condition").GetComponent<Text> ().text = "面子>" + needface.ToString ();
		this.gameObject.transform.Find ("desc").GetComponent<Text> ().text = desc;
		// The icon path comes from the "lifeprocess" row named by this card's process id.
		this.gameObject.transform.Find ("icon").GetComponent<Image> ().sprite=Resources.Load ("UI/Main_ui/icon/" + ReadXml.GetData ("lifeprocess", process).GetString ("Image"), typeof(Sprite)) as Sprite;

        // is_done is recomputed from the shared AlreadyIds on every refresh, so that list decides
        // the state, not this field.
        if(facereward_manager.InstanceFacerewardManager.AlreadyIds.Contains(id))
        {
            is_done = true;
        }
        else
        {
            is_done = false;
        }
        if (!is_done) {
			this.gameObject.transform.Find ("Button").transform.Find ("winrate").GetComponent<Text> ().text = "成功率：" + weight.ToString () + "%";
		} else {
			this.gameObject.transform.Find ("Button").transform.Find ("winrate").GetComponent<Text> ().text = string.Empty;
			this.gameObject.transform.Find ("Button").gameObject.SetActive (false); 
		}
		if (!is_done) {
			this.gameObject.transform.Find ("Button").transform.Find ("winrate").GetComponent<Text> ().text = "成功率：" + weight.ToString () + "%";
			// Both conditions must hold: Face must be strictly above needface, so a Face of 10
			// against a needface of 10 disables the card, and at least one request must remain.
			if (player_data.Player_data_instance.Face > needface & facereward_manager.InstanceFacerewardManager.RewardTimes>0) {
				can_do = true;
				this.gameObject.transform.Find ("Button").GetComponent<button_effect> ().enabled = true;
			} else {
				can_do = false;
				this.gameObject.transform.Find ("Button").GetComponent<button_effect> ().enabled = false;
			}

			if (can_do) {
				// Only the sprite changes here; clicking still calls is_win, which checks its own
				// conditions.
				this.gameObject.transform.Find ("Button").GetComponent<Image> ().sprite = Resources.Load ("UI/facereward/button_able", typeof(Sprite)) as Sprite;
			} else {
				this.gameObject.transform.Find ("Button").GetComponent<Image> ().sprite = Resources.Load ("UI/facereward/button_disable", typeof(Sprite)) as Sprite;
			}
		} else {
			this.gameObject.transform.Find ("Button").transform.Find ("winrate").GetComponent<Text> ().text = string.Empty;
			this.gameObject.transform.Find ("Button").gameObject.SetActive (false); 
		}
	}

	public void  is_win()
	{
		print (facereward_manager.InstanceFacerewardManager.RewardTimes);
        // With no requests left, only a tip is shown and nothing is redrawn.
        if(facereward_manager.InstanceFacerewardManager.RewardTimes<=0)
        {
            TipsManager.instance.AddTips("索取次数不足了！", 1);
            return;

        }
		if (player_data.Player_data_instance.Face > needface) {
            // Going through the RewardTimes setter also updates the red point.
            facereward_manager.InstanceFacerewardManager.RewardTimes--;
            facereward_manager.InstanceFacerewardManager.transform.Find ("Panel_facereward(Clone)").transform.Find("main").Find("reward_time").GetComponent<Text> ().text = "可向父母索取" + facereward_manager.InstanceFacerewardManager.RewardTimes + "次";
            // weight is a percentage: a weight of 30 succeeds when the roll falls below 30, about
            // 30% of the time. A weight of 0 never succeeds, and 100 or more always does.
            if (Random.Range (0f, 100f) < weight) {
				print ("索取成功");
				TipsManager.instance.AddTips ("索取成功！",2);
				GameAnalyticsSDK.GameAnalytics.NewDesignEvent (begin_analytic.FaceReward + id);
				// An effect_id of 0 means the reward has no stat effect.
				if (effect_id != 0) {
					effect_data.Instance.Effect (effect_id, false);
				}
                lifeprocess_manager.InstanceLifeprocessManager.Addprocess(process);
                is_done = true;
                // Recording the id makes every later refresh mark this card done and hide its
                // button.
                facereward_manager.InstanceFacerewardManager.AlreadyIds.Add(id);
                
				this.gameObject.transform.parent.parent.gameObject.transform.Find ("spine").Find ("Text").GetComponent<Text> ().text = string.Empty;
				// The text is cleared first so DOText types the reply from empty over 0.5 seconds.
				// The speech text sits under "spine", two levels up from the card.
				this.gameObject.transform.parent.parent.gameObject.transform.Find ("spine").Find ("Text").GetComponent<Text> ().DOText (agree_dialogue, 0.5f);
                

            } else {
				TipsManager.instance.AddTips ("索取失败！",1);
				this.gameObject.transform.parent.parent.gameObject.transform.Find ("spine").Find ("Text").GetComponent<Text> ().text = string.Empty;
				this.gameObject.transform.parent.parent.gameObject.transform.Find ("spine").Find ("Text").GetComponent<Text> ().DOText (refuse_dialogue, 0.5f);
			}
		} else {
			TipsManager.instance.AddTips ("面子不足！",1);
			this.gameObject.transform.parent.parent.gameObject.transform.Find ("spine").Find ("Text").GetComponent<Text> ().text = string.Empty;
			this.gameObject.transform.parent.parent.gameObject.transform.Find ("spine").Find ("Text").GetComponent<Text> ().DOText ("我都没脸了，你还好意思要东西！给我好好表现吧！", 0.5f,false);
		}
		// This card is redrawn first, then the manager rebuilds all three cards and the count
		// text.
		refresh ();
        facereward_manager.InstanceFacerewardManager.refresh();

    }
	// Use this for initialization
	void Start () 
	{
		refresh ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
