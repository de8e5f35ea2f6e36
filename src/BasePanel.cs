using UnityEngine;

public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// The string must match a UIPanelType member name exactly, case included; Enum.Parse throws on
    /// anything else.
    /// </summary>
    public void onPushPanel(string pushpanelstring)//传入panel类型并推送panel
    {
        UIPanelType panelType = (UIPanelType)System.Enum.Parse(typeof(UIPanelType), pushpanelstring);
        UIManager.instance.pushPanel(panelType);
    }


    /// <summary>
    /// Lifecycle hooks for subclasses. The base class does nothing here except log on exit.
    /// </summary>
    public virtual void OnEnter() { }

    public virtual void OnPause() { }

    public virtual void OnResume() { }

    public virtual void OnExit()
    {
        print("base panel exit");
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
