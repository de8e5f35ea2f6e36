/*
 * Types the given text into its Text over half a second, then waits for a left-click release to
 * close the box and, when next is non-zero, open the following dialogue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class dialogueText : MonoBehaviour
{
    public int next;
    public string innertext;
    public Tweener a;
    // Use this for initialization
    void Start()
    {
        Text txt = GetComponent<Text>();
        a = txt.DOText(innertext, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        // Clicks are ignored while the typing tween is still playing.
        if (Input.GetMouseButtonUp(0) && !a.IsPlaying())
        {
            if (next == 0)
            {
                // Text sits under text_bg under the box root, so the grandparent is the whole box
                // made by start_dialogue.
                UnityEngine.Object.Destroy(transform.parent.transform.parent.gameObject);
            }
            else
            {
                dialogue.InstanceDialogue.start_dialogue(next);
                UnityEngine.Object.Destroy(transform.parent.transform.parent.gameObject);
            }


        }
    }
}
