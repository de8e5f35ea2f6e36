using UnityEngine;
using DG.Tweening;

public class endstart : MonoBehaviour {

	public bool is_open_ending;
	public int resultending;
	// Use this for initialization
	void Start () 
	{
		is_open_ending = false;
		print (PlayerPrefs.GetInt ("result_ending"));
		// Reads the ending id saved by ending_manager; returns 0 if none was saved.
		resultending = PlayerPrefs.GetInt ("result_ending");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
