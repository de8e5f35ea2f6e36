/*
 * Holds one mail's data, loaded from the mail table by id, and fills a mail view with it. The
 * constructor loads the fields only; create_data also renames the object to the id, writes the
 * title and text to its child Text components, and for type 1 lists which player stats the
 * matching effect changes.
 */
using UnityEngine;

public class mail : MonoBehaviour
{
    //邮件唯一id
    public int id;
    //mail名称
    public new string name;
    // 邮件类型
    public int type;
    // 邮件标题
    public string mail_title;
    // 邮件内容
    public string mail_text;
    // 邮件奖励
    public string reward;


    /// <summary>
    /// Builds the data only; no UI is touched and reward is left unset.
    /// </summary>
    public mail(int id)
    {
        XmlData data = ReadXml.GetData("mail", id);

        this.id = id;
        name = data.GetString("name");
        type = data.GetInt("type");
        mail_title = data.GetString("mail_title");
        mail_text = data.GetString("mail_text");
    }

    /// <summary>
    /// 根据 邮件表id,创建邮件
    /// </summary>
    /// <param name="id"></param>
    public void create_data(int id)
    {
        XmlData data = ReadXml.GetData("mail", id);

        this.id = id;
        name = data.GetString("name");
        type = data.GetInt("type");
        mail_title = data.GetString("mail_title");
        mail_text = data.GetString("mail_text");
        gameObject.name = id.ToString();
        gameObject.transform.Find("title").GetComponent<UnityEngine.UI.Text>().text = mail_title;
        gameObject.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = mail_text;

        //创建邮件奖励提示
        if (type == 1)
        {
            //根据ID检索出年龄
            int age = int.Parse(this.id.ToString().Substring(0, 4));

            XmlData playerEffect = ReadXml.GetData("player_effect", age);
            // A stat is listed when the effect changes it (its value is not "0").
            if (playerEffect.GetString("IQ") != 0.ToString())
            {
                // Each stat name is appended with a trailing space, so IQ and charm effects give
                // 智商 魅力 followed by a space.
                reward += "智商" + " ";
            }
            if (playerEffect.GetString("EQ") != 0.ToString())
            {
                reward += "情商" + " ";
            }
            if (playerEffect.GetString("imagination") != 0.ToString())
            {
                reward += "想象力" + " ";
            }
            if (playerEffect.GetString("memory") != 0.ToString())
            {
                reward += "记忆力" + " ";
            }
            if (playerEffect.GetString("stamination") != 0.ToString())
            {
                reward += "体力" + " ";
            }
            if (playerEffect.GetString("charm") != 0.ToString())
            {
                reward += "魅力" + " ";
            }
            if (playerEffect.GetString("confidence") != 0.ToString())
            {
                reward += "自信" + " ";
            }

            // The reward text is written only for type 1; other types keep the prefab's own text.
            gameObject.transform.Find("reward").GetComponent<UnityEngine.UI.Text>().text = reward;
        }

    }

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }
}
