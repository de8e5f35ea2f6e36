/*
 * Pointer handler for a main-menu button: releasing the pointer hides a child named "cue".
 * refreshui broadcasts "refresh_ui_data" so that listeners registered for that message, such as
 * left_round and mainMenu_value, redraw. The sprite fields and the other pointer handlers hold no
 * logic here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainMenu_button_clip : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{

    public Sprite BackgroundImage;
    public Sprite BackgroundImage2;
    public Sprite BackgroundImage3;







    public void OnPointerDown(PointerEventData eventData)
    {

    }
    public void OnPointerUp(PointerEventData eventData)
    {
        (gameObject.transform.Find("cue")).gameObject.SetActive(false);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
    }
    public void OnPointerExit(PointerEventData eventData)
    {
    }
    // Start is called before the first frame update
    void Start()
    {

    }
    public void refreshui()
    {
        MessageCenter.sendMessage("refresh_ui_data");
    }

    // Update is called once per frame
    void Update()
    {
    }
}
