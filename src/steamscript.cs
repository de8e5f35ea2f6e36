using UnityEngine;
using Steamworks;
using UnityEngine.UI;

public class steamscript : MonoBehaviour
{
    protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

    // Start is called before the first frame update
    void Start()
    {
        // Steamworks calls are made only after SteamManager reports that Steam initialized.
        if (SteamManager.Initialized)
        {
            string name = SteamFriends.GetPersonaName();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

}
