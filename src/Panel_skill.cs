/*
 * Slides the skill panel in from the right whenever UIManager pushes it; on exit it unregisters
 * from UIManager's panel dictionary and destroys itself, so the next push builds a new instance.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Panel_skill : BasePanel
{
    private CanvasGroup canvasgroup;
    public void OnclosePanel()
    {
        //关闭自己的界面
        UIManager.instance.popPanel();
    }
    public override void OnEnter()
    {


        // First entry only caches the CanvasGroup; later entries restore raycast blocking and full
        // alpha.
        if (canvasgroup == null)
        {
            canvasgroup = GetComponent<CanvasGroup>();
        }
        else
        {
            canvasgroup.blocksRaycasts = true;
            canvasgroup.alpha = 1;
        }
        // Starts 600 units to the right, then slides to 0.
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
        UIManager.instance.remove_from_PanelDict(UIPanelType.skill);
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
