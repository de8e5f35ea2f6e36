using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class mail_manager : MonoBehaviour {
    public static mail_manager InstanceManager;
    //前端邮件栈
    public Stack<mail> MailstackMails;

    /// <summary>
    /// 增加一个邮件到当前邮件栈中（id 邮件表id 若状态为待做，增加）
    /// </summary>
    /// <param name="id"></param>
    public void add_mail(int id)
    {
        MailstackMails.Push(new mail(id));
    }

    public void remove_mail()
    {
        MailstackMails.Pop();
    }

    public void show_mail()
    {
        if (MailstackMails.Count == 0)
        {
            print("no mails in mailstack");
            return;
        }
        // The mail panel opens only when at least one mail is waiting.
        UIManager.instance.pushPanel(UIPanelType.mail);
    }
    // Use this for initialization
    void Start () {
        InstanceManager = this;
        MailstackMails = new Stack<mail>();
	}
	
	// Update is called once per frame
	void Update () {

    }
}
