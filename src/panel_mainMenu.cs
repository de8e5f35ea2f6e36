/*
 * Main menu panel that listens for "refresh_ui_data" from Start until OnDestroy and opens the
 * settings object from its pause button. It wires the plan button through anpai. Each refresh
 * swaps the plan button's sprite by remaining potential and rewires the button. Once the final
 * round is reached, the week player's last round runs instead of the button being wired.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Linq;
using DG.Tweening;

public class Panel_mainMenu : BasePanel
{
    CanvasGroup canvasgroup;
    public GameObject SettingGameObject;


    public override void OnEnter()
    {
        if (canvasgroup == null)
        {
            canvasgroup = GetComponent<CanvasGroup>();
        }
        else
        {
            canvasgroup.blocksRaycasts = true;
            canvasgroup.alpha = 1;
        }
    }

    public override void OnPause()
    {
    }

    public override void OnExit()
    {
        // Leaving the menu drops it from the panel dictionary and destroys it, which also
        // unsubscribes it in OnDestroy.
        UIManager.instance.remove_from_PanelDict(UIPanelType.mainMenu);

        Destroy(this.gameObject);
    }



    public override void OnResume()
    {

    }

    // Use this for initialization
    void Start()
    {
        MessageCenter.AddMsgListener("refresh_ui_data", updatevalue);
        canvasgroup = GetComponent<CanvasGroup>();
        gameObject.transform.Find("Button_pause").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Instantiate(SettingGameObject, transform.position, Quaternion.identity, this.gameObject.transform);
        });
        anpai();
    }

    void OnDestroy()
    {
        MessageCenter.RemoveMsgListener("refresh_ui_data", updatevalue);
    }

    #region Public Member Function

    public void anpai()
    {
        // At or after end_round no listener is added, so the plan button does nothing.
        if (player_data.Player_data_instance.Round_current >= player_data.end_round)
        {
            if (week_player.instance != null)
                week_player.instance.last_round();
            return;
        }


        gameObject.transform.Find("plan_button").gameObject.GetComponent<Button>().onClick.AddListener(delegate ()
        {


            // The plan panel opens only when no action objects are pending; otherwise the action
            // manager shakes its panel.
            if (action_manager.InstanceActionManager.ActionGameObjectsliList.Count != 0)
            {

                action_manager.InstanceActionManager.shakepanel();
                print("还有没完成的" + action_manager.InstanceActionManager.ActionGameObjectsliList.Count);
            }
            else
            {
                //load出赛程面板
                Instantiate(Resources.Load("UI/panel_plan/Panel_plan"), gameObject.transform.position, Quaternion.identity,
                    gameObject.transform);

            }
        });
    }


    #endregion
    #region Private Member Function

    void updatevalue(keyValueUpdate kv)
    {
        // Below 10 potential the "able" sprite is shown; otherwise the other sprite is shown.
        if (player_data.Player_data_instance.Potentiality < 10)
        {
            gameObject.transform.Find("plan_button").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/button/button_anpai_able", typeof(Sprite)) as Sprite;
        }
        else
        {
            gameObject.transform.Find("plan_button").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/button/button_anpai_unalbe", typeof(Sprite)) as Sprite;

        }

        // Clearing the runtime listeners before anpai adds its own stops each refresh from
        // stacking one more plan handler.
        gameObject.transform.Find("plan_button").gameObject.GetComponent<Button>().onClick.RemoveAllListeners();

        anpai();
    }
    #endregion












    // Update is called once per frame
    void Update()
    {
    }
}
