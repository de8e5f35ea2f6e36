/*
 * Writes the current player_data values into the stat, per-round gain, info and remaining-round
 * Texts under this panel and its grandparent. init finds every field by its hierarchy path, stores
 * this object as the shared instance, subscribes updatevalue to "refresh_ui_data" and draws once.
 * OnDestroy removes that subscription. Start runs init and then sets is_init, so is_init is true
 * only after the fields are filled.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class property_value_update : MonoBehaviour
{
 
	public bool is_init = false;

	private static property_value_update instancePropertyValueUpdate;

	public static property_value_update InstancePropertyValueUpdate
	{
		get
		{
			if (instancePropertyValueUpdate== null)
			{
				instancePropertyValueUpdate = new property_value_update();
 
			}

			return instancePropertyValueUpdate;
		}
		set
		{
			instancePropertyValueUpdate = value;
		}
	}
	//人物属性部分赋值
	public Transform property_IQ;
	public Transform property_EQ;
	public Transform property_imagination;
	public Transform property_stamination;
	public Transform property_memory;
	public Transform property_charm;
	public Transform property_confidence;
	public Transform property_mood;
	
	public Transform property_money;
	
	public Text iq_round;
	public Text eq_round;
	public Text imagination_round;
	public Text stamination_round;
	public Text memory_round;
	public Text InfoText;
	public Text round_left;
	/// <summary>
	/// init must have filled every field first; any null field makes its line throw
	/// NullReferenceException.
	/// </summary>
	public void showvalue()
	{
		property_IQ.GetComponent<Text>().text = player_data.Player_data_instance.Iq.ToString();
		property_EQ.GetComponent<Text>().text = player_data.Player_data_instance.Eq.ToString();
		property_imagination.GetComponent<Text>().text = player_data.Player_data_instance.Imagination.ToString();
		property_stamination.GetComponent<Text>().text = player_data.Player_data_instance.Stamination.ToString();
		property_memory.GetComponent<Text>().text = player_data.Player_data_instance.Memory.ToString();
		property_charm.GetComponent<Text>().text = player_data.Player_data_instance.Charm.ToString();
		property_confidence.GetComponent<Text>().text = player_data.Player_data_instance.Confidence.ToString();
		// The info text shows the name on the first line, and on the second the age followed by
		// the localized "Age" string.
		InfoText.text = player_data.Player_data_instance.self_name+"\n"+player_data.Player_data_instance.age+ReadXml.GetString("Age");
		var roundSuffix = ReadXml.GetString("Round");
		// Each gain is shown with a plus sign and the localized "Round" suffix, so an IQ_round of
		// 3 becomes "+3" followed by the suffix.
		iq_round.text =  "+" + player_data.Player_data_instance.IQ_round + roundSuffix;
		eq_round.text =  "+" + player_data.Player_data_instance.EQ_round + roundSuffix;
		imagination_round.text =  "+" + player_data.Player_data_instance.Imagination_round + roundSuffix;
		stamination_round.text =  "+" + player_data.Player_data_instance.Stamination_round + roundSuffix;
		memory_round.text =  "+" + player_data.Player_data_instance.Memory_round + roundSuffix;
		// The remaining count is 48 minus Round_current, placed into the localized "RemainRound"
		// format; at round 10 the format receives 38.
		round_left.text = string.Format(ReadXml.GetString("RemainRound"),(48 - player_data.Player_data_instance.Round_current));

	}
	/// <summary>
	/// The message argument is not read; every refresh redraws all the values.
	/// </summary>
	public void updatevalue(keyValueUpdate keyValue)
	{
		
		
			showvalue();
		
	}

	void OnDestroy()
	{
		MessageCenter.RemoveMsgListener("refresh_ui_data",updatevalue);
	}

	public void init()
	{
		InstancePropertyValueUpdate = this;
		MessageCenter.AddMsgListener("refresh_ui_data",updatevalue);
		// Each path must exist: Transform.Find returns null for a missing child, and the chained
		// call then throws.
		property_IQ = gameObject.transform.Find("property_IQ").transform.Find("value");
		property_EQ = gameObject.transform.Find("property_EQ").transform.Find("value");
		property_imagination = gameObject.transform.Find("property_imagination").transform.Find("value");
		property_stamination = gameObject.transform.Find("property_stamination").transform.Find("value");
		property_memory = gameObject.transform.Find("property_memory").transform.Find("value");
		property_charm = gameObject.transform.Find("property_charm").transform.Find("value");
		property_confidence = gameObject.transform.Find("property_confidence").transform.Find("value");
		// These lookups climb two levels to the panel's grandparent, so the panel must sit at that
		// depth for plan_button, panel_money and personal_info_button to be found.
		round_left = transform.parent.parent.Find("plan_button").Find("data").GetComponent<Text>();
		property_money = transform.parent.parent.Find("panel_money/Text");
		
		iq_round = gameObject.transform.Find("property_IQ").transform.Find("round").GetComponent<Text>();
		eq_round = gameObject.transform.Find("property_EQ").transform.Find("round").GetComponent<Text>();
		imagination_round = gameObject.transform.Find("property_imagination").transform.Find("round").GetComponent<Text>();
		stamination_round = gameObject.transform.Find("property_stamination").transform.Find("round").GetComponent<Text>();
		memory_round = gameObject.transform.Find("property_memory").transform.Find("round").GetComponent<Text>();
		InfoText= transform.parent.parent.Find("personal_info_button").Find("info").GetComponent<Text>();
		showvalue();
	}
	void Start () {
		init();
		is_init = true;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
