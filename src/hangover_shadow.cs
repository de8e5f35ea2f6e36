using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class hangover_shadow : MonoBehaviour,
 IPointerEnterHandler, IPointerExitHandler
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// OnMouseOver and OnMouseExit are raised only for objects with a collider, separately from the
    /// UI pointer events below.
    /// </summary>
    private void OnMouseOver()
    {

    }
    private void OnMouseExit()
    {
        // Closes the hover tip, not the panel tip removed on pointer exit.
        tips_property_manager.instance.hangOverTipsclose();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Shows the "HandOver_Shadow" text as a tip anchored to this object.
        tips_property_manager.instance.panel_tips(ReadXml.GetString("HandOver_Shadow"), gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tips_property_manager.instance.remove_paneltips();
    }
}
