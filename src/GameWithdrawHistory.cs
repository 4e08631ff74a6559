/*
 * Keeps a persisted record of withdrawn amounts, keyed by integer amount, behind a lazily created
 * singleton. The first access to Instance builds it and loads the whole dictionary from
 * SaveGamePro, and each accepted addition saves the whole dictionary back under the same key.
 * Float lookups scale by 100 and round, so amounts added as ints must use that same scale to be
 * found.
 */
using BayatGames.SaveGamePro;
using System;
using System.Collections.Generic;

public class GameWithdrawHistory
{
    private static GameWithdrawHistory mInstance;
    public static GameWithdrawHistory Instance 
    {
        get 
        {
            if (mInstance == null)
            {
                mInstance = new GameWithdrawHistory();
            }
            return mInstance;
        }
    }

   

    private string mDataKey = "GAME_WITHDRAWDATA_KEY";
    private Dictionary<int, WithdawData> mDic_withdrawData;


    public class WithdawData
    {
        public bool IsWithdraw;
        public DateTime WithdrawTime;
    }
    public GameWithdrawHistory()
    {
        
        LoadData();
    }

    public void Init()
    {

    }

    /// <summary>
    /// 增加提现记录
    /// </summary>
    /// <param name="money"></param>
    public void AddWithdrawHisotry(int money)
    {
        // A repeated amount keeps the first record and skips the save.
        if (mDic_withdrawData.ContainsKey(money))
        {
            UnityEngine.Debug.LogWarning("已经存在该条数据,请核查");
            return;
        }
        UnityEngine.Debug.LogError("增加提现记录:" + money);
        mDic_withdrawData.Add(money, new WithdawData { IsWithdraw = true, WithdrawTime = DateTime.Now});
        SaveData();
    }

    public bool IsContainsHistory(float money)
    {
        // Rounding rather than casting keeps a product such as 29.999998 from truncating to 29, so
        // 0.3 looks up key 30.
        int temp_money = (int)Math.Round(money * 100);
        return IsContainsHistory(temp_money);
    }

    public bool IsContainsHistory(int money)
    {
        if (mDic_withdrawData.ContainsKey(money))
        {
            return true;
        }
        return false;
    }



    private void LoadData()
    {
        mDic_withdrawData = SaveGame.Load<Dictionary<int, WithdawData>>(mDataKey);
        // A null load result is replaced by an empty dictionary so lookups and additions never
        // meet null.
        if (mDic_withdrawData == null)
        {
            mDic_withdrawData = new Dictionary<int, WithdawData>();
        }
    }

    private void SaveData()
    {
        SaveGame.Save<Dictionary<int, WithdawData>>(mDataKey, mDic_withdrawData);
    }








}
