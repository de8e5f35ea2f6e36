using UnityEngine;
using UnityEngine.UI;

public class UILabel : MonoBehaviour
{
    // 存储相应 string 的键
    public string stringName = null;

    // Start is called before the first frame update
    void Start()
    {
        // The text is set once at Start from the string stored under stringName.
        GetComponent<Text>().text = ReadXml.GetString(stringName);
    }

}
