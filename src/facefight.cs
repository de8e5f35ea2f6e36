/*
 * Represents one fight marker in the action list. create_choose_panel opens a choose panel for the
 * given id two levels up the hierarchy and initialises it. It then removes this marker from the
 * action manager and from the save record, and destroys it. In the first generation, on the round
 * when fights open, it also starts the fight guide chat once.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class facefight : MonoBehaviour {
	public int facefight_id;
	public GameObject Panel_choose;
	// Use this for initialization

	public void create_choose_panel(int id)
	{
		// The panel is parented to this object's grandparent, so it outlives the Destroy below.
		GameObject choosePanel = Instantiate (Panel_choose, this.gameObject.transform.parent.transform.parent.transform.position, Quaternion.identity, this.gameObject.transform.parent.transform.parent.transform);
		choosePanel.name = id.ToString ();
		choosePanel.GetComponent<panel_fight_choose> ().facefight_id = id;
		choosePanel.GetComponent<panel_fight_choose> ().init (id);
		action_manager.InstanceActionManager.ActionGameObjectsliList.Remove (this.gameObject);
		action_manager.InstanceActionManager.FacefightList.Remove (facefight_id);
        // The id is removed from the live list and from the saved record, so the marker is not
        // rebuilt later.
        record_manager.InstanceManagerRecord.CurrentRecord.FacefightList.Remove(facefight_id);
        // Destroy takes effect at the end of the frame, so the guide check below still runs.
        Destroy (this.gameObject);

        // The non-short-circuit & evaluates all three conditions, and the guide flag makes this
        // fire only once.
        if(player_data.Player_data_instance.Round_current==player_data.facefight_open_round&player_data.Player_data_instance.Generations==1&!guide_manager.InstanceGuideManager.is_guide_facefight)
        {
            chat_manager.InstanceChatManager.start_chat(24001);
            guide_manager.InstanceGuideManager.is_guide_facefight = true;

            print("开启");
        }
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
