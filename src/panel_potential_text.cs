/*
 * Shows Potentiality, rounded up, over Potential_max in this object's Text, redrawing on each
 * "refresh_ui_data" message and registering itself on player_data.
 */
using UnityEngine;
using UnityEngine.UI;

public class panel_potential_text : MonoBehaviour
{
    public void updatevalue(keyValueUpdate keyValue)
    {
        // Rounding up makes 3.2 of 10 read "4/10".
        this.gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Potentiality) + "/" + player_data.Player_data_instance.Potential_max;
    }
    // Start is called before the first frame update
    void Start()
    {
        player_data.Player_data_instance.panel_potential_text = this.gameObject;

        this.gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Potentiality) + "/" + player_data.Player_data_instance.Potential_max;
        MessageCenter.AddMsgListener("refresh_ui_data", updatevalue);
    }
    void OnDestroy()
    {
        // Removes the listener so that a destroyed object is no longer messaged.
        MessageCenter.RemoveMsgListener("refresh_ui_data", updatevalue);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
