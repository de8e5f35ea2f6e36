/*
 * Registers getchilds for "refresh_ui_data" at Start and removes it in OnDestroy. getchilds also
 * runs once at Start and returns early while UIManager has no mainMenu panel; text_obj and
 * obj_list are not read here.
 */
using System.Collections;
using UnityEngine;

public class mainMenu_value : MonoBehaviour
{
    public GameObject text_obj;

    public ArrayList obj_list = new ArrayList();

    public void getchilds(keyValueUpdate kv = null)
    {
        if (!(UIManager.instance.PanelDict.ContainsKey(UIPanelType.mainMenu)))
        {
            return;
        }
    }
    void Start()
    {
        getchilds();
        MessageCenter.AddMsgListener("refresh_ui_data", getchilds);
    }
    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", getchilds);
    }


    // Update is called once per frame
    void Update()
    {
    }
}
