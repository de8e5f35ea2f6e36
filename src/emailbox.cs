using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Message log kept as children of this transform. Addemail instantiates a Text prefab, flashes it
/// red and back to white with DOTween, and removes the oldest child whenever the count passes ten.
/// InstanceEmailbox is set in Start, so callers that run before then see null.
/// </summary>
public class emailbox : MonoBehaviour
{
    public static emailbox InstanceEmailbox;
    public Queue EmailQueue;
    public GameObject PrefabEmail;

    public void Addemail(string email)
    {
        // Destroyed at once, so several lines added in one frame each remove a different oldest one.
        if (transform.childCount > 10)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
        GameObject emailGameObject = Instantiate(PrefabEmail, gameObject.transform);

        emailGameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        emailGameObject.GetComponent<Text>().text = email;
        // The white fade starts only when the 0.1 s red fade completes, so each new line shows a
        // brief red flash.
        emailGameObject.GetComponent<Text>().DOColor(Color.red, 0.1f).OnComplete(() =>
        {
            emailGameObject.GetComponent<Text>().DOColor(Color.white, 0.5f);
        });

        if (transform.childCount > 10)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
    }
    void Start()
    {
        InstanceEmailbox = this;
        EmailQueue = new Queue();

        EmailQueue.Clear();
    }

    void Update()
    {

    }
}
