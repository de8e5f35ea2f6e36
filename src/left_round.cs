using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class left_round : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        MessageCenter.AddMsgListener("refresh_ui_data", refreshui);
    }
    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", refreshui);
    }
    void refreshui(keyValueUpdate kv)
    {
        // Rounds left in the current block of five. Round 7 gives 7 % 5 = 2 and shows 3; any
        // multiple of five shows 5.
        gameObject.GetComponent<Text>().text = (5 - player_data.Player_data_instance.Round_current % 5).ToString();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
