using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Adds no behaviour; both lifecycle methods are empty.
/// </summary>
public class butotn : MonoBehaviour {
    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

}
