/*
 * Shows one part type as a frame with name, icon and owned count, and the count follows the
 * matching counter in GameShare_Data. RefreshUI picks everything from Type and can run again after
 * Type changes, as the Reward panel does. It drops the previous subscription first, so only the
 * current type's counter drives the Info text. The frame toggles let other panels highlight or
 * mask the item.
 */
using System;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public enum Share_MergeType
{
    Ranliao,

    Chuandong,

    Wolun,

    Danqi,

    Yinqin,

    None
}


public class GameShare_Part : MonoBehaviour
{
    public Share_MergeType Type;

    [Header("开启没有该零件自动置灰")]
    public bool IsAutoShowMaskFrame = false;



    public Text Name;

    public Text Info;

    public Sprite[] Icons;

    public Image MImage;

    public Text RewardText;

    public GameObject DefaultFrame;

    public GameObject LightFrame;

    public GameObject MaskFrame;

    /// <summary>
    /// Subscription to the counter chosen by Type, disposed on refresh and on destroy.
    /// </summary>
    private IDisposable mInfoSubscription;

    private void OnDestroy()
    {
        if (mInfoSubscription != null) mInfoSubscription.Dispose();
    }

    void Start()
    {
        IsShowRewardText(false);
        RefreshUI();
    }

    public void RefreshUI()
    {
        int _imgIndex = 0;

        if (mInfoSubscription != null)
        {
            mInfoSubscription.Dispose();
            mInfoSubscription = null;
        }

        switch (Type)
        {
            case Share_MergeType.Chuandong:
                // This assigns the GameObject's name, not the Name Text; the Name label is set
                // from it after the switch.
                name = "传动";
                _imgIndex = 2;
                mInfoSubscription = GameShare_Data.Instance.ChuandongNumber.Subscribe((value) => { SetInfoText(value); });
                break;
            case Share_MergeType.Ranliao:
                name = "燃料";
                _imgIndex = 1;
                mInfoSubscription = GameShare_Data.Instance.RanliaoNumber.Subscribe((value) => { SetInfoText(value); });
                break;
            case Share_MergeType.Wolun:
                name = "涡轮";
                _imgIndex = 3;
                mInfoSubscription = GameShare_Data.Instance.WolunNumber.Subscribe((value) => { SetInfoText(value); });
                break;
            case Share_MergeType.Danqi:
                name = "氮气";
                _imgIndex = 0;
                mInfoSubscription = GameShare_Data.Instance.DanqiNumber.Subscribe((value) => { SetInfoText(value); });
                break;
            case Share_MergeType.Yinqin:
                name = "引擎";
                _imgIndex = 4;
                mInfoSubscription = GameShare_Data.Instance.YinqinNumben.Subscribe((Value) => { SetInfoText(Value); });
                break;
            // None leaves image index 0, no subscription and the object's current name.
            default:
                break;
        }


        Name.text = name;
        // Icons must be ordered Danqi, Ranliao, Chuandong, Wolun, Yinqin to match the indices
        // above.
        MImage.SetImage(Icons[_imgIndex]);
        // Label for a single reward, matching the one part the lottery grants.
        RewardText.text = name + "x1";
    }

    public void IsShowRewardText(bool isShow)
    {
        if (isShow)
        {
            RewardText.transform.ShowCanvasGroup();
        }
        else 
        {
            RewardText.transform.HideCanvasGroup();
        }
    }

    private void SetInfoText(int n) 
    {
        Info.text = string.Format("已拥有: {0}", n);
        if (IsAutoShowMaskFrame)
        {
            // With auto mask on, a count of 0 shows MaskFrame; otherwise any count update clears
            // it, overriding a mask set by another panel.
            IsShowMaskFrame(n == 0);
        }
        else 
        {
            IsShowMaskFrame(false);
        }

        
    }

    public void IsShowLightFrame(bool isShow) 
    {
        DefaultFrame.SetActive(!isShow);
        LightFrame.SetActive(isShow);
    }

    public void IsShowMaskFrame(bool isShow) 
    {
        MaskFrame.SetActive(isShow);
    }
}
