using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class panel_open : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Clicking the notice fades its text out over 2 seconds and only then destroys the whole
        // opening panel.
        gameObject.transform.Find("gonggao").GetComponent<Button>().onClick.AddListener(() =>
        {
            gameObject.transform.Find("gonggao").transform.Find("Text").gameObject.GetComponent<Text>().DOFade(0, 2).OnComplete(() =>
            {
                Destroy(gameObject.transform.gameObject);
            });
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
