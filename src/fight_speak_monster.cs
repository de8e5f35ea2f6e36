using DG.Tweening;
using UnityEngine;

public class fight_speak_monster : MonoBehaviour {

	/// <summary>
	/// Text is public so it can be set in the inspector or by other code.
	/// </summary>
	public string text;
	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

	}
}
