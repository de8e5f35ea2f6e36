/*
 * Title-menu controller. Start clears every MessageCenter listener, registers this menu for
 * "open_startgame_panel", wires the setting, quit and store buttons and starts the menu music. It
 * then sets the collection button's red point and interactable state from the save record and the
 * save file. Awake caches the collect button and its RedPoint before Start reads them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class gatemenu : MonoBehaviour
{
    public GameObject Panel_newgame;
    public GameObject setting;
    public GameObject collection;
    public GameObject RestartGameObject;
    Button collect;
    GameObject redPoint;
    void Awake()
    {
        collect = transform.Find("menu/collect").GetComponent<Button>();
        redPoint = collect.transform.Find("RedPoint").gameObject;
    }
    void Start()
    {
        // Clearing must come first; run afterwards, it would also remove the listener added on the
        // next line.
        MessageCenter.ClearAllListener();
        MessageCenter.AddMsgListener("open_startgame_panel", open_panel_newgame_on_message);

        gameObject.transform.Find("menu/setting").GetComponent<Button>().onClick.AddListener(
        () =>
        {
            Instantiate(setting, gameObject.transform.position, Quaternion.identity, gameObject.transform);
        }
        );
        gameObject.transform.Find("menu/quit").GetComponent<Button>().onClick.AddListener(
        () =>
        {
            quitgame();
        }
        );
        audio_manager.InstanceAudioManager.PlayBGM("main_bg", false);

        transform.Find("Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Opens an external store page in the system browser.
            Application.OpenURL("https://store.steampowered.com/app/000000/_/");
        });

        // The red point shows only when the record's Generations is 2 or more.
        redPoint.SetActive(record_manager.InstanceManagerRecord.CurrentRecord.Generations > 1);
        collect.interactable = File.Exists(Application.persistentDataPath
                                            + DEF.PATH_SAVE_GAME);

    }
    public void open_panel_newgame()
    {
        string savePath = Application.persistentDataPath
                                            + DEF.PATH_SAVE_GAME;
        // With no save file the restart panel opens instead, so this method shows the new-game
        // panel only when a save exists.
        if (!File.Exists(savePath))
        {
            Instantiate(RestartGameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);
        }
        else
        {
            Instantiate(Panel_newgame, gameObject.transform.position, Quaternion.identity, gameObject.transform);
        }

        redPoint.SetActive(false);
    }
    public void open_panel_newgame_on_message(keyValueUpdate aKeyValueUpdate)
    {
        print("open start panel");
        Instantiate(Panel_newgame, gameObject.transform.position, Quaternion.identity, gameObject.transform);
    }
    public void open_panel_setting()
    {

    }

    public void open_collection()
    {

    }

    public void open_restart()
    {
        Instantiate(RestartGameObject, gameObject.transform.position, Quaternion.identity, gameObject.transform);


    }

    public void quitgame()
    {
        Application.Quit();
    }

    void Update()
    {
        // Holding left Ctrl and pressing R switches between fullscreen and windowed at 1280x720.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKeyDown(KeyCode.R))
        {
            Screen.SetResolution(1280, 720, !Screen.fullScreen);
        }
    }
}
