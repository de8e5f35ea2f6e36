/*
 * Shows the parents' expectation value on a slider and keeps it current through MessageCenter.
 * refresh_ui_data retweens the slider, parentdream_shake shakes the panel and plays an effect
 * animation, and close_slider_effect hides that effect. While enabled, the object registers itself
 * in player_data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class panel_parentdream_slider : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Color myColor;
    /// <summary>
    /// The value is rounded up and scaled to 0..1 before the one-second tween; for example, 57.2
    /// becomes 58, then 0.58. The argument is not read, so Awake can pass null.
    /// </summary>
    public void updatevalue(keyValueUpdate keyValue)
    {
        gameObject.transform.Find("Slider").GetComponent<Slider>().DOValue(Mathf.CeilToInt(player_data.Player_data_instance.Parentdream) / 100.0f, 1);

        // The fill color follows the value the tween moves to; below 0.2 the fill turns red.
        if (Mathf.CeilToInt(player_data.Player_data_instance.Parentdream) / 100.0f < 0.2f)
        {
            gameObject.transform.Find("Slider").gameObject.transform.Find("Fill Area").gameObject.transform.Find("Fill").transform.GetComponent<Image>().color = new Color(1, 0.4f, 0.4f);
        }
        else
        {
            gameObject.transform.Find("Slider").gameObject.transform.Find("Fill Area").gameObject.transform.Find("Fill").transform.GetComponent<Image>().color = new Color(0.929f, 0.58f, 0.16f);
        }
    }

    /// <summary>
    /// A message key of "1" plays the manyidu_c animation, and any other key plays yali_c. The
    /// effect stays active until close_slider_effect arrives.
    /// </summary>
    public void shake(keyValueUpdate keyValue)
    {
        gameObject.transform.DOShakeScale(0.6f, new Vector3(0.2f, 0.5f, 0), 10, 90f, true);
        gameObject.transform.Find("effect").gameObject.SetActive(true);
        if (keyValue.Key == 1.ToString())
        {
            lzhspine.change_anim_ui(gameObject.transform.Find("effect").gameObject.GetComponent<SkeletonGraphic>(), gameObject.transform.Find("effect").gameObject.GetComponent<SkeletonGraphic>().SkeletonDataAsset, "manyidu_c");
        }
        else
        {
            lzhspine.change_anim_ui(gameObject.transform.Find("effect").gameObject.GetComponent<SkeletonGraphic>(), gameObject.transform.Find("effect").gameObject.GetComponent<SkeletonGraphic>().SkeletonDataAsset, "yali_c");
        }
    }
    private void close_effect(keyValueUpdate keyValue)
    {
        gameObject.transform.Find("effect").gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // player_data holds this object only while it is enabled; OnDisable resets the reference
        // to null.
        player_data.Player_data_instance.panel_parentdream_slider = this.gameObject;
    }
    private void OnDisable()
    {
        player_data.Player_data_instance.panel_parentdream_slider = null;
    }
    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        updatevalue(null);
        MessageCenter.AddMsgListener("refresh_ui_data", updatevalue);
        MessageCenter.AddMsgListener("parentdream_shake", shake);
        MessageCenter.AddMsgListener("close_slider_effect", close_effect);
    }
    /// <summary>
    /// Listeners are removed with the same method groups that Awake added, so no handler outlives
    /// the object.
    /// </summary>
    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", updatevalue);
        MessageCenter.RemoveMsgListener("parentdream_shake", shake);
        MessageCenter.RemoveMsgListener("close_slider_effect", close_effect);
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnPointerEnter(PointerEventData eventData)
    {
       
        // The tip text is shown while the pointer is over the slider; OnPointerExit removes it.
        tips_property_manager.instance.panel_tips("父母的期望较高时，有几率获得奖励，较低时有几率遭到惩罚，请协调好娱乐和练习！", this.gameObject);

    }

    public void OnPointerExit(PointerEventData eventData)
    {
        tips_property_manager.instance.remove_paneltips();
    }

}
