using UnityEngine;

public class GameRoot : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Opens the main menu as the first panel when the scene starts.
		UIManager.instance.pushPanel (UIPanelType.mainMenu);
	}
	
	// Update is called once per frame
	void Update () {

	}
}
