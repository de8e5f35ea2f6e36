/*
 * Opens a dialogue box for one row of the dialogue table. It reads the row's desc text and next
 * id, places a copy of the prefab on the Canvas, and hands both values to the dialogueText
 * component under text_bg/Text, which drives any further chain.
 */
using UnityEngine;

public class dialogue : MonoBehaviour
{
    public static dialogue InstanceDialogue;
    public GameObject DialogueGameObject;
    public void start_dialogue(int id)
    {
        XmlData dialogueData = ReadXml.GetData("dialogue", id);
        string desc = dialogueData.GetString("desc");
        int next = dialogueData.GetInt("next");
        GameObject dialogueBox = GameObject.Instantiate(this.DialogueGameObject, GameObject.Find("Canvas").transform.position, Quaternion.identity, GameObject.Find("Canvas").transform);
        dialogueBox.transform.Find("text_bg").transform.Find("Text").GetComponent<dialogueText>().next = next;
        dialogueBox.transform.Find("text_bg").transform.Find("Text").GetComponent<dialogueText>().innertext = desc;
    }

    // Use this for initialization
    void Start()
    {
        // Only the first instance to run Start becomes the shared one and later ones are ignored;
        // until then the static is null.
        if (InstanceDialogue == null)
        {
            InstanceDialogue = this;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
