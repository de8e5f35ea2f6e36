/*
 * While the pointer hovers over this object, a tip panel explains where skill-learning points come
 * from; leaving removes it.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;
public class panel_wisdom : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        tips_property_manager.instance.panel_tips("技能学习需要消耗悟性点数，可在挖脑洞中获得！",gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
         tips_property_manager.instance.remove_paneltips();
    }
}
