using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

public class blinddate_manager : MonoBehaviour
{
    private static blinddate_manager instanceManager=null;
    /// <summary>
    /// Falls back to a manager on a new GameObject when none exists yet, so reads before Start get a
    /// separate object from the one in the scene.
    /// </summary>
    public static blinddate_manager InstanceManager
    {
        get
        {
            if(instanceManager == null)
            {
                instanceManager = new GameObject("blinddate_manager").AddComponent<blinddate_manager>();
            }
            return instanceManager;
        }
        set
        {
            instanceManager = value;
        }


    }

    void Start()
    {
        // Start replaces any fallback instance with the scene object.
        InstanceManager = this;
    }

    void Update()
    {

    }


}
