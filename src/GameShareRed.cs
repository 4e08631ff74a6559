/*
 * Keeps the share-bonus figures in a pair of ShareInfo snapshots saved under one key, and fills
 * them with randomly generated earnings, part counts and a ranked player list. The constructor
 * loads the pair and counts the login day. When the day has just advanced, or nothing was stored
 * yet, it copies today's snapshot into LastInfo, regenerates every figure from it and saves. After
 * that, AddShareQualification only raises the player's own bonus count, saving straight away, and
 * GetShareInfo hands out the today snapshot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameModule.ShareBonus;

public class GameShareRed : IGameShareRed
{
    /// <summary>
    /// Both snapshots are saved together in one entry; TodayInfo is what the panels show, and
    /// LastInfo holds the values from before the latest day rollover, which the generators read.
    /// </summary>
    public class ShareInfoMgr 
    {
        public ShareInfo TodayInfo;

        public ShareInfo LastInfo;
    }

    public ShareInfoMgr mShareInfoMgr { get; set; }
    
    public GameShareRed() 
    {
        // Must come first: every later step reads mShareInfoMgr and its two snapshots.
        LoadData();

        AddPlayerLoginDays();

        // Set on a first run or when the date has moved on since the last login, then cleared and
        // saved at the end of this block, so a second start on the same day skips regeneration.
        if (mShareInfoMgr.TodayInfo.LoginDaysInfo.IsUpdateDate) 
        {
            Debug.Log("更新红包分红数据");
            mShareInfoMgr.LastInfo.YesterdayAllEarn = mShareInfoMgr.TodayInfo.YesterdayAllEarn;
            mShareInfoMgr.LastInfo.HistoryAllEarn = mShareInfoMgr.TodayInfo.HistoryAllEarn;
            mShareInfoMgr.LastInfo.TodayAllEarn = mShareInfoMgr.TodayInfo.TodayAllEarn;
            mShareInfoMgr.LastInfo.AllRewardParts = mShareInfoMgr.TodayInfo.AllRewardParts;
            mShareInfoMgr.LastInfo.TodayCreatParts = mShareInfoMgr.TodayInfo.TodayCreatParts;
            // A new login record keeps LastInfo from sharing TodayInfo's object, so clearing
            // TodayInfo's flag below does not reach the copy.
            mShareInfoMgr.LastInfo.LoginDaysInfo = new PlayerLoginGameDay();
            if (mShareInfoMgr.TodayInfo.LoginDaysInfo !=null) 
            {
                mShareInfoMgr.LastInfo.LoginDaysInfo.LoginDays = mShareInfoMgr.TodayInfo.LoginDaysInfo.LoginDays;
                mShareInfoMgr.LastInfo.LoginDaysInfo.LastLoginTime = mShareInfoMgr.TodayInfo.LoginDaysInfo.LastLoginTime;
                mShareInfoMgr.LastInfo.LoginDaysInfo.IsUpdateDate = mShareInfoMgr.TodayInfo.LoginDaysInfo.IsUpdateDate;
            }
            // The previous bonus count becomes the lower bound for generated list entries on later
            // days.
            mShareInfoMgr.LastInfo.PlayerShareBonus = mShareInfoMgr.TodayInfo.PlayerShareBonus;
            // Order matters: AllRewardParts reads the fresh TodayAllEarn, AllHistoryEarn adds the
            // LastInfo.TodayAllEarn that YesterdayAllEarn may have just seeded, and TodayShareList
            // reads the TodayCreatParts set by AllRewardParts.
            TodayAllEarn();
            YesterdayAllEarn();
            AllHistoryEarn();
            AllRewardParts();
            // Asks for 20 generated entries; the player's own entry is added on top when they hold
            // any bonus.
            TodayShareList(20);

            mShareInfoMgr.TodayInfo.LoginDaysInfo.IsUpdateDate = false;
        }
        
        SaveData();
    }

    public void Init() 
    {
    }

    public void AddShareQualification(int adds) 
    {
        PlayerAllShareBonus(adds);
    }

    public ShareInfo GetShareInfo() 
    {
        return mShareInfoMgr.TodayInfo;
    }

    /// <summary>
    /// 累积玩家累计登录次数
    /// </summary>
    public void AddPlayerLoginDays() 
    {
        PlayerLoginGameDay loginDayInfo = mShareInfoMgr.TodayInfo.LoginDaysInfo;
        // No login record yet means a first run: start at day 1 and raise the update flag so the
        // constructor generates the first figures.
        if (loginDayInfo ==null)
        {
            loginDayInfo = new PlayerLoginGameDay();
            loginDayInfo.LoginDays = 1;
            loginDayInfo.LastLoginTime = System.DateTime.Now;
            loginDayInfo.IsUpdateDate = true;
        }
        else 
        {
            var oldTime = loginDayInfo.LastLoginTime;

            var nweTime = System.DateTime.Now;

            bool isnotAddDay = true;

            // True when the date moved forward: a later year, a later month in the same year, or a
            // later day in the same or a later month and year. For example 3 Jan to 4 Jan is a new
            // day, and a clock set back is not.
            if (nweTime.Year > oldTime.Year || 
                nweTime.Year == oldTime.Year && nweTime.Month > oldTime.Month || 
                nweTime.Year >= oldTime.Year && nweTime.Month >= oldTime.Month  && nweTime.Day > oldTime.Day)
            {
                isnotAddDay = false;

                loginDayInfo.IsUpdateDate = false;
            }
            else 
            {
                isnotAddDay = true;
            }

            if (!isnotAddDay) 
            {

                // Counts days with a login, not calendar days elapsed: a login on 3 Jan followed
                // by one on 10 Jan adds 1.
                loginDayInfo.LoginDays += 1;

                loginDayInfo.LastLoginTime = nweTime;

                loginDayInfo.IsUpdateDate = true;
            }

        }

        // Written back because the first-run branch built a new record that nothing else holds
        // yet.
        mShareInfoMgr.TodayInfo.LoginDaysInfo = loginDayInfo;

        SaveData();
    }
    
    /// <summary>
    /// 昨日收益
    /// </summary>
    private void YesterdayAllEarn() 
    {
        // LastInfo starts at zero on a first run, so a previous day's earnings are invented:
        // Range(200, 500) gives 200 to 499, plus 0.01 to 0.99.
        if (mShareInfoMgr.LastInfo.TodayAllEarn == 0)
        {
            mShareInfoMgr.LastInfo.TodayAllEarn = UnityEngine.Random.Range(200, 500) + UnityEngine.Random.Range(1, 100) * 0.01f;
        }

        mShareInfoMgr.TodayInfo.YesterdayAllEarn = mShareInfoMgr.LastInfo.TodayAllEarn;
    }

    /// <summary>
    /// 历史总共收益
    /// </summary>
    private void AllHistoryEarn() 
    {
        if (mShareInfoMgr.LastInfo.HistoryAllEarn == 0)
        {
            // Seeds a starting history of 30000 to 39999 plus 0.00 to 0.99 when none is stored.
            mShareInfoMgr.LastInfo.HistoryAllEarn = UnityEngine.Random.Range(30000, 40000) + UnityEngine.Random.Range(0, 100) * 0.01f;
        }

        // History grows by the previous day's earnings, e.g. 30000.50 + 300.25 = 30300.75;
        // YesterdayAllEarn runs first, so that addend is already seeded.
        mShareInfoMgr.TodayInfo.HistoryAllEarn = mShareInfoMgr.LastInfo.HistoryAllEarn + mShareInfoMgr.LastInfo.TodayAllEarn;
    }
    
    /// <summary>
    /// 当前收益
    /// </summary>
    private void TodayAllEarn() 
    {
        // A fresh figure each new day, from 200.00 to 499.99, because the integer Range excludes
        // its upper bound.
        mShareInfoMgr.TodayInfo.TodayAllEarn = UnityEngine.Random.Range(200, 500) + UnityEngine.Random.Range(0, 100) * 0.01f;
    }
    
    /// <summary>
    /// 全网赠送的零件数
    /// </summary>
    private void AllRewardParts() 
    {
        // Without any player bonus both counts are random; with LoginDays 2 the second call is
        // Range(11, 17), giving 11 to 16.
        if (mShareInfoMgr.TodayInfo.PlayerShareBonus == 0)
        {
            mShareInfoMgr.TodayInfo.AllRewardParts = UnityEngine.Random.Range(40,80);

            mShareInfoMgr.TodayInfo.TodayCreatParts = UnityEngine.Random.Range(11, 11+3 * mShareInfoMgr.TodayInfo.LoginDaysInfo.LoginDays);
        }
        else 
        {
            // Earnings times player bonus, divided by a factor held in 0.01 to 1 and truncated:
            // 300 × 2 / 0.5 = 1200.
            mShareInfoMgr.TodayInfo.AllRewardParts = (int)(mShareInfoMgr.TodayInfo.TodayAllEarn * mShareInfoMgr.TodayInfo.PlayerShareBonus / GetGameRedValue());

            // Today's output is the change against the previous total, e.g. 1200 − 1000 = 200.
            mShareInfoMgr.TodayInfo.TodayCreatParts = mShareInfoMgr.TodayInfo.AllRewardParts - mShareInfoMgr.LastInfo.AllRewardParts;
        }
    }

    /// <summary>
    /// 玩家零件数
    /// </summary>
    /// <param name="adds"></param>
    private void PlayerAllShareBonus(int adds) 
    {
        mShareInfoMgr.TodayInfo.PlayerShareBonus += adds;
        // PlayerInfo is created first so the count can be mirrored into the entry that
        // TodayShareList puts in the list.
        InitPlayerInfo();
        mShareInfoMgr.TodayInfo.PlayerInfo.ShareBonus = mShareInfoMgr.TodayInfo.PlayerShareBonus;
        SaveData();
    }

    /// <summary>
    /// 列表信息
    /// </summary>
    /// <param name="listConut"></param>
    private void TodayShareList(int listConut) 
    {
        int playerBonous = mShareInfoMgr.TodayInfo.PlayerShareBonus;

        mShareInfoMgr.TodayInfo.ListInfos = new List<ShareBonusPlayerInfo>();

        // The cap for a generated entry is a tenth of today's output, truncated: 200 parts give
        // 20.
        int maxBonus = (int)(mShareInfoMgr.TodayInfo.TodayCreatParts * 0.1f);

        int recoudBounus = 0;

        // The player's own entry opens the running total recoudBounus, which every generated entry
        // is measured against.
        if (playerBonous != 0)
        {
            mShareInfoMgr.TodayInfo.ListInfos.Add(mShareInfoMgr.TodayInfo.PlayerInfo);

            recoudBounus += mShareInfoMgr.TodayInfo.PlayerInfo.ShareBonus;
        }

        for (int i = 0; i < listConut; i++)
        {
            ShareBonusPlayerInfo player = new ShareBonusPlayerInfo();

            player.Avatar = "";

            player.ID = GetID(8);

            // Once the running total reaches today's output, further entries get 0 and are left
            // out of the list.
            if (recoudBounus >= mShareInfoMgr.TodayInfo.TodayCreatParts)
            {
                player.ShareBonus = 0;
            }
            else if (mShareInfoMgr.TodayInfo.LoginDaysInfo.LoginDays == 1)
            {
                // First login day: with maxBonus 20 and nothing counted yet, (20 − 0) × 0.1 = 2 is
                // clamped to 1..20, and Range(1, 2) yields 1.
                player.ShareBonus = UnityEngine.Random.Range(1, Mathf.Clamp((int)((maxBonus - recoudBounus) * 0.1f), 1, maxBonus));
            }
            else
            {
                // Later days start each entry at the player's previous bonus plus 5, capped by the
                // same tenth-of-remaining rule.
                player.ShareBonus = UnityEngine.Random.Range(mShareInfoMgr.LastInfo.PlayerShareBonus + 5, Mathf.Clamp((int)((maxBonus - recoudBounus) * 0.1f), mShareInfoMgr.LastInfo.PlayerShareBonus + 5, maxBonus));
            }

            recoudBounus += player.ShareBonus;

            if (player.ShareBonus > 0)
            {
                mShareInfoMgr.TodayInfo.ListInfos.Add(player);
            }
        }

        //排序
        int n = mShareInfoMgr.TodayInfo.ListInfos.Count;

        // Bubble sort, descending by ShareBonus: a smaller value is swapped past a larger
        // right-hand neighbour, so the biggest holders end up first.
        for (int i = 0; i < mShareInfoMgr.TodayInfo.ListInfos.Count; i++)
        {
            for (int j = 0; j < n - 1 - i; j++)
            {
                ShareBonusPlayerInfo a = mShareInfoMgr.TodayInfo.ListInfos[j];

                ShareBonusPlayerInfo b = mShareInfoMgr.TodayInfo.ListInfos[j + 1];

                if (a.ShareBonus < b.ShareBonus)
                {
                    mShareInfoMgr.TodayInfo.ListInfos[j + 1] = a;

                    mShareInfoMgr.TodayInfo.ListInfos[j] = b;
                }
            }
        }
    }

    private void LoadData() 
    {
        // Reads the whole pair under the fixed key "GameModule_ShareBonus"; SaveData writes to the
        // same key.
        mShareInfoMgr = BayatGames.SaveGamePro.SaveGame.Load<ShareInfoMgr>("GameModule_ShareBonus");
        if (mShareInfoMgr == null)
        {
            // Nothing saved yet: start with empty snapshots, whose zero fields trigger the seeding
            // branches.
            mShareInfoMgr = new ShareInfoMgr();
            mShareInfoMgr.TodayInfo = new ShareInfo();
            mShareInfoMgr.LastInfo = new ShareInfo();
        }
    }

    private void SaveData() 
    {
        if (mShareInfoMgr == null)
            return;

        BayatGames.SaveGamePro.SaveGame.Save<ShareInfoMgr>("GameModule_ShareBonus", mShareInfoMgr);
    }

    /// <summary>
    /// 获取概率
    /// </summary>
    /// <returns></returns>
    private float GetGameRedValue() 
    {
        // Clamping keeps the divisor in AllRewardParts between 0.01 and 1, so it never divides by
        // zero; a raw 0 becomes 0.01 and multiplies the result by 100.
        return Mathf.Clamp((float)GameData.Dynamic.RandomHB(), 0.01f, 1);
    }

    /// <summary>
    /// 得到一位不重复的ID
    /// </summary>
    /// <param name="digits"></param>
    /// <returns></returns>
    private string GetID(int digits) 
    {
        // Makes sure the player has an ID, so generated entries can be kept from matching it.
        InitPlayerInfo();
        return  GetRandomID(digits, mShareInfoMgr.TodayInfo.PlayerInfo.ID);
    }

    /// <summary>
    /// 初始化玩家信息
    /// </summary>
    private void InitPlayerInfo() 
    {
        if (mShareInfoMgr.TodayInfo.PlayerInfo == null)
        {
            mShareInfoMgr.TodayInfo.PlayerInfo = new ShareBonusPlayerInfo();
            mShareInfoMgr.TodayInfo.PlayerInfo.Avatar = "1";
            mShareInfoMgr.TodayInfo.PlayerInfo.ID = GetRandomID(8);
        }
    }

    /// <summary>
    /// 得到不重复的随机数
    /// </summary>
    /// <param name="digits"></param>
    /// <param name="haveID"></param>
    /// <returns></returns>
    public static string GetRandomID(int digits,string haveID = null) 
    {
        string finallyValue = null;

        // One random decimal digit per position, so leading zeros stay, e.g. "04172839" for 8
        // digits.
        for (int i = 0; i < digits; i++)
        {
            finallyValue += UnityEngine.Random.Range(0, 10).ToString();
        }

        // Uniqueness is checked only against haveID; a match, about 1 in 10^8 for 8 digits,
        // retries recursively.
        if (haveID != null && finallyValue == haveID)
        {
            finallyValue = GetRandomID(digits, haveID);
        }

        return finallyValue;
    }
}
