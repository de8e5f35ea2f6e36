/*
 * Displays the player's Wisdom rounded up to a whole number, so 3.2 shows as 4. It sets the value
 * once on start and again on every refresh_ui_data message until the object is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class panel_wisdom_text : MonoBehaviour
{
    public void updatevalue(keyValueUpdate keyValue){
        gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Wisdom).ToString();
    }


    void Start()
    {
        player_data.Player_data_instance.panel_wisdom_text = gameObject;
        gameObject.GetComponent<Text>().text = Mathf.CeilToInt(player_data.Player_data_instance.Wisdom).ToString();

        
        MessageCenter.AddMsgListener ("refresh_ui_data",updatevalue);

     }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", updatevalue);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
