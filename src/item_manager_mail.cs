/*
 * Shows the mail stack held by mail_manager one mail at a time: the top mail is rendered with a
 * prefab chosen by its type, and clicking next pops it, clears the view and then shows the next
 * mail or closes the panel once the stack is empty. Rendering only peeks, so mails are removed
 * only in click_next.
 */
using UnityEngine;

public class item_manager_mail : MonoBehaviour {
    public GameObject mail_infotype;
    public GameObject mail_skillopen;
    public GameObject mail_taskopen;

    /// <summary>
    /// 根据属性创建
    /// </summary>
    public void create_item(int id)
    {
        //根据id检索邮件类型
        int type = ReadXml.GetData("mail", id).GetInt("type");
        // Type 1 uses the task-open prefab, 2 the skill-open prefab and 3 the info prefab; any
        // other type shows nothing. Each clone is moved to the first sibling position.
        switch (type)
        {
            case 1:
                GameObject mail_taskopenclone = Instantiate(mail_taskopen, transform.position, Quaternion.identity, transform);
                mail_taskopenclone.GetComponent<mail>().create_data(id);
                mail_taskopenclone.transform.SetSiblingIndex(0);
                break;
            case 2:
                GameObject mail_skillopenclone = Instantiate(mail_skillopen, transform.position, Quaternion.identity, transform);
                mail_skillopenclone.GetComponent<mail>().create_data(id);
                mail_skillopenclone.transform.SetSiblingIndex(0);
                break;
            case 3:
                GameObject mail_infotypeclone = Instantiate(mail_infotype, transform.position, Quaternion.identity, transform);
                mail_infotypeclone.GetComponent<mail>().create_data(id);
                mail_infotypeclone.transform.SetSiblingIndex(0);
                break;
            default:
                break;
        }
    }

    public void remove_item()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject mail_gameobject = transform.GetChild(i).gameObject;
            // The child named Button is kept, so the next control remains while old mails are
            // removed.
            if (mail_gameobject.name != "Button")
            {
                Destroy(mail_gameobject);
            }

        }
    }
    public void refresh_mail()
    {
        if (mail_manager.InstanceManager.MailstackMails.Count == 0)
        {
            print("stack mail is null");
            return;
        }
        else
        {
            create_item(mail_manager.InstanceManager.MailstackMails.Peek().id);
        }
    }

    public void click_next()
    {
        if (mail_manager.InstanceManager.MailstackMails.Count == 0)
        {
            print("stack mail is null");
        }
        else
        {
            mail_manager.InstanceManager.MailstackMails.Pop();
            remove_item();
        }

        // Checked after the pop, so clicking next on the last mail closes the panel instead of
        // rendering an empty view.
        if (mail_manager.InstanceManager.MailstackMails.Count == 0)
        {
            UIManager.instance.popPanel();
        }
        else
        {
            refresh_mail();
        }
       
    }
	// Use this for initialization
	void Start () {
        refresh_mail();
    }
	
	// Update is called once per frame
	void Update () {
        
    }
}
