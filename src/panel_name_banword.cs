/*
 * Checks input text against the global ban-word list. On the first match it logs the word, clears
 * the InputField on this object and returns false; otherwise it returns true. Start publishes the
 * component as instance.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Xml;
using System;
using UnityEngine.SceneManagement;

public class panel_name_banword : MonoBehaviour
{
    XmlDocument banwordDocument;
    public static panel_name_banword instance;
    public bool onvaluechange(string text)
    {
        List<string> banwords = global_data.InstanceGlobalData.BanwordList;
        foreach (string banword in banwords)
        {
            // Because of the length check, empty text never counts as a match.
            if (text.Contains(banword) && text.Length!=0)
            {
                UnityEngine.Debug.Log("包含敏感词汇:" + banword + ",需要进行替换");
                transform.GetComponent<InputField>().text = string.Empty;
                return false;
            }
        }
        return true;
    }

    void Start()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
