/*
 * Mail panel in UIManager's panel stack. On entry it slides in from x = 600 over 0.5 seconds; on
 * exit it is destroyed only once no mail entry remains in the panel dictionary.
 */
using UnityEngine;
using DG.Tweening;

public class Panel_mail : BasePanel
{


    CanvasGroup canvasgroup;
    //关闭邮箱
    public void OnclosePanel()
    {
        UIManager.instance.popPanel();
    }



    public override void OnEnter()
    {
        gameObject.transform.SetSiblingIndex(1);

        // The first entry only caches the group; later entries make it visible and clickable
        // again.
        if (canvasgroup == null)
        {
            canvasgroup = GetComponent<CanvasGroup>();
        }
        else
        {
            canvasgroup.blocksRaycasts = true;
            canvasgroup.alpha = 1;
        }

        Vector3 pos = transform.localPosition;
        pos.x = 600;
        transform.localPosition = pos;
        transform.DOLocalMoveX(0, 0.5f);
    }

    public override void OnPause()
    {
    }
    public override void OnExit()
    {
        UIManager.instance.remove_from_PanelDict(UIPanelType.mail);
        if (!UIManager.instance.PanelDict.ContainsKey(UIPanelType.mail))
        {
            Destroy(this.transform.gameObject);
            // Destroy is deferred, so the parent can still be read here.
            print(this.gameObject.transform.parent.childCount);
        }

    }


    public override void OnResume()
    {
    }


    public void next_mail()
    {


    }


    // Use this for initialization
    void Start()
    {
        canvasgroup = GetComponent<CanvasGroup>();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
