/*
 * Offline-earnings popup. On start it sums the gold each cell produced while away, capped at eight
 * hours and paid double for time still covered by secDoubleReward. It shows that total and credits
 * it once at rate 1. The buttons then credit it again at rate 1, or at rate 2 after an optional
 * rewarded ad, so the total paid is two or three times numGold. After hiding, the sign-in page
 * opens unless newRedBag is set or the last sign-in was today.
 */
using DG.Tweening;
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using static Coins_Flower;
using TMPro;

public class BoxOffLine : Box
{
    public long numGold;

    public Button btn3Reward;
    public Button btn2Reward;

    public TextMeshProUGUI textReward;

    public override void OnStart()
    {
        base.OnStart();

        ComputeReward();
        textReward.text = MathTool.ToFEString(numGold);

        btn2Reward.onClick.AddListener(Get2Reward);
        btn3Reward.onClick.AddListener(Get3Reward);

        GetReward(1);
    }

    /// <summary>
    /// 首次领取离线收获后判断是否领取红包
    /// </summary>
    public override void AfterHide()
    {
        base.AfterHide();
        ShowSignPanel();
    }

    private void ShowSignPanel()
    {
        if (!GameData.Dynamic.newRedBag)
        {
            int index = DateTime.Now.DayOfYear;
            int index1 = GameData.Dynamic.timeLastSign.DayOfYear;
            if (index != index1)
            {
                UIManager.Instance.PushPanel(UIPanelType.SIGN_PAGE);
            }
        }
    }

    public void ComputeReward()
    {
        long num = 0;
        foreach (var item in GameData.Dynamic.cells)
        {
            // Only cell values 1–99 count, and each one indexes the table at value − 1.
            if (item > 0 && item < 100)
            {
                ModelSynthetize synthetize = GameData.Static.tabSynthetize.data[item - 1];

                // The capped span and its doubled part come out the same for every cell. Example:
                // 10 h away with 600 s of doubling gives 28800 s after the cap, 600 s paid double
                // and 28200 s at the normal rate.
                var temp_offlinesec = Mathf.Min(GameData.Dynamic.secOffLine, 8 * 60 * 60);
                var tempSec = GameData.Dynamic.secDoubleReward > temp_offlinesec ? temp_offlinesec : GameData.Dynamic.secDoubleReward;
                temp_offlinesec -= tempSec;

                float gold_interval = synthetize.gold_interval/ 1000f;
                float self = (temp_offlinesec / gold_interval) * MathTool.ToFEfloat(synthetize.output_gold_second);
                float last = (tempSec / gold_interval) * MathTool.ToFEfloat(synthetize.output_gold_second);
                num += (long)self;
                num += (long)last * 2;

            }
        }
        this.numGold = num;

        // The doubling time is then used up by the full offline span, not the capped one, and it
        // stops at 0.
        GameData.Dynamic.secDoubleReward = GameData.Dynamic.secOffLine > GameData.Dynamic.secDoubleReward ? 0 : (int)(GameData.Dynamic.secDoubleReward - GameData.Dynamic.secOffLine);
        GameData.Dynamic.SaveSecDoubleReward();

        UIManager.Instance.FindPanle<BoxDoubleReward>(UIPanelType.DOUBLEREWARD_PAGE).SetTextTime(GameData.Dynamic.secDoubleReward);

    }

    public void Get2Reward()
    {
        GetReward(1);
        Hide();
    }

    // The larger payout is the one that goes through the ad.
    public void Get3Reward()
    {
        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.ShowRwAd("lxsy_video", Get3RewardOK);
        }
        else
        {
            Get3RewardOK();
        }
    }

    public void Get3RewardOK()
    {
        GetReward(2);
        Hide();
    }

    public void GetReward(int rate)
    {
        GameData.Dynamic.secOffLine = 0;
        GameData.Dynamic.Gold += (BigInteger)(rate * numGold);
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.RefreshBtnBuyCar();
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
        Coins_Flower.Instance.PlayCoinAni();
    }

    private void Update()
    {
    }
}
