/*
 * Holds one comedy entry's configuration as public integer fields: round range, contained or
 * excluded ids, skills and statuses, generation limits, per-id love values, shadow, DLC flag and
 * chat ids. The class itself neither fills nor reads them.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.EventSystems;

public class comedy : MonoBehaviour
{
    public int id;
    public int name;

    public int round_min;
    public int round_max;
    public int uncontain_id;
    public int contain_id;
    public int contain_skill;
    public int contain_status;

    public int generation;
    public int generationMax;
    public int love1001;
    public int love1002;
    public int love1003;
    public int love1004;
    public int love1005;
    public int love1006;
    public int love1007;
    public int shadow;
    public int isWegameDlc;
    public int chat_id;
    public int chat_type_id;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
