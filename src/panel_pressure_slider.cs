/*
 * Shows Pressure as a 0 to 1 slider that tweens to each new value and tints its fill red above
 * 0.8. It also plays a shake with a Spine effect on "pressure_shake". Listeners for the three
 * messages are added in Awake and Start and all removed in OnDestroy. player_data holds a
 * reference to this object only while it is enabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class panel_pressure_slider : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    private Color myColor;
    private Slider slider;
    private Image fill;
    private Spine.Unity.SkeletonGraphic effect;


    void Awake()
    {
        slider = transform.Find("Slider").GetComponent<Slider>();
        fill = slider.transform.Find("Fill Area/Fill").GetComponent<Image>();
        effect = transform.Find("effect").GetComponent<Spine.Unity.SkeletonGraphic>();
        player_data.Player_data_instance.panel_pressure_slider = this.gameObject;
        // Draws the current value before any message arrives; updatevalue ignores its argument, so
        // null is accepted.
        updatevalue(null);
        MessageCenter.AddMsgListener("refresh_ui_data", updatevalue);
        MessageCenter.AddMsgListener("pressure_shake", shake);
    }
    //更新ui
    public void updatevalue(keyValueUpdate keyValue)
    {
        // Pressure 85.3 rounds up to 86, giving 0.86. The slider moves there over one second,
        // while the colour is chosen at once from the target: red here, since 0.86 > 0.8.
        float endValue = Mathf.CeilToInt(player_data.Player_data_instance.Pressure) / 100f;
        slider.DOValue(Mathf.CeilToInt(player_data.Player_data_instance.Pressure) / 100f, 1f);
        if (endValue > 0.8f)
        {
            fill.color = new Color(1f, 0.4f, 0.4f);
        }
        else
        {
            fill.color = new Color(0.73f, 0.73f, 0.37f);
        }
    }

    public void shake(keyValueUpdate keyValue)
    {
        transform.DOShakeScale(0.6f, new Vector3(0.2f, 0.5f, 0), 10, 90, true);
        effect.gameObject.SetActive(true);
        // A message key of "1" plays manyidu_c and any other key plays yali_c. The effect stays
        // visible until "close_slider_effect" arrives.
        if (keyValue.Key == 1.ToString())
        {
            lzhspine.change_anim_ui(effect, effect.SkeletonDataAsset, "manyidu_c", true);
        }
        else
        {
            lzhspine.change_anim_ui(effect, effect.SkeletonDataAsset, "yali_c", true);
        }


    }

    private void close_effect(keyValueUpdate keyValue)
    {
        effect.gameObject.SetActive(false);

    }

    void Start()
    {
        MessageCenter.AddMsgListener("close_slider_effect", close_effect);

    }

    void OnEnable()
    {
        player_data.Player_data_instance.panel_pressure_slider = gameObject;
    }

    void OnDisable()
    {
        // Clearing the reference while disabled keeps player_data from reaching a hidden slider.
        player_data.Player_data_instance.panel_pressure_slider = null;
    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", updatevalue);
        MessageCenter.RemoveMsgListener("pressure_shake", shake);
        MessageCenter.RemoveMsgListener("close_slider_effect", close_effect);
    }

    //显示tips
    public void OnPointerEnter(PointerEventData eventData)
    {
        tips_property_manager.instance.panel_tips("压力较大，有几率出现心理问题，适当的压力才有额外的收获！", gameObject);
    }

    //隐藏tips
    public void OnPointerExit(PointerEventData eventData)
    {
        tips_property_manager.instance.remove_paneltips();
    }
}
