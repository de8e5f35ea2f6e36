/*
 * Shows the current tasks as one instantiated button per entry in task_manager's TaskDictionary.
 * Each time the panel is enabled, it registers itself as InstanceManager, sets the background
 * sprite of a panel three levels up, and rebuilds the list. The rebuild destroys the existing
 * child buttons, then create_item instantiates task_item under this transform, fills it through
 * the task component and records it in task_manager.TaskGameObject. setfreshcd waits the given
 * seconds before rebuilding, with is_freshcd true during the wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class item_manager_task : MonoBehaviour {
	private static item_manager_task instanceManager;
	public int open_dic;
	public GameObject task_item;
    public GameObject text_notask_item;
    public GameObject text_notask;

    public static item_manager_task InstanceManager
	{
		get{
			if (instanceManager == null ) {

				instanceManager = new item_manager_task ();
			}
			return instanceManager;
		}
		set
		{
			instanceManager = value;
		}
	}

    public bool is_freshcd = false;

    public void create_item(int task_Id)
	{

        GameObject task_button = Instantiate(task_item, transform);
        task_button.GetComponent<task>().create_data(task_Id);
        task_button.GetComponent<Transform>().localScale = new Vector3(1, 1, 1);

        task_manager.InstanceManager.TaskGameObject.Add(task_button);
    }

    public void remove_item(int id)
    {
         // Expects a child whose name is the id's decimal text, for example id 12 gives "12".
         Destroy(transform.Find(id+"").gameObject);
    }
    public void init_itemlist()
    {
        if (this.gameObject.activeSelf)
        {
            // GetComponentInChildren checks this object first, so this is the panel's own
            // transform and the loop walks its direct children. Destroy is deferred to the end of
            // the frame, so the old buttons still sit beside the new ones until then.
            Transform listTransform = GetComponentInChildren<Transform>();
            {

                foreach (Transform item in listTransform)
                {
                    if (item.gameObject != this.gameObject)
                    {
                        Destroy(item.gameObject);
                    }
                }
                
            }
            if(task_manager.InstanceManager.TaskDictionary != null && task_manager.InstanceManager.TaskDictionary.Count >0)
            foreach (var item in task_manager.InstanceManager.TaskDictionary)
            {
                create_item(item.Key);

            }

        }



    }

    IEnumerator setfreshcd(float time)
    {
        is_freshcd = true;

        // The loop body runs once, so this is a single wait of the given time.
        for(int i =0 ;i<1;i++)
        {
            yield return new WaitForSeconds(time);

        }

        init_itemlist();

        is_freshcd = false;
    }

	void OnDisable()
	{
	}
	void refreshui(keyValueUpdate kv)
	{
		init_itemlist ();

    }
	// Use this for initialization
	void OnEnable () {

		InstanceManager = this;
        transform.parent.parent.parent.Find("Panel_mainplay_bg").GetComponent<Image>().sprite = Resources.Load("UI/Main_ui/panel/Panel_mainplay_bg", typeof(Sprite)) as Sprite;
        init_itemlist ();
    }

    void Start () {
   
	}


    // Update is called once per frame
    void Update () {

    }

}
