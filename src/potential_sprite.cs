/*
 * A pickup that plays its "play" animation, then loops "idle". When the pointer enters it, it adds
 * add_value (2) to the player's Potentiality once, plays "dead", and after 0.3 seconds destroys
 * itself and broadcasts "refresh_ui_data".
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;
using UnityEngine.EventSystems;

public class potential_sprite : MonoBehaviour, IPointerEnterHandler
{

    public SkeletonGraphic SpineGraphic;
    int add_value = 2;
    bool is_collected;

	void Start () 
    {
        SpineGraphic = this.gameObject.transform.Find("spine").gameObject.GetComponent<SkeletonGraphic>();
        StartCoroutine("showEnumerator");
	}

    public void  add_potential()
    {
        player_data.Player_data_instance.Potentiality += add_value;
    }

    public void collect()
    {
        // Collected once: entering again during the death animation adds nothing.
        if (is_collected) return;
        is_collected = true;
        add_potential();
        StartCoroutine(endEnumerator());
    }
    IEnumerator showEnumerator()
    {
        SpineGraphic.Skeleton.SetToSetupPose();
        SpineGraphic.AnimationState.SetAnimation(0, "play",false);
        yield return new WaitForSeconds(0.3f);
        // A pickup collected during the intro keeps its "dead" animation instead of being switched
        // to idle.
        if (is_collected) yield break;
        SpineGraphic.Skeleton.SetToSetupPose();
        SpineGraphic.AnimationState.SetAnimation(0, "idle",true);
        yield return 0;
    }
    IEnumerator endEnumerator()
    {
        SpineGraphic.Skeleton.SetToSetupPose();
        SpineGraphic.AnimationState.SetAnimation(0,"dead", false);
        yield return new WaitForSeconds(0.3f);
        // Unity's Destroy takes effect at the end of the frame, so the message below is still
        // sent.
        Destroy(gameObject);
        MessageCenter.sendMessage("refresh_ui_data", null);
        yield return 0;
    }
    // Update is called once per frame
	void Update ()
    {
	
	}
    public void OnPointerEnter(PointerEventData eventData)
    {
        collect();
    }
}
