/*
 * Shows the player's Face value, rounded up, on this object's Text at Start and again on each
 * refresh_ui_data message, and registers this object on player_data as panel_face_text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_face_bg_text : MonoBehaviour
{

    public Panel_face_bg_text()
    {
    }

    public void updatevalue(keyValueUpdate keyValue)
    {
        base.gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Face).ToString();
    }

    private void Start()
    {
        base.gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Face).ToString();
        player_data.Player_data_instance.panel_face_text = base.gameObject;
        MessageCenter.AddMsgListener("refresh_ui_data", new MessageCenter.delmsgdelivery(this.updatevalue));
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", new MessageCenter.delmsgdelivery(this.updatevalue));
    }
}
