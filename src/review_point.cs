/*
 * A clickable review point that reads its type, level and spine name from the review_point table,
 * then shows that spine's idle animation and its level number. A click is ignored while the review
 * panel is combining points or when Potentiality is at or below zero. Otherwise the point is
 * removed from the panel, a particle effect and a click sound play, Potentiality drops by 2 and is
 * clamped at 0, and refresh_ui_data is broadcast. random_create picks a random level 1 entry.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class review_point : MonoBehaviour
{

	public int id;
	public int type;
	public int level;
	public string spine;

	public GameObject PointEffectGameObject;

	// Use this for initialization
	public void init (int id)
	{
		this.id = id;
		XmlData data = global::ReadXml.GetData ("review_point", id);
		this.type = data.GetInt ("type");
		this.level = data.GetInt ("level");
		this.spine = data.GetString ("spine");
		// The skeleton data comes from spine/naodong/ plus the spine column and must be set before
		// the idle animation is started on it.
		gameObject.GetComponent<SkeletonGraphic> ().skeletonDataAsset = Resources.Load ("spine/naodong/" + spine, typeof(SkeletonDataAsset)) as SkeletonDataAsset;
		SkeletonGraphic animation = GetComponent<SkeletonGraphic> ();
		lzhspine.change_anim_ui2 (animation, animation.skeletonDataAsset, "idle", true);
		transform.Find ("Text").gameObject.GetComponent<Text> ().text = level.ToString();
		// A merged tile is initialised again: its old click listener goes first.
		gameObject.GetComponent<Button> ().onClick.RemoveAllListeners ();
		gameObject.GetComponent<Button> ().onClick.AddListener (() =>
		{
			// 重叠中不能点击
			if(panel_review.InstancePanelReview.is_doing_conbine)
			{
				return;
			}
			if(player_data.Player_data_instance.Potentiality <= 0)
			{
				TipsManager.instance.AddTips("行动力不足！已经精力憔悴~还是休息休息吧", 1);
				return;
			}
			// 释放 该点
			panel_review.InstancePanelReview.remove(gameObject,true);
				GameObject effect = GameObject.Instantiate (PointEffectGameObject,transform.position,Quaternion.identity,transform.parent.transform.parent);
				audio_manager.InstanceAudioManager.PlayAudio ("naodong_click");
				effect.transform.position = new Vector3 (effect.transform.position.x, effect.transform.position.y, -1);
				effect.GetComponent<ParticleSystem> ().startColor = new Color32 (255, 234, 148, 255);
				// The effect object removes itself after one second.
				Destroy (effect,1.0f);
				print (effect.transform.parent);

				// 消耗行动力
				player_data.Player_data_instance.Potentiality -= 2;
				// Example: with Potentiality 1 the click passes the check above, the cost leaves
				// -1, and the clamp sets it to 0.
				if(player_data.Player_data_instance.Potentiality <= 0)
				{
					player_data.Player_data_instance.Potentiality = 0;
				}
				MessageCenter.sendMessage("refresh_ui_data",null);
		});
	}

	public void random_create ()
	{
		int point = 1001;
		// Candidates are rows whose level column text equals 1; the 1001 set just before is always
		// overwritten.
		point = ReadXml.GetRandomID ("review_point","level","1");
		init (point);
	}

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
