/*
 * Shows queued tip messages one at a time as UI popups. AddTips appends to tipLists and displays a
 * tip at once only when the list was empty. Refresh builds either a plain image tip (type 1) or an
 * animated Spine tip (type 2) under the parent of transfomparent. It then starts RemoveTip, which
 * after half a second drops the head and shows the next entry, so display advances in a chain
 * until the list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so calls made through it before this component's Start has run find it
    /// unset.
    /// </summary>
    public static TipsManager instance;
    public GameObject TipsPrefab;
    public GameObject TipsspineGameObject;
    public GameObject transfomparent;

    //提示状态信息
    struct Tip
    {
        public string text;
        public int type;

        public Tip(string tipText, int tipType)
        {
            text = tipText;
            type = tipType;
        }
    }

    /// <summary>
    /// The entry at index 0 is the tip on screen; it stays there until RemoveTip removes it.
    /// </summary>
    List<Tip> tipLists = new List<Tip>();


    /// <summary>
    /// A count of exactly 1 after adding means nothing was showing; a longer list is already being
    /// drained by the RemoveTip chain.
    /// </summary>
    public void AddTips(string text,int type = 1)
    {
        //队列已有4条及以上时，与最后一条信息一致则不添加
        if (tipLists.Count >= 4)
        {
            // With 4 or more queued, a repeat of the last text is dropped; with 3 queued, a repeat
            // is still added.
            if (text == tipLists[tipLists.Count - 1].text)
                return;
        }
        Tip tip = new Tip(text, type);
        tipLists.Add(tip);

        if (tipLists.Count == 1)
        {
            Refresh(tip.text, tip.type);
        }

    }

    /// <summary>
    /// 等待移除消息
    /// </summary>
    IEnumerator RemoveTip()
    {
        // Tips start 0.5 seconds apart, however long each popup object lives.
        yield return new WaitForSeconds(0.5f);
        tipLists.RemoveAt(0);
        if(tipLists.Count>=1)
        {
            Tip tip = tipLists[0];
            Refresh(tip.text, tip.type);
        }
    }

    /// <summary>
    /// A type other than 1 or 2 creates nothing but still schedules removal, so the queue keeps
    /// moving.
    /// </summary>
    private void Refresh(string text, int type)
    {
        if(type==1)
        {
            GameObject textobj = Instantiate(TipsPrefab, transform.parent.position, Quaternion.identity);
            textobj.gameObject.GetComponent<Image>().sprite = textobj.GetComponent<Text_tips>().get_trick;

            //添加父类
            textobj.transform.SetParent(transfomparent.transform.parent.transform);


            // 改变显示文本
            textobj.gameObject.transform.Find("Text").GetComponent<Text>().text = text;
            textobj.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            textobj.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -300, 0);
            //最前面
            textobj.transform.SetAsLastSibling();
            textobj.GetComponent<Canvas>().overrideSorting = true;
            textobj.GetComponent<Canvas>().sortingLayerName = "New Layer";
            textobj.GetComponent<Canvas>().sortingOrder = 500;


        }
        if(type == 2)
        {
            GameObject textobj = Instantiate(TipsspineGameObject, new Vector3(transform.parent.transform.position.x, transform.parent.transform.position.y, transform.parent.transform.position.z), Quaternion.identity);

            Canvas canvas = textobj.GetComponent<Canvas>();

            RectTransform rectTransform = textobj.GetComponent<RectTransform>();

            Spine.Unity.SkeletonGraphic skeleton = textobj.GetComponent<Spine.Unity.SkeletonGraphic>();

            // Text longer than 11 characters picks animation "s", otherwise "l".
            string anim = text.Length > 11 ? "s" : "l";
            lzhspine.change_anim_ui(skeleton, skeleton.SkeletonDataAsset, anim, true);


            //添加父类
            textobj.transform.SetParent(transfomparent.transform.parent.transform);


            // 改变显示文本
            textobj.transform.Find("Text").GetComponent<Text>().text = text;
            rectTransform.localScale = new Vector3(1f, 1f, 1f);
            rectTransform.anchoredPosition = new Vector3(0, 0, 0);
            //最前面
            textobj.transform.SetAsLastSibling();
            canvas.overrideSorting = true;
            canvas.sortingLayerName = "New Layer";
            canvas.sortingOrder = 500;

            // The zero-length scale to 0 sets the start size, and the callback then grows it to
            // full size over 0.5 seconds.
            textobj.transform.DOScale(new Vector3(0, 0, 1), 0).OnComplete(() => {
                textobj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            });

            // Each popup lives 2 seconds while the next one appears after 0.5, so several can be
            // on screen at once.
            Destroy(textobj, 2);
        }


        StartCoroutine(RemoveTip());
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
