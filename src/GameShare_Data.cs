/*
 * Tracks counts of five fragment types, and which table levels have already given a fragment
 * bonus, and persists both with SaveGamePro. All count changes go through SaveData, which writes
 * the dictionary and then copies the counts into the five reactive properties. Merge spends one
 * fragment of each type for one share bonus. A change to PlayingLevel runs CheckNext, which finds
 * the next unclaimed bonus level in the static table and publishes the distance to it. A distance
 * of 0 marks that level claimed and raises IsShowShareBonusReward; its handler awards the bonus,
 * shows the panel and recomputes the distance.
 */
using System;
using System.Collections.Generic;
using BayatGames.SaveGamePro;
using UniRx;
using UnityEngine;

public class GameShare_Data : IGameShare_data  //碎片数据管理，红包出现在游戏哪一关等
{
    /// <summary>
    /// Created on the first Instance access. The constructor then loads both saved records and
    /// wires every subscription.
    /// </summary>
    private static GameShare_Data mInstance;
    public static GameShare_Data Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameShare_Data();
            }
            return mInstance;
        }
    }

    /// <summary>
    /// 传动:零件种类
    /// </summary>
    public ReactiveProperty<System.Int32> ChuandongNumber = new ReactiveProperty<System.Int32>();
    /// <summary>
    /// 涡轮
    /// </summary>
    public ReactiveProperty<System.Int32> WolunNumber = new ReactiveProperty<System.Int32>();
    /// <summary>
    /// 燃料
    /// </summary>
    public ReactiveProperty<System.Int32> RanliaoNumber = new ReactiveProperty<System.Int32>();
    /// <summary>
    /// 氮气
    /// </summary>
    public ReactiveProperty<System.Int32> DanqiNumber = new ReactiveProperty<System.Int32>();
    /// <summary>
    /// 引擎
    /// </summary>
    public ReactiveProperty<System.Int32> YinqinNumben = new ReactiveProperty<System.Int32>();
    /// <summary>
    /// 左上角红包关卡数据
    /// </summary>
    public ReactiveProperty<System.Int32> PlayingLevel = new ReactiveProperty<System.Int32>();
    /// <summary>
    /// 下一次抽碎片关卡
    /// </summary>
    public ReactiveProperty<System.Int32> NextGetShareBonusDisLevel = new ReactiveProperty<System.Int32>(-1);
    /// <summary>
    /// 是否显示抽碎片红包
    /// </summary>
    public ReactiveProperty<bool> IsShowShareBonusReward = new ReactiveProperty<bool>(false);
    /// <summary>
    /// 距离下一次抽碎片关卡
    /// </summary>
    public ReactiveProperty<System.Int32> NextGetShareBonusDisLevel2 = new ReactiveProperty<int>();

    /// <summary>
    /// The order matters. mInit loads the counts and pushes them to the properties. SetListen then
    /// subscribes, and each handler fires once at once with the current value. IntiLevelData loads
    /// the bonus record before it subscribes to PlayingLevel.
    /// </summary>
    public GameShare_Data()
    {
        mInit();
        SetListen();

        IntiLevelData();
    }

    /// <summary>
    /// Does nothing; all setup happens in the constructor.
    /// </summary>
    public void Init()
    {

    }

    void UpdateSenderInfo()
    {
        // Only types present as keys are copied. A property whose type is absent keeps its
        // previous value, which is 0 at start.
        foreach (var v in mDic_TypeInfo)
        {
            switch (v.Key)
            {
                case Share_MergeType.Chuandong:
                    ChuandongNumber.Value = v.Value;
                    break;
                case Share_MergeType.Ranliao:
                    RanliaoNumber.Value = v.Value;
                    break;
                case Share_MergeType.Wolun:
                    WolunNumber.Value = v.Value;
                    break;
                case Share_MergeType.Danqi:
                    DanqiNumber.Value = v.Value;
                    break;
                case Share_MergeType.Yinqin:
                    YinqinNumben.Value = v.Value;
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 数值监听
    /// </summary>
    void SetListen()
    {
        ChuandongNumber.Subscribe(Value =>
        {
            Debug.Log("传动:" + Value);

        });
        WolunNumber.Subscribe(Value =>
        {
            Debug.Log("涡轮:" + Value);
        });
        RanliaoNumber.Subscribe(Value =>
        {
            Debug.Log("燃料:" + Value);

        });
        DanqiNumber.Subscribe(Value =>
        {
            Debug.Log("氮气:" + Value);
        });
        YinqinNumben.Subscribe(Value =>
        {
            Debug.Log("引擎:" + Value);
        });
    }
    /// <summary>
    /// 碎片数据
    /// </summary>
    public Dictionary<Share_MergeType, int> mDic_TypeInfo { get; set; }

    /// <summary>
    /// SaveGamePro key under which the fragment-count dictionary is stored.
    /// </summary>
    public string DataKey { get { return "GameShare_DATA_KEY"; } }
    /// <summary>
    /// 增加碎片数量
    /// </summary>
    /// <param name="type"></param>
    /// <param name="adds"></param>
    public void AddTypeNumber(Share_MergeType type, int adds)
    {
        if (mDic_TypeInfo.ContainsKey(type))
        {
            // A type seen for the first time is added with adds as its count. Either way the
            // change is saved at once.
            mDic_TypeInfo[type] += adds;
        }
        else
        {
            mDic_TypeInfo.Add(type, adds);
        }
        SaveData();
    }
    /// <summary>
    /// 减少某种碎片数量
    /// </summary>
    /// <param name="type"></param>
    /// <param name="subs"></param>
    /// <returns></returns>
    public bool SubType(Share_MergeType type, int subs)
    {
        if (mDic_TypeInfo.ContainsKey(type))
        {
            int exNum = mDic_TypeInfo[type];
            // Counts never go below zero through this method. For example, with 2 held,
            // subtracting 3 logs an error, returns false, leaves the count at 2 and saves nothing.
            if (exNum < subs)
            {
                Debug.LogError("输入值异常");
                return false;
            }
            else
            {
                exNum -= subs;
                mDic_TypeInfo[type] = exNum;
                SaveData();
                return true;
            }
        }
        else
        {
            Debug.LogWarning("没有该类型碎片");
            return false;
        }
    }
    /// <summary>
    /// 是否可以合成
    /// </summary>
    /// <returns></returns>
    public bool IsCounldMerge()
    {
        int con_Chuan = GetTypeNumber(Share_MergeType.Chuandong);
        int con_Ran = GetTypeNumber(Share_MergeType.Ranliao);
        int con_Wo = GetTypeNumber(Share_MergeType.Wolun);
        int con_Dan = GetTypeNumber(Share_MergeType.Danqi);
        int con_Yin = GetTypeNumber(Share_MergeType.Yinqin);
        // GetTypeNumber reports a missing key as 0, so all five types must have at least one
        // fragment.
        if (con_Chuan > 0 && con_Ran > 0 && con_Wo > 0 && con_Dan > 0 && con_Yin > 0)
        {
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// 尝试合成--每合成一次，给红包，
    /// </summary>
    /// <returns></returns>
    public bool Merge()
    {
        if (!IsCounldMerge())
        {
            Debug.LogError("当前不满足合成条件");
            return false;
        }

        // IsCounldMerge has just confirmed a count of at least 1 for each type, so every SubType
        // call succeeds. Each call saves on its own, which means five writes and five property
        // updates.
        SubType(Share_MergeType.Chuandong, 1);
        SubType(Share_MergeType.Wolun, 1);
        SubType(Share_MergeType.Ranliao, 1);
        SubType(Share_MergeType.Danqi, 1);
        SubType(Share_MergeType.Yinqin, 1);
        // Grants one share bonus per successful merge.
        GameShareRedInfoSender.Instance.AddPlayerShareBonus(System.Int32.Parse("1"));
        return true;

    }
    //逻辑 先按顺序补齐缺少的碎片，集齐五种后五选一
    public Share_MergeType GetRewardType()
    {
        Share_MergeType exType = Share_MergeType.Chuandong;
        // Until the stored flag is set, fragments come in a fixed priority: Ranliao, Chuandong,
        // Wolun, Danqi, then Yinqin, and the first type with a zero count is returned. Once the
        // first four types are all nonzero, Yinqin is returned and the flag is set for good,
        // whatever the Yinqin count is.
        if (!mIsHaveFiveType)
        {
            int ranNum = GetTypeNumber(Share_MergeType.Ranliao);
            int chuanNum = GetTypeNumber(Share_MergeType.Chuandong);
            int WoNum = GetTypeNumber(Share_MergeType.Wolun);
            int danNum = GetTypeNumber(Share_MergeType.Danqi);
            int yinNum = GetTypeNumber(Share_MergeType.Yinqin);
            if (ranNum == 0)
            {
                exType = Share_MergeType.Ranliao;
            }
            else if (chuanNum == 0)
            {
                exType = Share_MergeType.Chuandong;
            }
            else if (WoNum == 0)
            {
                exType = Share_MergeType.Wolun;
            }
            else if (danNum == 0)
            {
                exType = Share_MergeType.Danqi;
            }
            else
            { 
                exType = Share_MergeType.Yinqin;
                mIsHaveFiveType = true;
            }
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so it yields 0 to 4, and each of
            // the five types has a 1 in 5 chance; the default case covers 4.
            int dan = UnityEngine.Random.Range(0, 5);
            switch (dan)
            {
                case 0:
                    exType = Share_MergeType.Ranliao;
                    break;
                case 1:
                    exType = Share_MergeType.Chuandong;
                    break;
                case 2:
                    exType = Share_MergeType.Wolun;
                    break;
                case 3:
                    exType = Share_MergeType.Danqi;
                    break;
                default:
                    exType = Share_MergeType.Yinqin;
                    break;
            }
        }

        return exType;
    }

    /// <summary>
    /// 本地记忆
    /// </summary>
    bool mIsHaveFiveType
    {
        get
        {
            // This flag lives in PlayerPrefs, not in the SaveGamePro data. Any nonzero stored
            // value reads as true.
            int hasObtain = PlayerPrefs.GetInt("GameShare_DATA_KEY_FIVE", 0);
            if (hasObtain == 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            PlayerPrefs.SetInt("GameShare_DATA_KEY_FIVE", value == true ? 1 : 0);
        }
    }
    /// <summary>
    /// 获取某种类型碎片数量
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetTypeNumber(Share_MergeType type)
    {
        if (mDic_TypeInfo.ContainsKey(type))
        {
            return mDic_TypeInfo[type];
        }
        else
        {
            return 0;
        }
    }
    #region 数据管理
    /// <summary>
    /// 初始化
    /// </summary>
    public void mInit()
    {
        LoadData();
        UpdateSenderInfo();
    }

    public void LoadData()
    {
        // If the load gives null, an empty dictionary takes its place, so the later lookups need
        // no null checks.
        mDic_TypeInfo = SaveGame.Load<Dictionary<Share_MergeType, int>>(DataKey);

        if (mDic_TypeInfo == null)
        {
            mDic_TypeInfo = new Dictionary<Share_MergeType, int>();
        }
    }

    public void SaveData()
    {
        // Saves nothing and updates no properties when no dictionary has been loaded.
        if (mDic_TypeInfo == null)
        {
            return;
        }
      
        SaveGame.Save(DataKey, mDic_TypeInfo);
        // The properties update only after the write, so subscribers see the saved counts.
        UpdateSenderInfo();
    }
    #endregion

    /// <summary>
    /// Keys are 1-based level numbers, and a value is true once that level's fragment bonus has
    /// been granted.
    /// </summary>
    private Dictionary<int, bool> mDic_IsShowShareBonus;
    private string mDic_IsShowShareBonus_KEY = "GAME_DIC_ISSHOWSHAREBONUS";

    private void IntiLevelData()
    {
        LoadShareBonusDic();

        // Subscribing emits the current PlayingLevel at once, so CheckNext already runs during
        // construction.
        PlayingLevel.Subscribe(value =>
        {
            CheckNext(value);
        });

        NextGetShareBonusDisLevel.Subscribe(value =>
        {
            // A negative value, such as the initial -1 or a "nothing left" result, is ignored. So
            // is any nonzero distance, because levels still remain before the bonus.
            if (value < 0)
            {
                return;

            }
            Debug.LogError("距离下次还有多少关卡:" + value);
            if (value != 0)
            {
                return;
            }
            // The claimed flag is keyed by PlayingLevel - 1, the same level CheckNext measures
            // from. Once set and saved, it stops that level's bonus from firing again in later
            // sessions.
            if (!mDic_IsShowShareBonus[PlayingLevel.Value - 1])
            {
                
                mDic_IsShowShareBonus[PlayingLevel.Value - 1] = true;
                SaveShareBonusDic();
                // Setting the property to true runs the IsShowShareBonusReward handler
                // synchronously, before this handler returns.
                IsShowShareBonusReward.Value = true;
            }

        });

        IsShowShareBonusReward.Subscribe(value =>
        {
            if (value)
            {
                // Resetting to false inside the handler means a later true is a real change and
                // emits again. The false emission this causes is skipped by the if.
                IsShowShareBonusReward.Value = false;//重置
                GameShareRedInfoSender.Instance.AddPlayerShareBonus(1);
                ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Car);
                // Recomputing after the claim moves the distance to the next unclaimed level,
                // because the loop now skips the key just set to true.
                CheckNext(PlayingLevel.Value);
            }
        });
    }

    void CheckNext(int value)
    {
        // Level 1 or lower computes nothing and leaves both distances unchanged.
        if (value <= 1)
        {
            return;
        }
        // Worked example: PlayingLevel 5 gives exLevel 4, and the loop starts at table index 3
        // (key 4). If index 3 has Level 1 and key 4 is unclaimed, the distance is 0 and the bonus
        // fires. If instead the first match is index 5 (key 6), the distance is 2.
        int exLevel = value - 1;
        int exmaxLevel = GameData.Static.tabShareBonusSystem.data.Count;
        int exCheckLevel = 0;
        for (int i = exLevel - 1; i < exmaxLevel; i++)
        {
            if (GameData.Static.tabShareBonusSystem.data[i].Level == 1 && !mDic_IsShowShareBonus[i + 1])
            {
                exCheckLevel = (i + 1);
                break;
            }
        }
        Debug.LogError(exLevel + "/" + exCheckLevel);
        // When no row matches, exCheckLevel stays 0, so the distance is -exLevel and the listener
        // ignores it. The second property is set first, so its subscribers see the new distance
        // before the bonus check runs.
        NextGetShareBonusDisLevel2.Value = exCheckLevel - exLevel;
        NextGetShareBonusDisLevel.Value = exCheckLevel - exLevel;
    }

    void LoadShareBonusDic()
    {
        mDic_IsShowShareBonus = SaveGame.Load<Dictionary<int, bool>>(mDic_IsShowShareBonus_KEY);
        if (mDic_IsShowShareBonus == null)
        {
            // The table row count is used only as the initial capacity.
            mDic_IsShowShareBonus = new Dictionary<int, bool>(GameData.Static.tabShareBonusSystem.data.Count);
        }
        // Keys 1 to Count: a fresh record gets them all false, a record saved before the table
        // grew gets the new levels false.
        for (int i = 0; i < GameData.Static.tabShareBonusSystem.data.Count; i++)
        {
            int exLevel = i + 1;
            mDic_IsShowShareBonus.TryAdd(exLevel, false);
        }
    }

    void SaveShareBonusDic()
    {
        // The whole level-to-claimed dictionary is written under its own key on each claim.
        SaveGame.Save(mDic_IsShowShareBonus_KEY, mDic_IsShowShareBonus);
    }
}
