using UnityEngine;

using UnityEngine.UI;
/// <summary>
/// This component has no behaviour of its own.
/// </summary>
public class round_show : MonoBehaviour {

	// Use this for initialization
	void Start () {
		 
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
