using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// This component has no behaviour of its own.
/// </summary>
public class work : MonoBehaviour
{
	
	// Use this for initialization
	void Start () {
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
