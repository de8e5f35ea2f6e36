using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class panel_money : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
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
    /// Hovering shows the per-round pocket money from player data in a tip anchored to this panel;
    /// leaving removes the tip again.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
     tips_property_manager.instance.panel_tips("根据父亲职业，每回合可得" + player_data.Player_data_instance.Round_money + "元，也可通过打工赚取更多零用钱~", this.gameObject);
 
    }
    public void OnPointerExit(PointerEventData eventData)
    {
 
     tips_property_manager.instance.remove_paneltips();
    }

}
