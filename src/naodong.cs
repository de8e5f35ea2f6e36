/*
 * Drives one clickable tile of a Spine-animated grid. The tile loads its cost, stat gain and
 * special effect from the "naodong" XML table, then moves through the Locked, Unlock and Done
 * states. A click on an unlocked tile calls dig, which spends potentiality, switches the tile to
 * Done, grants the stat, unlocks neighbours within 120 anchored units and then runs the special
 * effect chosen by magic_type. Bomb, resonance and insight effects reach sibling tiles under the
 * same parent and dig them through dig_no_potential, so one dig can set off a chain. Data must be
 * assigned through create or InitData before Start, because Start picks the opening state and the
 * state changes read the loaded type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;

public class naodong : MonoBehaviour
{
    /// <summary>
    /// Skeleton component on the spine child. showunlock fetches it again after the data asset is
    /// swapped.
    /// </summary>
    private SkeletonGraphic mSkeletonGraphic;
    /// <summary>
    /// Child named "spine(Clone)" that holds all of the tile's art. Awake needs this child to
    /// exist.
    /// </summary>
    GameObject currentSpineGameObject;
    /// <summary>
    /// Prefab for the insight eye effect. Awake loads it from Resources and apperceive spawns it.
    /// </summary>
    GameObject ParticleGameObject_eye;//创建粒子显示
    public GameObject ParticleGameObject; // 粒子动画
    public GameObject ParticleGameObject_naodong2; // 粒子动画
    public GameObject naodong_explode; // 爆炸
    /// <summary>
    /// Skeleton assets indexed by use. change_image picks by type, with 16 for Same and 20 for
    /// Next, while 18 is the locked and unlocking art and 19 the dug art.
    /// </summary>
    public Spine.Unity.SkeletonDataAsset[] images = new Spine.Unity.SkeletonDataAsset[20];//坚果各个状态图片
    /// <summary>
    /// Start unlocks the tile when this is below 8 and locks it otherwise.
    /// </summary>
    public int mapid;
    private int dataId;
    //下为相同type脑洞1-8的颜色
    private Color[] sameColor = { new Color32(19, 255, 0, 255), new Color32(255, 0, 0, 255), new Color32(255, 0, 227, 255), new Color32(255, 248, 0, 255), new Color32(0, 181, 255, 255) };
    public enum State
    {
        Locked, Unlock, Done
    }
    private NaodongType type;
    #region //统一影响Value引用的XmlData
    /// <summary>
    /// Row of the naodong_type table for the current type. It supplies the tooltip description, the
    /// guide panel name and its comedy id.
    /// </summary>
    private XmlData typeData;
    #endregion

    public NaodongValueType valueType { get; private set; }
    public int value { get; private set; }

    /// <summary>
    /// Cost that dig subtracts from potentiality. A paid dig only happens when the player holds at
    /// least this much.
    /// </summary>
    private int need_potentiality;

    /// <summary>
    /// Effect that MagicType runs after a dig: 2 is a bomb, 3 random potentiality, 4 to 8
    /// resonance, 9 insight, 10 next level and 11 a random reroll. Any other value does nothing.
    /// </summary>
    public int magic_type;

    public State cur_state;

    /// <summary>
    /// Gate tiles ignore the requested id in create and always load row 127.
    /// </summary>
    public bool is_gate_naodong { get; set; }

    private GameObject mParticleEffectGameObject;
    private GameObject mBoomEffectGameObject;
    private RectTransform mRect;
    /// <summary>
    /// Scratch array of tile components under the same parent. Each effect that scans siblings
    /// refills it.
    /// </summary>
    private naodong[] siblingNaodongs;
    /// <summary>
    /// Enter and exit handlers are assigned and so replace earlier ones, while the click handler is
    /// appended with +=.
    /// </summary>
    void Awake()
    {
        currentSpineGameObject = transform.Find("spine(Clone)").gameObject;
        mSkeletonGraphic = currentSpineGameObject.GetComponent<SkeletonGraphic>();

        ParticleGameObject_eye = Resources.Load("effect_particle/eye/eye") as GameObject;
        mRect = GetComponent<RectTransform>();


        EventTriggerListener.Get(gameObject).onEnter = OnPointerEnter;
        EventTriggerListener.Get(gameObject).onClick += OnPointerClick;
        EventTriggerListener.Get(gameObject).onExit = OnPointerExit;
    }

    /// <summary>
    /// 统一生成naodong
    /// </summary>
    /// <param name="dataId"></param>
    public void create(int dataId)
    {
        // Row 127 is forced here, so every caller of create gets the gate row for gate tiles.
        if (is_gate_naodong)
            data_assign(127);
        else
            data_assign(dataId);
    }

    /// <summary>
    /// Loads every data-driven field for dataId. It does not touch the art, which change_image
    /// swaps only when the tile unlocks.
    /// </summary>
    public void data_assign(int dataId)
    {
        this.dataId = dataId;
        XmlData naodongData = ReadXml.GetData("naodong", dataId);
        this.type = (NaodongType)naodongData.GetInt("type");

        typeData = ReadXml.GetData("naodong_type", (int)type);

        this.need_potentiality = naodongData.GetInt("need_potentiality");

        this.valueType = (NaodongValueType)naodongData.GetInt("add_type");
        this.value = naodongData.GetInt("add_value");
        this.magic_type = naodongData.GetInt("magic_type");

        // A Done tile stays Done, so random_naodong can reload data on a dug tile without
        // relocking it. Any other state resets to Locked.
        if (cur_state != State.Done)
            this.cur_state = State.Locked;
        if (type == NaodongType.Same)
        {
            // Same tiles roll their resonance kind here. RoundToInt over [4,8] yields 4 to 8, but
            // 4 and 8 each cover only half a unit: 4.3 rounds to 4 and 7.6 to 8. So those two
            // values come up half as often as 5, 6 and 7.
            magic_type = Mathf.RoundToInt(UnityEngine.Random.Range(4f, 8f));
        }
    }

    /// <summary>
    /// Applies a state together with its visuals. Locked and Done switch at once. Unlock only
    /// starts from Locked and completes 0.32 s later in showunlock, so cur_state still reads Locked
    /// during that delay.
    /// </summary>
    public void state_change(State aim_state, bool is_done_effect = true)
    {
        switch (aim_state)
        {
            case State.Locked:
                cur_state = State.Locked;
                // Turning the child off and on restarts the skeleton before the locked idle
                // animation is set.
                currentSpineGameObject.SetActive(false);
                currentSpineGameObject.SetActive(true);
                lzhspine.change_anim_ui(mSkeletonGraphic, images[18], "idle");
                break;
            case State.Unlock:
                // A tile that is already Unlock or Done ignores another unlock request, so
                // repeated range unlocks and insight effects do not replay the animation.
                if (cur_state == State.Locked)
                {
                    check_guide();
                    StartCoroutine("showunlock");
                }
                break;
            case State.Done:
                cur_state = State.Done;
                lzhspine.change_anim_ui(mSkeletonGraphic, images[19], "idle");
                // Toggling the component, reinitializing and updating rebuilds the skeleton from
                // the new asset at once, so the dug art shows in the same frame.
                mSkeletonGraphic.enabled = false;
                mSkeletonGraphic.enabled = true;
                mSkeletonGraphic.Initialize(true);
                mSkeletonGraphic.Update();
                // Destroys the second child whenever one exists; guidePanel is one place that adds
                // children under this tile.
                if (transform.childCount >= 2)
                {
                    Destroy(transform.GetChild(1).gameObject);
                }
                // The dust effect comes from the pool and is placed at z -1. On a restore with
                // is_done_effect false it is still fetched but kept hidden, and waitEnumerator
                // returns it to the pool after 1 s either way.
                GameObject obj = GameObjectPool.instance.GetPooltransform(ParticleGameObject, this.transform.position, this.transform.parent);
                obj.transform.position = new Vector3(transform.position.x, transform.position.y, -1f);


                ParticleSystem objParticleSystem = obj.GetComponent<ParticleSystem>();
                objParticleSystem.startColor = new Color32(255, 234, 148, 255);//更改粉尘颜色
                if (is_done_effect)
                {
                    obj.SetActive(true);
                }
                else
                {
                    obj.SetActive(false);
                }
                StartCoroutine(waitEnumerator(1.0f, obj));
                break;
        }
    }


    /// <summary>
    /// Shows a type's guide at most once per save record. The comedy id is stored after the first
    /// showing, and a guide name of "0" means the type has no guide.
    /// </summary>
    void check_guide()
    {
        // typeData can be empty if state_change(Unlock) runs before data_assign, so it is loaded
        // here from the current type.
        if (typeData.value == null)
            typeData = ReadXml.GetData("naodong_type", (int)type);
        int comedyId = typeData.GetInt("comedyId");
        string panel = typeData.GetString("guide");
        if (panel != "0")
        {
            if (!record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Contains(comedyId))
            {
                guidePanel(panel);
                record_manager.InstanceManagerRecord.CurrentRecord.RecordcomedyInts.Add(comedyId);
            }
        }
    }

    /// <summary>
    /// Spawns a cue marker under this tile and the named panel under the open_system root. The
    /// panel destroys itself when its child button "0" is clicked.
    /// </summary>
    public void guidePanel(string panel)
    {
        print(panel);
        GameObject newnaodongGuide = Instantiate(Resources.Load("UI/naodong_new_cue") as GameObject, gameObject.transform);

        GameObject panelGameObject = (GameObject)Instantiate(Resources.Load("UIpanel/" + panel),
            open_system.InstanceOpenSystem.transform.position, Quaternion.identity, open_system.InstanceOpenSystem.transform);
        lib_ui.open_panel(panelGameObject, true);
        panelGameObject.transform.Find("0").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Destroy(panelGameObject);
        }
        );

    }

    /// <summary>
    /// Reparents the effect to the pool root at once, so it leaves this tile's hierarchy, then
    /// hands it back to the pool after the delay.
    /// </summary>
    IEnumerator waitEnumerator(float seconds, GameObject effect)
    {
        effect.transform.SetParent(GameObjectPool.instance.transform);
        yield return new WaitForSeconds(seconds);
        GameObjectPool.instance.IntoPool(effect.gameObject);
    }
    /// <summary>
    /// Two-stage unlock. It plays the non-looping "play" clip on the locked art and waits 0.32 s,
    /// then swaps in the type art and sets Unlock.
    /// </summary>
    IEnumerator showunlock()
    {
        SkeletonGraphic current = currentSpineGameObject.GetComponent<SkeletonGraphic>();
        currentSpineGameObject.SetActive(false);
        currentSpineGameObject.SetActive(true);
        lzhspine.change_anim_ui(mSkeletonGraphic, images[18], "play", false);
        // This loop runs once, giving a single 0.32 s wait.
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(.32f);
        }

        // change_image reads valueType and type, so data must be loaded before the unlock
        // finishes.
        change_image();
        cur_state = State.Unlock;
        currentSpineGameObject.gameObject.SetActive(false);
        currentSpineGameObject.gameObject.SetActive(true);
        mSkeletonGraphic = currentSpineGameObject.GetComponent<SkeletonGraphic>();
        // Same tiles skip the plain idle because their magic_type, always 4 to 8, picks an
        // animation in the switch below. Other types with a magic_type in that range first get
        // idle and then that animation.
        if (type != NaodongType.Same)
        {
            lzhspine.change_anim_ui(current, mSkeletonGraphic.skeletonDataAsset, "idle");
        }
        // Magic types 4 to 8 map in order to the animations "25_1" to "25_5".
        switch (magic_type)
        {
            case 4:
                lzhspine.change_anim_ui(current, mSkeletonGraphic.skeletonDataAsset, "25_1");
                break;
            case 5:
                lzhspine.change_anim_ui(current, mSkeletonGraphic.skeletonDataAsset, "25_2");
                break;
            case 6:
                lzhspine.change_anim_ui(current, mSkeletonGraphic.skeletonDataAsset, "25_3");
                break;
            case 7:
                lzhspine.change_anim_ui(current, mSkeletonGraphic.skeletonDataAsset, "25_4");
                break;
            case 8:
                lzhspine.change_anim_ui(current, mSkeletonGraphic.skeletonDataAsset, "25_5");
                break;
        }
    }

    /// <summary>
    /// Tooltip depends on state: Unlock shows the type description, Locked shows a fixed lock
    /// message and Done shows nothing.
    /// </summary>
    public void OnMouseEnter()
    {
        if (cur_state == State.Unlock)
        {
            string showText = typeData.GetString("desc");
            tips_property_manager.instance.panel_tips(showText, this.gameObject, 0.5f, 0, 0, false);
        }
        if (cur_state == State.Locked)
        {
            tips_property_manager.instance.panel_tips(ReadXml.GetString("Naodong_Lock"), this.gameObject, 0.5f, 0, 0,false);
        }
    }
    public void OnMouseExit()
    {
        tips_property_manager.instance.remove_paneltips();
    }

    /// <summary>
    /// Spawns a floating "+N" label at this tile's anchored position and logs the same text to the
    /// email box. Tiles whose value type is Next show nothing. The label is destroyed after 1 s.
    /// </summary>
    public void numbers_show()
    {
        if (valueType != NaodongValueType.Next)
        {
            GameObject numbersGameObject = (GameObject)Instantiate(Resources.Load("UI/Main_ui/numbers_show_naodong"), transform.position,
                   Quaternion.identity, transform.parent);
            numbersGameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(gameObject.GetComponent<RectTransform>().anchoredPosition.x,
                gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            //创建一个从低头的高度飘到头上的方式，逐渐消除，时间一秒
            Destroy(numbersGameObject, 1f);
            DOTween.To(() => numbersGameObject.GetComponent<RectTransform>().anchoredPosition, x => numbersGameObject.GetComponent<RectTransform>().anchoredPosition = x,
        numbersGameObject.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, 50), 2.0f);
            numbersGameObject.GetComponent<Text>().text = "+" + Mathf.CeilToInt(value);
            string numText;
            // The formatting depends on the enum order. Wisdom shows the raw value. The stats from
            // IQ up to the round types are scaled by naodong_add_value, so value 3 with multiplier
            // 1.5 shows "+5". The round types get the "Round" suffix.
            if (valueType == NaodongValueType.Wisdom)
            {
                numText = "+" + Mathf.CeilToInt(value);
            }
            else if (valueType > NaodongValueType.Wisdom && valueType < NaodongValueType.RoundIQ)
            {
                numText = "+" + Mathf.CeilToInt(value * player_data.Player_data_instance.naodong_add_value);
            }
            else
            {
                numText = "+" + Mathf.CeilToInt(value) + ReadXml.GetString("Round");
            }
            // The log line and the label colour come from DEF tables keyed by valueType, so each
            // value type shown here needs an entry in both tables.
            emailbox.InstanceEmailbox.Addemail(ReadXml.GetString(DEF.NaodongText[valueType]) + "  " + numText);

            numbersGameObject.GetComponent<Text>().text = numText;
            numbersGameObject.GetComponent<Text>().color = DEF.NaodongTextColor[valueType];
            numbersGameObject.GetComponent<BoxOutline>().effectColor = Color.black;
        }
    }

    /// <summary>
    /// Paid dig, and only from Unlock. The state becomes Done before neighbours are unlocked and
    /// effects run, so effects that scan siblings skip this tile.
    /// </summary>
    public void dig(bool is_rangeunlock)
    {
        if (cur_state == State.Unlock)
        {
            // When potentiality falls short, nothing is spent. The player gets a tip, a guide hint
            // and a shake of the art instead.
            if (player_data.Player_data_instance.Potentiality >= need_potentiality)
            {
                player_data.Player_data_instance.Potentiality -= need_potentiality;
                state_change(State.Done);
                audio_manager.InstanceAudioManager.PlayAudio("naodong_click");
                player_data.Player_data_instance.add_player_value(this, 1);
                numbers_show();

                // Neighbours are only unlocked here, not dug.
                if (is_rangeunlock)
                    range_unlock(this.gameObject, false);
                MagicType();
                check_mood();
            }
            else
            {
                TipsManager.instance.AddTips(ReadXml.GetString("Naodong_NotEnoughPotentiality"), 1);
                guide_manager.InstanceGuideManager.show_tips();
                // Only the spine child shakes, and resetPosition then moves it back to its local
                // origin over 0.2 s.
                var tween = currentSpineGameObject.transform.DOShakePosition(0.6f, new Vector3(8, 8, 0), 20, 40, true);
                tween.OnComplete(resetPosition);
            }
        }
    }
    void resetPosition()
    {
        currentSpineGameObject.transform.DOLocalMove(new Vector3(0, 0, 0), 0.2f);
    }

    //无需消耗潜意识的，可能用于小游戏之类的
    public void dig_no_potential(bool is_rangeunlock, bool sendmessage)
    {
        // Free dig used by chains and effects. It skips the cost and sound and passes false to
        // check_mood, so the mood effects tied to a paid dig do not fire. The Unlock check makes a
        // second call on a dug tile do nothing.
        if (cur_state == State.Unlock)
        {
            state_change(State.Done);
            numbers_show();
            player_data.Player_data_instance.add_player_value(this, 1);

            // range_unlock is called with is_dig false here, so a free dig unlocks its neighbours
            // but does not recurse into digging them.
            if (is_rangeunlock)
                range_unlock(this.gameObject, false);
            MagicType();
            check_mood(false);
        }
    }

    /// <summary>
    /// 脑洞类型
    /// </summary>
    private void MagicType()
    {
        // Runs after the tile is already Done, so any effect that walks the siblings leaves this
        // tile alone.
        if (magic_type != 0)
        {
            switch (magic_type)
            {
                case 2:
                    boomNaodong();
                    emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Naodong_Boom"));
                    break;
                case 3:
                    // The gain scales with the round's potentiality. For example,
                    // potentiality_round 20 and a roll of 0.33 give ceil(6.6) = 7.
                    int potentialGain = Mathf.CeilToInt(player_data.Player_data_instance.potentiality_round * Random.Range(0.1f, 0.5f));
                    player_data.Player_data_instance.Potentiality += potentialGain;

                    emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Naodong_RandomPotentiality") + potentialGain);

                    MessageCenter.sendMessage("refresh_ui_data", null);
                    break;
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    magic_4to8();
                    break;
                case 9:
                    apperceive();
                    break;
                case 10://蜂拥
                    // Advances the map level. explodeNeighbours leaves tiles with this magic_type
                    // out of blasts.
                    map_init.Instance.next_naodong_level();
                    break;
                case 11:
                    random_naodong();
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Static, so any tile can run it. After the delay it returns the particle to the pool and then
    /// digs the target for free, without a range unlock.
    /// </summary>
    public static IEnumerator DelayToInvokeDo(GameObject targetGameObject, float delaySeconds, GameObject particleGameObject)
    {
        yield return new WaitForSeconds(delaySeconds);
        GameObjectPool.instance.IntoPool(particleGameObject.gameObject);
        particleGameObject.gameObject.transform.SetParent(GameObjectPool.instance.transform);
        targetGameObject.GetComponent<naodong>().dig_no_potential(false, true);
    }

    /// <summary>
    /// 共振
    /// </summary>
    public void magic_4to8()
    {
        // Resonance. Each unlocked tagged sibling whose type equals magic_type - 2 gets a coloured
        // particle that flies to it in 0.3 s, and the tile is dug 0.5 s after launch. For example,
        // magic_type 6 targets type 4. The dug tile runs its own MagicType, so resonance can
        // chain.
        siblingNaodongs = transform.parent.GetComponentsInChildren<naodong>();
        foreach (naodong tile in siblingNaodongs)
        {
            if (tile.tag == "naodong" && tile.cur_state == State.Unlock && tile.type == (NaodongType)(magic_type - 2))
            {
                GameObject particleGameObject_naodong_show =GameObjectPool.instance.GetPooltransform(ParticleGameObject_naodong2, this.transform.position, this.transform);
                // The particle stays inactive until both its main system and its "tail" child
                // carry the new colour and it has moved to z -10.
                particleGameObject_naodong_show.SetActive(false);
                ParticleSystem effectParticleSystem = particleGameObject_naodong_show.GetComponent<ParticleSystem>();
                Color sameNaodongColor = effectParticleSystem.startColor;
               
                // sameColor is indexed by magic_type - 4, so magic types 4 to 8 use its five
                // entries in order, and 6 uses entry 2.
                sameNaodongColor = sameColor[magic_type - 4];

                effectParticleSystem.startColor = sameNaodongColor;
                particleGameObject_naodong_show.transform.Find("tail").GetComponent<ParticleSystem>().startColor = sameNaodongColor;
                particleGameObject_naodong_show.transform.position = new Vector3(particleGameObject_naodong_show.transform.position.x, particleGameObject_naodong_show.transform.position.y, -10);
                particleGameObject_naodong_show.SetActive(true);

                DOTween.To(() => particleGameObject_naodong_show.transform.position, x => particleGameObject_naodong_show.transform.position = x,
                    tile.transform.position, 0.3f);

                StartCoroutine(DelayToInvokeDo(tile.gameObject, 0.5f, particleGameObject_naodong_show));
            }
        }
        emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Naodong_Same"));
    }

    /// <summary>
    /// 洞察力
    /// </summary>
    public void apperceive()
    {
        // The eye effect spawns at a fixed world position, not at this tile, and is destroyed
        // after 1.8 s.
        mParticleEffectGameObject = Instantiate(ParticleGameObject_eye, new Vector3(-0.86f, 0.03f, 0f),
            Quaternion.identity, transform.parent);

        Destroy(mParticleEffectGameObject, 1.8f);
        // Unlocks every locked tagged tile under the parent, not just the nearby ones. Each tile
        // finishes unlocking after its own 0.32 s animation.
        siblingNaodongs = transform.parent.GetComponentsInChildren<naodong>();
        foreach (naodong tile in siblingNaodongs)
        {
            if (tile.tag == "naodong" && tile.cur_state == State.Locked)
            {
                tile.state_change(State.Unlock);
            }
        }
        emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Naodong_Insight"));
    }

    public void OnDisable()
    {
        // Removes the effects this tile spawned, so they do not outlive a disabled tile.
        if (mBoomEffectGameObject) Destroy(mBoomEffectGameObject);
        if (mParticleEffectGameObject) Destroy(mParticleEffectGameObject);
    }

    /// <summary>
    /// 大彩蛋
    /// </summary>
    public void random_naodong()
    {
        // Rerolls this tile with a random row from 101 to 110, because the int Range excludes 111;
        // gate tiles still load 127. It then grants and shows the new row's stat. The new row's
        // magic_type does not run, because MagicType has already made its choice.
        create(Random.Range(101, 111));
        emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Naodong_Random"));
        player_data.Player_data_instance.add_player_value(this, 1);
        numbers_show();
    }

    /// <summary>
    /// 换图片
    /// </summary>
    public void change_image()
    {
        if (valueType != NaodongValueType.Next)
        {
            // Ordinary value types use the asset at the type's own index.
            mSkeletonGraphic.skeletonDataAsset = images[(int)type];
        }
        else
        {
            if (type == NaodongType.Next)
            {
                mSkeletonGraphic.skeletonDataAsset = images[20];
            }
            else if (type == NaodongType.Same)
            {
                mSkeletonGraphic.skeletonDataAsset = images[16];
            }
            else
            {
                // Other Next-value tiles use the type's index minus 9, so a type value of 12 would
                // use images[3].
                mSkeletonGraphic.skeletonDataAsset = images[(int)type - 9];
            }

        }
    }

    /// <summary>
    /// 范围解锁
    /// </summary>
    /// <param name="naodong"></param>
    /// <returns></returns>
    public void range_unlock(GameObject naodong, bool is_dig)
    {
        // Unlocks tagged tiles within 120 anchored units of this one, and with is_dig also digs
        // those already in Unlock. It scans every Transform under the parent, including the parent
        // itself and nested children. Distances use anchoredPosition, so it assumes tiles share
        // one layout parent.
        float numRange = 120f;
        Transform[] naodongTransform = gameObject.transform.parent.GetComponentsInChildren<Transform>();
        foreach (Transform item in naodongTransform)
        {
            if (item.gameObject.tag == "naodong" && Vector3.Distance(item.GetComponent<RectTransform>().anchoredPosition,
                gameObject.GetComponent<RectTransform>().anchoredPosition) <= numRange && item.tag != "naodonglist")
            {
                if (item.GetComponent<naodong>().cur_state == State.Locked)
                {
                    item.GetComponent<naodong>().state_change(State.Unlock);
                    if (is_dig)
                    {
                        print("dig is true locked");
                        item.GetComponent<naodong>().dig_no_potential(true, true);
                    }
                }
                else if (item.GetComponent<naodong>().cur_state == State.Unlock && is_dig)
                {
                    item.GetComponent<naodong>().dig_no_potential(true, true);
                }
            }
        }
    }

    /// <summary>
    /// 炸弹脑洞
    /// </summary>
    public void boomNaodong()
    {
        // The explosion is parented to this tile. explodeNeighbours destroys it after 3 s, and
        // OnDisable destroys it earlier if the tile is disabled.
        mBoomEffectGameObject = Instantiate(naodong_explode, this.transform.position, Quaternion.identity, this.transform);
        audio_manager.InstanceAudioManager.PlayAudio("naodong_boom");
        // Scale tween to 1 over 0.34 s. The blast on neighbours waits for its completion callback.
        transform.DOScale(1, 0.34f).OnComplete(() =>
        {
            explodeNeighbours();
        });
    }

    /// <summary>
    /// Passes each tagged sibling within 120 anchored units to shakeAndDig, except swarm tiles with
    /// magic_type 10. Locked tiles only shake, since dig_no_potential acts on Unlock. Neighbours
    /// are dug with range unlock and their own magic, so a nearby bomb sets off its own blast.
    /// </summary>
    private void explodeNeighbours()
    {
        float numRange = 120f;
        siblingNaodongs = this.transform.parent.GetComponentsInChildren<naodong>();
        foreach (naodong tile in siblingNaodongs)
        {
            //判断点击到的naodong是否还在，防止熔合之类的没有大爆炸或者潜意识的时候出问题
            if (tile.gameObject)
            {
                if (tile.tag == "naodong")
                {
                    RectTransform itemrect = tile.GetComponent<RectTransform>();
                    if (Vector3.Distance(itemrect.anchoredPosition, mRect.anchoredPosition) <= numRange && tile.tag != "naodonglist" && tile.GetComponent<naodong>().magic_type != 10)
                    {
                        shakeAndDig(tile.gameObject);

                    }
                }
            }
        }
        Destroy(mBoomEffectGameObject,3.0f);
    }
    private void shakeAndDig(GameObject targetGameObject)
    {
        // Shakes for 0.5 s while a 0.5 s scale tween runs alongside; the tween's completion
        // performs the free dig with range unlock and sendmessage false.
        targetGameObject.transform.DOShakePosition(0.5f, new Vector3(12, 12, 0), 40, 40, true, false);
        targetGameObject.transform.DOScale(1, 0.5f).OnComplete(() =>
        {
            targetGameObject.GetComponent<naodong>().dig_no_potential(true, false);
        });
    }

    /// <summary>
    /// Applies the current mood's side effect for this dig and always asks the UI to refresh. Joy,
    /// Sad, ill and excited only act when is_dig is true, but the other moods also act on free
    /// digs. Penalties of 15 are clamped so potentiality never goes below zero.
    /// </summary>
    public void check_mood(bool is_dig=true)
    {
        switch (player_data.Player_data_instance.CurrentMood)
        {
            case player_data.mood.normal:
                break;
            case player_data.mood.Joy:
                if (is_dig)
                {
                    if (NumbercialDesigner.probability(20))
                    {
                        player_data.Player_data_instance.Potentiality += 2;
                        print(player_data.Player_data_instance.CurrentMood);
                        mood_effect_show();
                    }
                }
                break;
            case player_data.mood.Sad:
                if (is_dig)
                {
                    // Sad needs at least 2 potentiality, so the deduction cannot go negative.
                    if (NumbercialDesigner.probability(20) && player_data.Player_data_instance.Potentiality >= 2)
                    {
                        player_data.Player_data_instance.Potentiality -= 2;
                        print(player_data.Player_data_instance.CurrentMood);
                        mood_effect_show();
                    }
                }
                break;
            case player_data.mood.ill:
                if (is_dig)
                {
                    // ill takes away 1 to 4, since the int Range excludes 5, and the floor of 5
                    // leaves at least 1.
                    if (player_data.Player_data_instance.Potentiality >= 5)
                    {
                        player_data.Player_data_instance.Potentiality -= Random.Range(1, 5);
                        print(player_data.Player_data_instance.CurrentMood);
                        mood_effect_show();
                    }
                }
                break;
            case player_data.mood.excited:
                // Both excited and disappoint compare enum values, so they cover every type whose
                // value lies between Same and IQ inclusive.
                if (is_dig && type >=NaodongType.Same & type <= NaodongType.IQ)
                {
                    player_data.Player_data_instance.Wisdom += 20;
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
            case player_data.mood.angry:
                if ( type == NaodongType.Wisdom)
                {
                        player_data.Player_data_instance.Potentiality -= 15;
                    player_data.Player_data_instance.Potentiality = Mathf.Max(0, player_data.Player_data_instance.Potentiality);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
            case player_data.mood.disappoint:
                if (type >= NaodongType.Same & type <= NaodongType.IQ)
                {
                    player_data.Player_data_instance.Potentiality -= 15;
                    player_data.Player_data_instance.Potentiality = Mathf.Max(0, player_data.Player_data_instance.Potentiality);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
            case player_data.mood.care:
                if (type == NaodongType.Memory)
                {
                    player_data.Player_data_instance.Potentiality -= 15;
                    player_data.Player_data_instance.Potentiality = Mathf.Max(0, player_data.Player_data_instance.Potentiality);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();

                }
                break;
            case player_data.mood.loving:
                if (type == NaodongType.EQ)
                {
                    player_data.Player_data_instance.Potentiality += 2;
                    player_data.Player_data_instance.Potentiality = Mathf.Max(0, player_data.Player_data_instance.Potentiality);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
            case player_data.mood.fear:
                if (type == NaodongType.IQ)
                {
                    player_data.Player_data_instance.Potentiality += 2;
                    player_data.Player_data_instance.Potentiality = Mathf.Max(0, player_data.Player_data_instance.Potentiality);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
            case player_data.mood.yearn:
                if (type == NaodongType.Memory)
                {
                    player_data.Player_data_instance.Wisdom += 5;
                    player_data.Player_data_instance.Wisdom = Mathf.Max(0, player_data.Player_data_instance.Wisdom);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
            case player_data.mood.passion:
                if (type == NaodongType.Imagination)
                {
                    player_data.Player_data_instance.Wisdom += 5;
                    player_data.Player_data_instance.Wisdom = Mathf.Max(0, player_data.Player_data_instance.Wisdom);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
            case player_data.mood.calm:
                if (type == NaodongType.Wisdom)
                {
                    player_data.Player_data_instance.Wisdom += 5;
                    player_data.Player_data_instance.Wisdom = Mathf.Max(0, player_data.Player_data_instance.Wisdom);
                    print(player_data.Player_data_instance.CurrentMood);
                    mood_effect_show();
                }
                break;
        }
        MessageCenter.sendMessage("refresh_ui_data", null);
    }

    public void mood_effect_show()
    {
        // DOComplete first finishes any running tween on the mood icon, so repeated shakes do not
        // stack on a changed scale.
        map_init.Instance.mood.transform.DOComplete();
        map_init.Instance.mood.transform.DOShakeScale(0.5f, new Vector3(2f, 1, 1.2f), 10, 90, true);
    }

    //id不存在时，随机生成dataId的脑洞，存在时，直接赋值
    public void InitData(int id = -1)
    {
        // With the default -1, a random id is drawn from map_init.IdList and recorded in the
        // current date's NaodongMaps list. A given id is loaded as is and nothing is recorded.
        if (id == -1)
        {
            int randomIndex = Random.Range(0, map_init.IdList.Count);

            int dataId = map_init.IdList[randomIndex];
            create(dataId);//要计算通过解锁获得的和随机生成的两种脑洞
            // Records 127 for gate tiles, so the stored id matches the row create actually loaded.
            int recordedId = is_gate_naodong ? 127 : dataId;
            map_init.Instance.NaodongMaps[map_init.Instance.curDateListNum].Add(recordedId);
        }
        else
        {
            create(id);
        }
    }

    void Start()
    {
        // Start sets the opening state after data has been assigned. A Done tile rebuilds its dug
        // art with the dust hidden. Other tiles unlock when mapid is below 8 and lock otherwise.
        if (cur_state == State.Done)
        {
            state_change(State.Done, false);
        }
        if (cur_state != State.Done)
        {
            if (mapid < 8)
            {
                state_change(State.Unlock);
            }
            else
                state_change(State.Locked);
        }
    }


    /// <summary>
    /// Shows the tooltip on hover and grows the art to 1.2 only while Unlock. Exit always removes
    /// the tip and scales the art back to 1.
    /// </summary>
    public void OnPointerEnter(GameObject go)
    {
        OnMouseEnter();
        if(cur_state == State.Unlock)
             currentSpineGameObject.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.2f);

    }
    void OnPointerExit(GameObject go)
    {
        OnMouseExit();
        currentSpineGameObject.transform.DOScale(new Vector3(1f, 1f, 1f), 0.2f);
    }
    /// <summary>
    /// A click on a Locked tile only logs a message. On other states it calls dig, which acts only
    /// on Unlock.
    /// </summary>
    void OnPointerClick(GameObject go)
    {
        if (cur_state == State.Locked)
        {
            emailbox.InstanceEmailbox.Addemail(ReadXml.GetString("Naodong_LockState"));
        }
        else
            dig(true);
    }
}
