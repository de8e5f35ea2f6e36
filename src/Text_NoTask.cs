/*
 * Shows its Text only when no tasks are held. This is checked once in Start, so later changes to
 * the task list do not update it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_NoTask : MonoBehaviour
{
    void Start()
    {
        if (task_manager.InstanceManager.TaskDictionary.Count == 0)
        {
            GetComponent<Text>().enabled = true;

        }
        else
        {

            GetComponent<Text>().enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }
}
