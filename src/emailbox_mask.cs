using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// Hoverable panel with a child "mask". Pointer enter fades the Image alpha to full over 0.3 s, and
/// pointer exit fades it to 0.3. shensuo scales the height of both the panel and its mask by a
/// factor and shifts them vertically. Start only caches MaskGameObject and the starting Image color
/// into myColor.
/// </summary>
public class emailbox_mask : MonoBehaviour,
 IPointerEnterHandler, IPointerExitHandler
{
    // Start is called before the first frame update
    public GameObject MaskGameObject;
    private RectTransform normalRectTransform;
    private RectTransform maskRectTransform;
    public Color myColor;
    void Start()
    {
        MaskGameObject = gameObject.transform.Find("mask").gameObject;
        RectTransform rect = gameObject.GetComponent<RectTransform>();
        RectTransform maskRect = MaskGameObject.GetComponent<RectTransform>();
        myColor = gameObject.GetComponent<Image>().color;
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Both rects get the same treatment, and the shift uses the height after scaling. Example:
    /// height 100 at y 0 with values 2 gives height 200 and y 50 (200/4), while values 0.5 gives
    /// height 50 and y -25 (50/2). A call with 2 followed by one with 0.5, in either order,
    /// therefore returns to the starting height and position. Values of exactly 1 take the first
    /// branch and still move the rects up by a quarter of their height.
    /// </summary>
    public void shensuo(float values)
    {
        // 缩放
        normalRectTransform = gameObject.GetComponent<RectTransform>();
        normalRectTransform.sizeDelta = new Vector2(normalRectTransform.sizeDelta.x, normalRectTransform.sizeDelta.y * values);
        if (values >= 1)
        {
            normalRectTransform.anchoredPosition = new Vector2(normalRectTransform.anchoredPosition.x, normalRectTransform.anchoredPosition.y + normalRectTransform.sizeDelta.y / 4f);
        }
        else
        {
            normalRectTransform.anchoredPosition = new Vector2(normalRectTransform.anchoredPosition.x, normalRectTransform.anchoredPosition.y - normalRectTransform.sizeDelta.y / 2f);

        }

        // 遮罩缩放

        maskRectTransform = gameObject.transform.Find("mask").GetComponent<RectTransform>();
        maskRectTransform.sizeDelta = new Vector2(maskRectTransform.sizeDelta.x, maskRectTransform.sizeDelta.y * values);
        if (values >= 1)
        {
            maskRectTransform.anchoredPosition = new Vector2(maskRectTransform.anchoredPosition.x, maskRectTransform.anchoredPosition.y + maskRectTransform.sizeDelta.y / 4f);
        }
        else
        {
            maskRectTransform.anchoredPosition = new Vector2(maskRectTransform.anchoredPosition.x, maskRectTransform.anchoredPosition.y - maskRectTransform.sizeDelta.y / 2f);

        }
    }

    #region IPointerEnterHandler成员
    //鼠标进入
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The third argument true makes the fade ignore Time.timeScale, so it still runs while the
        // game is paused.
        GetComponent<Image>().CrossFadeAlpha(1.0f, 0.3f, true);
    }
    #endregion

    #region IPointerExitHandler成员
    //鼠标离开
    public void OnPointerExit(PointerEventData eventData)
    {
        GetComponent<Image>().CrossFadeAlpha(0.3f, 0.3f, true);
    }
    #endregion
}
