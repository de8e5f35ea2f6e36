using UnityEngine;
using DG.Tweening;

public class UI_panel_close : MonoBehaviour
{
    /// <summary>
    /// Destroys the panel this component sits on, along with all of its children.
    /// </summary>
    public void close()
    {
        Destroy(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
