using UnityEngine;

/// <summary>
/// On the main menu's plan button: its CanvasGroup locks the button while the week's steps play; at the week's end
/// it is unlocked, and the review opens every fifth round (the countdown that left_round shows).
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
		change(true, true);
		if (player_data.Player_data_instance.Round_current % 5 == 0)
		{
			Instantiate(ReviewGameObject, transform.parent);
		}
	}
}
