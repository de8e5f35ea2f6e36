/*
 * Opens a message popup for an action. showtext spawns a panel under the object three parents up
 * and fills it with the message text for this component's id. It makes the panel's button destroy
 * the panel, then destroys this action object and removes it from the action manager's list.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class action_message : MonoBehaviour
{
    public int id;
    public GameObject PanelGameObject;
   

    public void showtext(int id)
    {
        // The argument is overwritten here, so the lookup always uses the id field set on this
        // component.
        id = this.id;


        GameObject messagePanel = Instantiate(PanelGameObject, gameObject.transform.parent.transform.parent.transform.parent.transform.position, Quaternion.identity, gameObject.transform.parent.transform.parent.transform.parent.transform);
        print(id);
        messagePanel.gameObject.transform.Find("Button").transform.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Destroy(messagePanel.gameObject);
        });
        string desc = ReadXml.GetData("message", id).GetString("desc");
        // Literal backslash-n sequences in the stored text become real line breaks.
        messagePanel.gameObject.transform.Find("Text").transform.GetComponent<Text>().text =desc.Replace("\\n","\n");

        Destroy(gameObject);
        action_manager.InstanceActionManager.ActionGameObjectsliList.Remove(gameObject);


    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
