/*
 * Owns the set of active tasks. TaskDictionary maps task ids to task data objects and is loaded
 * lazily from the current save record. add_task and remove_task change it and keep the task list,
 * the count badge and the cue in step. TaskGameObject holds the shown list items; refreshui
 * updates them when a "refresh_ui_data" message arrives, and ShowCue checks them. Awake registers
 * this component as the shared instance, and isclose checks every task for failure.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class task_manager : MonoBehaviour
{
        private static task_manager instanceManager;

         /// <summary>
         /// Cue object, found at "Toggle_task/cue" in Awake.
         /// </summary>
         public GameObject itemobj;//提示用的
		//需求的UI物体
		private GameObject itemlistGameObject;
		//需求UI物体列表
		public  List<GameObject> TaskGameObject = new List<GameObject>();
        public float cd_init_time;
        SerializableDictionary<int, task> taskDictionary;
        public int open_dic;

        //单例
        public task_manager() { }
        public static task_manager InstanceManager {
            get {
                if (instanceManager == null) instanceManager = new task_manager();
                return instanceManager;
            }
            set { instanceManager = value; }
        }
     
        /// <summary>
        /// First access builds the dictionary from the record's TaskList, creating one task per id;
        /// a record with no tasks gives an empty dictionary. Later changes to TaskList are not
        /// picked up.
        /// </summary>
        public SerializableDictionary<int, task> TaskDictionary
        {//Dictionary存储需求
            get
            {
                if (taskDictionary == null)
                {
					if (record_manager.InstanceManagerRecord.CurrentRecord.TaskList.Count!=0)
					{
						taskDictionary = new SerializableDictionary<int, task>();
                        foreach (var item in record_manager.InstanceManagerRecord.CurrentRecord.TaskList)
                        {
							taskDictionary.Add(item, new task(item));
						}
                        
                    } else
                    {
						taskDictionary = new SerializableDictionary<int, task>();
					}
                }
				return taskDictionary;
            }
            set
            {

                // Replacing the dictionary also refreshes the count badge.
                taskDictionary = value;
                showcount();
            }
        }



        public GameObject ItemlistGameObject {//ItemlistGameObject下是具体的需求UI，而且scrollrect的content就是它
            get
            {
                if (itemlistGameObject == null)
                {
                    itemlistGameObject = this.transform.Find("mask/task/list_task").gameObject;
                }
                return itemlistGameObject;
            }
            set { itemlistGameObject = value; }
        }

        //添加需求时，增加对应的UI，参数一般是表格id,

        public void add_task(int id,bool is_show_taskopenlist=true)
		{
            // The task is built before the duplicate check and simply dropped when the id is
            // already held. A duplicate id changes nothing, and its open_effect does not run.
            task newTask = new task(id);

            if (!TaskDictionary.ContainsKey(id))
			{//如果不包含才添加，解决
				TaskDictionary.Add(id,newTask); 
                effect_data.Instance.Effect(newTask.open_effect);
                if (is_show_taskopenlist)
                {
                    lifeprocess_manager.InstanceLifeprocessManager.Task_open_list.Add(id);
                }
                // The two checks cover both cases. When the list is visible, the item is created
                // and the cue recalculated; when it is hidden, the cue is forced on so the new
                // task is noticed.
                if (ItemlistGameObject.activeSelf)
                {
					item_manager_task.InstanceManager.create_item(id);
					ShowCue(false);
				}
                if (!ItemlistGameObject.activeSelf)
                {
					print("add task new");

                    ShowCue(true);
                }
                showcount();
            }
        }

        //移除需求
        //第几个需求完成了要传入参数
        public void remove_task(int id)
        {
            // A missing id only logs a message, and the badge is refreshed either way.
            if (TaskDictionary.ContainsKey(id))
            {
                TaskDictionary.Remove(id);
                //t不存在的东西就移除会爆Null异常的错误
                if (this.gameObject.transform.Find("mask/task/list_task").gameObject.activeSelf)
                {
                    // The list item is removed only while the list is active.
                    item_manager_task.InstanceManager.remove_item(id);
                }
            }
            else
            {
                print("移除时，发现本身没有这个renwu：" + id);

            }
            showcount();
        }

        void refreshui(keyValueUpdate kv)
        {
            // Each shown item re-reads its stat and updates its label and button.
            foreach (var item in TaskGameObject)
            {//刷新数值
                item.GetComponent<task>().update_value(kv);
            }
        }



		//显示提示,isTrue控制亮不亮
		public  void  ShowCue(bool isTrue=false)
		{
			
			// true forces the cue on. false turns it off only when no shown item reports complete,
			// and the early return leaves it as it was.
			if (isTrue)
			{
				itemobj.SetActive(true);

			}
			else
			{
				foreach (var item in TaskGameObject)
				{
					if (item.GetComponent<task>().isComplete)
					{
                        return;

					}
				}

				itemobj.SetActive(false);
			}
		}
    /// <summary>
    /// The badge under Toggle_task is shown exactly when at least one task is held. Reading
    /// TaskDictionary here can trigger its lazy load.
    /// </summary>
    public void showcount()
    {
        GameObject taskcount = transform.Find("Toggle_task").gameObject.transform.Find("count").gameObject;
        if (TaskDictionary.Count>0)
        {
            taskcount.SetActive(true);
        }

        else
        {
            taskcount.SetActive(false);
        }
    }
    //判断需求是否失败
    public void isclose()
    {
        // Loops over a copy because islose can call remove_task, which changes the dictionary
        // during the loop.
        foreach (var item in new List<task>(TaskDictionary.Values))
        {
            item.islose();
        }
    }
    //添加一个随机可以执行的需求，目前是添加的短期短时间需求
    public void add_random_task(int id=2)
    {
        List<int> list = new List<int>();
        list = ReadXml.GetIDList("task", "type", id.ToString());
        if (list.Count>0)
        {
            // Picks one id at random from the rows whose "type" column equals id (2 by default).
            // For example, ids [5001, 5002, 5003] with random 1 pick 5002.
            int random = UnityEngine.Random.Range(0,list.Count);
            task randomTask = new task(list[random]);
            // The task is added only when its deadline round has not passed and it is not already
            // held. Otherwise the call does nothing and does not try another id.
            if (randomTask.duration>=player_data.Player_data_instance.Round_current& !TaskDictionary.ContainsKey(list[random]))
            {
            add_task(list[random]);
            list.RemoveAt(random);

            }

        }
    }
    void Awake()
        {
            // Makes this component the shared instance used through InstanceManager.
            InstanceManager = this;
            cd_init_time = 0;
			print("begin" + Time.realtimeSinceStartup);
            //数据结构的初始化
            itemobj = transform.Find("Toggle_task/cue").gameObject;


           

            //事件监听
            MessageCenter.AddMsgListener("refresh_ui_data", refreshui);
            showcount();
		  }
    void OnDestroy()
    {
        // Pairs with the subscription made in Awake.
        MessageCenter.RemoveMsgListener("refresh_ui_data", refreshui);
    }
      
    void Update()
    {
    }
}
