/*
 * Fetches settings for each key in a fixed list, one key per second, and stores a start level and
 * a play interval for each key. IsCouldPlayInit gates each request: below the start level it
 * refuses, otherwise it counts requests and allows one every playDis calls. The constructor starts
 * the fetching and also shows a random key's ad whenever Space is pressed. Replies arrive
 * asynchronously, so a key queried before its reply is refused.
 */
using UniRx;
using System;
using System.Collections.Generic;
using UnityEngine;

public class InitKeyMgr
{
    private static InitKeyMgr mInstance;
    public static InitKeyMgr Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new InitKeyMgr();
            }
            return mInstance;
        }
    }

    public void Init()
    {

    }

    private string[] mInitkeys = new string[] { "game_awaken", "exit_game", "level_up", "home", "new_car", "person_level_up"};
    private Dictionary<string, InitSwitchInfo> mDic_InitSwithInfo = new Dictionary<string, InitSwitchInfo>();
    public InitKeyMgr()
    {
        SenderDataToServer();
        Observable.EveryUpdate().Subscribe(_ =>
        {
            if(Input.GetKeyDown(KeyCode.Space))
            {
                //测试用
                var key = mInitkeys[UnityEngine.Random.Range(0, mInitkeys.Length)];
                AdControl.Instance.ShowIntAd(key, () => { }, () =>
                {
                });
            }
        });
    }

    private void SenderDataToServer()
    {
        int Index = 0;
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            // Once every key is sent, the interval keeps firing but returns at once.
            if(Index >= mInitkeys.Length)
            {
                return;
            }
            var key = mInitkeys[Index];
            Index++;
            AdControl.Instance.GetInitADSwithInfo(key, (message) =>
            {
                // Reads the first and third characters as single digits, so a reply such as "3,2"
                // gives lv 3 and playDis 2.
                int lv = message.Substring(0, 1).TryParseInt();
                int playDis = message.Substring(2, 1).TryParseInt();
                Debug.LogError(string.Format("插页id:{0}---开启关卡:{1}---播放间隔:{2}", key, lv, playDis));
                // Requests starts equal to playDis so the first eligible request plays at once.
                mDic_InitSwithInfo.AddData(key, new InitSwitchInfo() { LV = lv, playDis = playDis , Requests = playDis});
            });
        }); 
    }

    public bool IsCouldPlayInit(string initKey , int playingLv)
    {
        bool couldPlay = false;
        var info = mDic_InitSwithInfo.TryGet(initKey);
        // A placement whose settings have not arrived does not play.
        if (info == null) return false;
        Debug.LogError(initKey + ":" + info.Requests);
        // Levels below LV are refused without advancing the counter.
        if (info.LV > playingLv)
        {
            couldPlay = false;
        }
        else
        {
            // With playDis 3, the first request plays and resets Requests to 1, the next two raise
            // it to 2 and 3, and the fourth plays again.
            if(info.Requests >= info.playDis)
            {
                info.Requests = 1;
                mDic_InitSwithInfo[initKey] = info;
                couldPlay = true;
            }
            else
            {
                info.Requests += 1;
                mDic_InitSwithInfo[initKey] = info;
                couldPlay = false;
            }

        }
        Debug.LogError("是否允许播放插页:" + couldPlay + "///" + initKey + ":" + info.Requests);
        return couldPlay;
    }

    public class InitSwitchInfo
    {
        /// <summary>
        /// 开启插页的关卡
        /// </summary>
        public int LV;
        
        /// <summary>
        /// 插页播放周期
        /// </summary>
        public int playDis;
        
        /// <summary>
        /// 插页请求数
        /// </summary>
        public int Requests;
    }
}
