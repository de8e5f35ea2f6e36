using UnityEngine;

/// <summary>
/// Scene script for the Space key: every action set and not yet deleted runs on each press, in the order set.
/// </summary>
public class SpaceController : MonoBehaviour
{
	public delegate void SpaceAction();
	public static SpaceController Instance;
	SpaceAction actions;

	void Awake()
	{
		Instance = this;
	}

	public void SetAction(SpaceAction action)
	{
		actions += action;
	}

	public void DeleteAction(SpaceAction action)
	{
		actions -= action;
	}

	void Update()
	{
		// The actions held at the press run, even if one of them sets or deletes another.
		if (Input.GetKeyDown(KeyCode.Space) && actions != null) actions();
	}
}
