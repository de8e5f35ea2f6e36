/*
 * Connects the game to the Rail SDK. It initializes the SDK, registers for the DLC-state result,
 * gets the SDK factory and from it the achievement, DLC and cloud-storage helpers, and keeps
 * itself alive across scene loads. Each frame it pumps SDK events once initialization has
 * succeeded, and a DLC check result sets wegameDlc. Other scripts reach it through the static
 * Instance to record achievements and to read, write or test cloud files. These calls do nothing
 * or return an empty or false result when the needed helper was not obtained.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using rail;

public class wegame : MonoBehaviour
{
    public static wegame Instance;

    public bool wegameDlc { get; private set; }
    PlayerAchievementReceived receiver = null;
    IRailAchievementHelper achievementHelper = null;
    RailID player = null;
    RailDlcID dlcId = null;
    IRailPlayerAchievement achievement = null;
    IRailDlcHelper dlcHelper = null;
    IRailStorageHelper storageHelper = null;
    CheckAllDlcsStateReadyResult dlc_data = null;

    // set to the game's id at the store
    private const int GameId = 0;
    // set to the pre-order DLC's id at the store
    private const int PreSellDlcId = 0;

    void Awake()
    {
        // Instance is set in Awake so other scripts can reach it from their Start.
        Instance = this;
        DEF.SetMapPath();
    }
    IRailFactory factory = null;
    bool isInit = false;
    void Start()
    {
        InitRail();
        RegisterRailEvent();
        // The factory must be taken before the three Init calls, each of which gets no helper when
        // it is null. The event is registered earlier so the DLC check started in InitDLC has a
        // handler.
        factory = rail_api.RailFactory();
        InitAchievement();
        InitDLC();
        InitStorage();
        DontDestroyOnLoad(this.gameObject);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(begin_analytic.StartUP + "wegame");
    }

    void InitRail()
    {
        //if this railsdk instance is already initialized, you should make sure only call railsdk api in main thread, cause the RailEventCallBackHandler will be called in main thread.
        //如果当前railsdk实例已经初始化成功，则需要注意确保只有在主线程调用railsdk的函数，因为railsdk会在主线程中使用事件回调机制
        if (rail_api.RailInitialize())
        {
            // On this path isInit stays false, so Update does not pump events and OnDestroy does
            // not finalize.
            print("rail is already initialized!");
            return;
        }
        print("InitRail...");

        RailGameID game = new RailGameID();
        game.id_ = GameId;
        string flag = "";
        //ret为true表示当前进程启动环境可能不对，需要重启游戏，rail会结束当前进程并异步重启；
        bool ret = rail_api.RailNeedRestartAppForCheckingEnvironment(
            game, 1, new string[] { flag });
        // When a restart is needed, isInit also stays false.
        if (ret)
        {
            print("CheckingEnvironment failed, please run in TGP");
            return;
        }

        isInit = rail_api.RailInitialize();
    }

    void InitAchievement()
    {
        if (factory != null)
        {
            achievementHelper = factory.RailAchievementHelper();
        }
        if (achievementHelper != null)
        {
            player = new RailID(0);
            achievement = achievementHelper.CreatePlayerAchievement(player);
            if (achievement != null)
            {
                // The request is asynchronous, and its return code is not read here.
                RailResult ret = achievement.AsyncRequestAchievement(string.Empty);
            }
        }
    }



    // Update is called once per frame
    void Update()
    {
        if (isInit) {
            rail_api.RailFireEvents();
        }
    }

    //初始化周边
    void InitDLC()
    {
        if (factory != null)
        {
            dlcHelper = factory.RailDlcHelper();
        }
        if (dlcHelper != null)
        {
            // dlcId is kept for OnRailEvent, which checks installation once the asynchronous
            // all-DLC check reports back.
            dlcId = new RailDlcID(PreSellDlcId);
            dlcHelper.AsyncCheckAllDlcsStateReady(string.Empty);
        }
    }

    public void InitStorage()
    {
        if (factory != null)
        {
            storageHelper = factory.RailStorageHelper();
        }
    }



    /// <summary>
    /// 读取存储文件的方法
    /// </summary>
    /// <returns>存储的文本</returns>
    /// <param name="name">存储文件的名字.</param>
    public string ReadStorage(string name)
    {
        string str = string.Empty;
        if (storageHelper != null)
        {
            RailResult result = RailResult.kFailure;
            // Returns an empty string when storage is unavailable or the file can't be opened.
            // Otherwise the whole file, sized by GetSize, is read and decoded as UTF-8.
            IRailFile file = storageHelper.OpenFile(name);
            if (file == null)
            {
                return str;
            }
            uint size = file.GetSize();
            //把读取的数据存入data中
            byte[] data = new byte[size];

            uint length = file.Read(data, size, out result);
            str = Encoding.UTF8.GetString(data);
            //关闭文件句柄，释放资源
            file.Close();
            (file as IRailComponent).Release();
        }
        return str;
    }

    /// <summary>
    /// 写数据到文件
    /// </summary>
    /// <param name="name">文件名字.</param>
    /// <param name="data">写入的数据.</param>
    public void WriteStorage(string name, string data)
    {
        if (storageHelper != null)
        {
            RailResult result = RailResult.kFailure;
            IRailFile file = storageHelper.CreateFile(name);
            if (file == null)
            {
                return;
            }
            byte[] info = Encoding.UTF8.GetBytes(data);

            // The whole UTF-8 encoding of data is written, and the file is closed before its
            // handle is released.
            file.Write(info, (uint)info.Length, out result);

            file.Close();
            (file as IRailComponent).Release();
        }
    }

    // 检测云文件是否存在
    public bool IsFileExist(string name)
    {
        if (storageHelper != null)
        {
            return storageHelper.IsFileExist(name);
        }

        return false;
    }

    #region rail event callback

    void RegisterRailEvent()
    {
        //注册RailEventCallBackHandler，用于接收指定消息，同一时刻，同一类型的消息，如果有多个回调函数，仅会回调最后一个
        //判断dlc状态实在事件消息里获取
        RailCallBackHelper.Instance.RegisterCallback(RAILEventID.kRailEventDlcCheckAllDlcsStateReadyResult, OnRailEvent);
    }

    void UnregisterRailEvent()
    {
        RailCallBackHelper.Instance.UnregisterCallback(RAILEventID.kRailEventDlcCheckAllDlcsStateReadyResult);
    }

    void OnRailEvent(RAILEventID id, EventBase data)
    {
        // Any failed event starts the DLC check again, so a check that keeps failing keeps being
        // reissued.
        if (data.result != RailResult.kSuccess)
        {
            if (dlcHelper != null)
            {
                dlcHelper.AsyncCheckAllDlcsStateReady(string.Empty);
            }
            return;
        }

        //处理dlc的下载状态
        if (id == RAILEventID.kRailEventDlcCheckAllDlcsStateReadyResult)
        {
            if (dlcHelper != null)
            {
                // Only a successful check result updates wegameDlc, which stays false until then.
                wegameDlc = dlcHelper.IsDlcInstalled(dlcId);
            }
        }
    }
    #endregion

    public bool MakeAchievement(string name)
    {
        bool hasAchieved = false;
        bool hasResult = false;
        //获取成就信息
        if (achievement == null)
        {
            print("No IRailPlayerAchievement!!");
            return false;
        }

        //获取指定成就是否达成
        achievement.HasAchieved(name, out hasAchieved);
        // An achievement that is already earned is not made again, and the method then returns
        // false because hasResult stays false.
        if (hasAchieved == false)
        {
            hasResult = achievement.MakeAchievement(name) == RailResult.kSuccess;
            //维持数据一致性
            if (hasResult)
            {
                // After a successful make, the state is stored asynchronously. A failed store is
                // only printed, and the method still returns true.
                RailResult ret = achievement.AsyncStoreAchievement(string.Empty);
                if (ret != RailResult.kSuccess)
                {
                    print("MakeAchievement Failed!");
                }
            }
            else
            {
                Debug.LogError("MakeAchievement Failed!");
            }
        }
        return hasResult;
    }

    void OnDestroy()
    {
        // Unregisters and finalizes only when InitRail itself completed initialization.
        if (isInit)
        {
            UnregisterRailEvent();
            rail_api.RailFinalize();
        }
    }
}
