/*
 * Fills the Text children of this object with the current player stats, choosing the stat by each
 * child's name. It runs once at Start and again on every "refresh_ui_data" message. It does
 * nothing unless the player_data panel is in UIManager's panel dictionary.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class player_valuegroup : MonoBehaviour
{
	public GameObject text_obj;

	public ArrayList obj_list =new ArrayList();
	 
	 
	public void getchilds(keyValueUpdate kv = null)
	{
		if(!UIManager.instance.PanelDict.ContainsKey(UIPanelType.player_data))return;
		foreach (Transform child in transform)
		{
			switch (child.gameObject.name)
			{
				case "age":
					var ageText = child.GetComponent<Text>();
					// Age is rounded up while the other stats are rounded down, so an age of 12.3
					// shows 13 and an IQ of 87.9 shows 87.
					ageText.text = ((int)Mathf.Ceil( player_data.Player_data_instance.age)).ToString();
					break;
				case "IQ":
					child.GetComponent<Text>().text = ((int)Mathf.Floor( player_data.Player_data_instance.Iq)).ToString() ;
					break;
				case "EQ":
					child.GetComponent<Text>().text =( (int)Mathf.Floor( player_data.Player_data_instance.Eq)).ToString() ;
					break;
				case "imagine":
					child.GetComponent<Text>().text = ((int)Mathf.Floor( player_data.Player_data_instance.Imagination)).ToString() ;
					break;
				case "stamina":
					child.GetComponent<Text>().text =( (int)Mathf.Floor( player_data.Player_data_instance.Stamination)).ToString() ;
					break;
				case "confidence":
				  child.GetComponent<Text>().text = ((int)Mathf.Floor( player_data.Player_data_instance.Confidence)).ToString() ;
					break;
				// This case is empty, so the attitude text keeps whatever it already shows;
				// children with names not listed here are skipped as well.
				case "attitude":
					break;
				case "mood":
					
					child.GetComponent<Text>().text =  player_data.Player_data_instance.CurrentMood.ToString() ;
					break;
				case "charm":
					child.GetComponent<Text>().text =   player_data.Player_data_instance.Charm.ToString();
					break;
				case "memory":
					child.GetComponent<Text>().text =  player_data.Player_data_instance.Memory.ToString() ;
					break;
				 
			}
		}
	}
	void Start () {
		getchilds();
		
		MessageCenter.AddMsgListener("refresh_ui_data",getchilds);
	}
	
	// Update is called once per frame
	void Update ()
	{
		 

	}

}
