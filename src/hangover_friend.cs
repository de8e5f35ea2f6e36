using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Hover tip for the friend element.
/// </summary>
public class hangover_friend : MonoBehaviour,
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

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Shows the "Friend_Tip" text as a tip anchored to this object. Leaving removes the tip.
        tips_property_manager.instance.panel_tips(ReadXml.GetString("Friend_Tip"), gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tips_property_manager.instance.remove_paneltips();
    }
}
