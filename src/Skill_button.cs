/*
 * Gives a button a press effect. While its Button is interactable, pressing shrinks the object to
 * 0.9 on x and y, and releasing or moving the pointer away restores scale 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class skill_button : MonoBehaviour, IPointerDownHandler,IPointerExitHandler,IPointerUpHandler
{
    private Sprite imagedown;
    public Sprite imageup;

    public Sprite Imagedown
    {
        get { return imagedown; }
        set { imagedown = value; }
    }

    /// <summary>
    /// 重写按下事件。
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // The object must carry a Button, or GetComponent returns null and this line throws. A
        // duration of 0 makes the DOTween scale jump at once.
        if (gameObject.GetComponent<Button>().IsInteractable())
        {
            gameObject.transform.DOScale(new Vector3(0.9f, 0.9f, 1),0);
        }
		
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Button>().IsInteractable())
        {
            gameObject.transform.DOScale(new Vector3(1f, 1, 1),0);
        }
		
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (gameObject.GetComponent<Button>().IsInteractable())
        {
            gameObject.transform.DOScale(new Vector3(1f, 1, 1),0);
        }
		
    }
	
}
