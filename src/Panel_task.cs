/*
 * Slides the task panel in from the right on each push; on exit it removes itself from UIManager's
 * dictionary and is destroyed, so a later push creates a new one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_task : BasePanel
{
    private CanvasGroup canvasgroup;
    public void OnclosePanel()
    {
        //关闭自己的界面
        UIManager.instance.popPanel();
    }
    public override void OnEnter()
    {


        // The first entry just caches the CanvasGroup; re-entries make it block raycasts and fully
        // opaque again.
        if (canvasgroup == null)
        {
            canvasgroup = GetComponent<CanvasGroup>();
        }
        else
        {
            canvasgroup.blocksRaycasts = true;
            canvasgroup.alpha = 1;
        }
        // Places the panel at x 600 before the half-second slide to 0.
        var tempPos = transform.localPosition;
        tempPos.x = 600;
        transform.localPosition = tempPos;
        transform.DOLocalMoveX(0, 0.5f);
    }

    public override void OnPause()
    {

    }

    public override void OnExit()
    {
        UIManager.instance.remove_from_PanelDict(UIPanelType.task);
        Destroy(gameObject);

    }

    public override void OnResume()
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
