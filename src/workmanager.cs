/*
 * Holds the list of work ids through a lazily created singleton. The list is read from the current
 * record on first access and seeded in Start when it is empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class workmanager : MonoBehaviour
{
	private static workmanager instanceWorkmanager;
	private List<int> myworkInts= null;

	public List<int> MyworkInts {
		get {
			
			if(myworkInts == null)
			{
				// If the record's WorksList is empty, a fresh list separate from it is used;
				// otherwise the list WorksList returns is kept.
				if(record_manager.InstanceManagerRecord.CurrentRecord.WorksList.Count == 0)
				{
					myworkInts = new List<int>();
				}
				else
				{
					myworkInts = record_manager.InstanceManagerRecord.CurrentRecord.WorksList;
				}
				
			}
			return myworkInts;
		}
		set { myworkInts = value;}
	}
	
	public static workmanager InstanceWorkmanager {
		get {
			if (instanceWorkmanager == null) {
				// When no instance exists yet, a new GameObject named "workmanager" is created to
				// carry one.
				instanceWorkmanager = new GameObject("workmanager").AddComponent<workmanager>();
			}

			return instanceWorkmanager;
		}
		set {
			instanceWorkmanager = value;
		}
	}
	public GameObject PanelGameObject;
	// Use this for initialization
	void Start () {
		InstanceWorkmanager = this;
		// An empty list is seeded with 1001 and 1002 at start.
		if (MyworkInts.Count == 0)
		{
			MyworkInts.Add(1001);
			MyworkInts.Add(1002);
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
