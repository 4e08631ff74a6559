/*
 * Wraps one GameShareRed behind a lazily created singleton and publishes its today figures, plus
 * the previous total of reward parts, into static ReactiveProperty fields that the panels
 * subscribe to. Creating the instance runs GameShareRed's constructor, so the load, day check and
 * regeneration happen on the first access to Instance. The statics exist before that and hold
 * zeros until the constructor copies the values in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using GameModule.ShareBonus;

public class GameShareRedInfoSender
{
    private static GameShareRedInfoSender mInstance;

    public static GameShareRedInfoSender Instance 
    {
        get 
        {
            if (mInstance == null)
            {
                mInstance = new GameShareRedInfoSender();
            }
            return mInstance;
        }
    }

    private GameShareRed mGameShareRed;

    /// <summary>
    /// Only this field is republished after construction, by AddPlayerShareBonus; the others keep
    /// the values set when the instance was created.
    /// </summary>
    public static ReactiveProperty<int> PlayerShareBonus = new ReactiveProperty<int>();

    public static ReactiveProperty<float> YesterdayAllEarn = new ReactiveProperty<float>();

    public static ReactiveProperty<float> HistoryAllEarn = new ReactiveProperty<float>();

    public static ReactiveProperty<float> TodayAllEarn = new ReactiveProperty<float>();

    public static ReactiveProperty<int> AllShareParts = new ReactiveProperty<int>();

    public static ReactiveProperty<int> LastAllShareParts = new ReactiveProperty<int>();

    public static ReactiveProperty<int> TodayCreatParts = new ReactiveProperty<int>();

    public GameShareRedInfoSender() 
    {
        mGameShareRed = new GameShareRed();

        PlayerShareBonus.Value = mGameShareRed.mShareInfoMgr.TodayInfo.PlayerShareBonus;

        YesterdayAllEarn.Value = mGameShareRed.mShareInfoMgr.TodayInfo.YesterdayAllEarn;

        HistoryAllEarn.Value = mGameShareRed.mShareInfoMgr.TodayInfo.HistoryAllEarn;

        TodayAllEarn.Value = mGameShareRed.mShareInfoMgr.TodayInfo.TodayAllEarn;

        AllShareParts.Value = mGameShareRed.mShareInfoMgr.TodayInfo.AllRewardParts;

        LastAllShareParts.Value = mGameShareRed.mShareInfoMgr.LastInfo.AllRewardParts;

        TodayCreatParts.Value = mGameShareRed.mShareInfoMgr.TodayInfo.TodayCreatParts;   

        PlayerShareBonus.Subscribe((value) =>
        {
            Debug.Log("当亲用户拥有的分红数:" + value);
        });
    }

    public void Init() 
    {
        
    }

    /// <summary>
    /// 添加分红Bonnus数
    /// </summary>
    /// <param name="adds"></param>
    public void AddPlayerShareBonus(int adds) 
    {
        mGameShareRed.AddShareQualification(adds);

        // Re-read after the add so every subscriber, including the Car and Main panels, sees the
        // new count.
        PlayerShareBonus.Value = mGameShareRed.mShareInfoMgr.TodayInfo.PlayerShareBonus;
    }

    /// <summary>
    /// 得到玩家列表
    /// </summary>
    /// <returns></returns>
    public List<ShareBonusPlayerInfo> GetShareList() 
    {
        // Returns the list held in the today snapshot; it is rebuilt only on a day rollover.
        return mGameShareRed.mShareInfoMgr.TodayInfo.ListInfos;
    }
}
