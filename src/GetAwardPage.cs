/*
 * Box that shows and then grants one of three awards, chosen by the static awardIndex. Index 0 is
 * four hours of gold, 1 is one day of gold, and 2 is a double-income boost. OnEnter switches
 * between the gold and boost visuals and sets the caption. The award is granted only in AfterHide,
 * once the box has closed, and the turntable panel is refreshed afterwards. Gold awards are
 * computed from the cars currently placed in the cells.
 */
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;
using static GameData;

public class GetAwardPage : Box
{
    public Text awardType;
    public GameObject gold, addSpeed;
    /// <summary>
    /// Must be set by the caller before the box is shown. Values outside 0 to 2 show nothing and
    /// grant nothing, but the turntable panel is still refreshed.
    /// </summary>
    public static int awardIndex;
    public override void OnEnter()
    {
        base.OnEnter();
        switch (awardIndex)
        {
            case 0:
                Debug.Log("4小时金币收益");
                gold.gameObject.SetActive(true);
                addSpeed.gameObject.SetActive(false);
                awardType.text = "4小时金币收益";
                break;
            case 1:
                Debug.Log("1天金币收益");
                gold.gameObject.SetActive(true);
                addSpeed.gameObject.SetActive(false);
                awardType.text = "1天金币收益";
                break;
            case 2:
                Debug.Log("2倍收益加速");
                gold.gameObject.SetActive(false);
                addSpeed.gameObject.SetActive(true);
                awardType.text = "2倍收益加速";
                break;
            default:
                break;
        }
    }
    public override void AfterHide()
    {
        base.AfterHide();
        GetAward();
    }
    private void GetAward()
    {
        switch (awardIndex)
        {
            case 0:
                Debug.Log("4小时金币收益");
                // Seconds of income: 4 * 3600 = 14400.
                GetProfit(4 * 60 * 60);
                break;
            case 1:
                Debug.Log("1天金币收益");
                GetProfit(24 * 60 * 60);
                break;
            case 2:
                Debug.Log("2倍收益加速");
                DoubleRewardOK();

                break;
            default:
                break;
        }
        UIManager.Instance.FindPanle<TurntablePage>(UIPanelType.TURNTABLE_PAGE).RefershUi();
    }
    private void GetProfit(float sec)
    {
        long gold = 0;
        // Only cells holding ids 1 to 99 count as cars, and id n reads row n - 1 of the table.
        foreach (var id in GameData.Dynamic.cells)
        {
            if (id > 0 && id < 100)
            {
                var model = GameData.Static.tabSynthetize.data[id - 1];
                float interval = model.gold_interval / 1000.0f;
                // Each car pays sec divided by its payout interval, which is stored in
                // milliseconds (5000 becomes 5 seconds), times its output_gold_second value. For
                // example, 14400 / 5 * 10 = 28800. Each car's share is truncated to long before it
                // is summed.
                gold += (long)(sec / interval * MathTool.ToFEfloat(model.output_gold_second));
            }
        }
        GameData.Dynamic.Gold += gold;
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.RefreshBtnBuyCar();
        Coins_Flower.Instance.PlayCoinAni();
    }
    public void DoubleRewardOK()
    {
        // Adds MINUTE_SUPPLY_MAX minutes, converted to seconds, to the remaining boost time, then
        // saves both that time and the use count.
        GameData.Dynamic.secDoubleReward += BoxDoubleReward.MINUTE_SUPPLY_MAX * 60;
        GameData.Dynamic.SaveSecDoubleReward();
        GameData.Dynamic.timesDoubleReward += 1;
        GameData.Dynamic.SaveTimesDoubleReward();
        UIManager.Instance.PushPanel(UIPanelType.DOUBLEREWARD_PAGE);

        // The double-reward panel is pushed so it can be looked up, passed to the bottom bar to
        // start boosted gold production, and then hidden at once.
        BoxDoubleReward boxDoubleReward = UIManager.Instance.FindPanle<BoxDoubleReward>(UIPanelType.DOUBLEREWARD_PAGE);
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.StartDoubleProduceGold(boxDoubleReward);

        boxDoubleReward.HideQuick();
    }
}
