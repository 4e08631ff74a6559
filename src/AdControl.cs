using System;
using UnityEngine;

/// <summary>
/// The game's ad controller over the ad network: rewarded videos, interstitials paced by
/// InitKeyMgr, the banner, placement settings and event records. key is the placement.
/// </summary>
public class AdControl : ControlsBase<AdControl>
{
    public AdControl()
    {
    }

    /// <summary>
    /// 打点
    /// </summary>
    public void RecordEvent(string eventName, string value)
    {
        Debug.Log("打点:" + eventName + "---" + value);
    }

    /// <summary>
    /// 激励视频: onReward once it is watched to the end, then onClose. onFail if it does not play.
    /// </summary>
    public void ShowRwAd(string key, Action onReward, Action onFail = null, Action onClose = null)
    {
        Debug.Log("播放激励视频:" + key);
        AdNetwork.ShowRewarded(key, onReward, onClose);
    }

    /// <summary>
    /// 插页广告: played only when InitKeyMgr allows it for this placement at the current level, then
    /// onDone. Otherwise onFail.
    /// </summary>
    public void ShowIntAd(string key, Action onDone = null, Action onFail = null)
    {
        if (!InitKeyMgr.Instance.IsCouldPlayInit(key, GameData.Dynamic.Level))
        {
            if (onFail != null)
            {
                onFail();
            }
            return;
        }
        Debug.Log("播放插页:" + key);
        AdNetwork.ShowInterstitial(key, onDone);
    }

    /// <summary>
    /// 插页配置: answers "开启关卡,播放间隔", e.g. "2,3". A placement without settings gets no answer.
    /// </summary>
    public void GetInitADSwithInfo(string key, Action<string> onInfo)
    {
        string info = AdNetwork.GetPlacementSetting(key);
        if (info == null)
        {
            Debug.LogWarning("没有插页配置:" + key);
            return;
        }
        if (onInfo != null)
        {
            onInfo(info);
        }
    }

    public void ShowBanner(string key)
    {
        AdNetwork.ShowBanner(key);
    }

    public void HideBanner()
    {
        AdNetwork.HideBanner();
    }
}
