using UnityEngine;

/// <summary>
/// On the main menu's plan button: its CanvasGroup locks the button while the week's steps play; at the week's end
/// it is unlocked, and the review opens every fifth round (the countdown that left_round shows). A child whose
/// shadow area (the profile's bar) has reached 100 breaks down instead: the bad end, with the button left locked.
/// </summary>
public class myplayer : MonoBehaviour
{
	public static myplayer instanceMyplayer;
	public GameObject ReviewGameObject;

	void Awake()
	{
		instanceMyplayer = this;
	}

	public void change(bool blocksRaycasts, bool interactable)
	{
		CanvasGroup group = GetComponent<CanvasGroup>();
		group.blocksRaycasts = blocksRaycasts;
		group.interactable = interactable;
	}

	public void CheckReview()
	{
		if (player_data.Player_data_instance.Shadow >= 100)
		{
			ending_manager.InstanceEndingManager.make_badend();
			return;
		}
		change(true, true);
		if (player_data.Player_data_instance.Round_current % 5 == 0)
		{
			Instantiate(ReviewGameObject, transform.parent);
		}
	}
}
