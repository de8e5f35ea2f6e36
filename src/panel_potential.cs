using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Shows a hover tip for the potential panel while the pointer is over it.
/// </summary>
public class panel_potential : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    // Start is called before the first frame update
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }

    //显示tips
    public void OnPointerEnter(PointerEventData eventData)
    {
        tips_property_manager.instance.panel_tips("挖脑洞需消耗行动力点，每次进入新一层脑洞时会增加一定的行动力！", gameObject);
    }

    //隐藏tips
    public void OnPointerExit(PointerEventData eventData)
    {
        tips_property_manager.instance.remove_paneltips();
    }
}
