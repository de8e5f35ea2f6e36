using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Panel_money_text : MonoBehaviour
{
    public void updatevalue(keyValueUpdate keyValue)
    {
        // Money is rounded up for display, so 12.1 shows as 13.
        this.gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Money).ToString();
    }

    // Awake is called when the script instance is being loaded.
    private void Awake()
    {
        // Registers this text object in player data, then fills it once so it is correct before
        // the first refresh message arrives.
        player_data.Player_data_instance.panel_money_text = this.gameObject;
        this.gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Money).ToString();
        MessageCenter.AddMsgListener("refresh_ui_data", updatevalue);
    }

    private void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", updatevalue);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
