/*
 * Popup that grants MINUTE_SUPPLY_MAX minutes of doubled gold. The saved count timesDoubleReward
 * decides which button shows. Claiming adds the seconds to secDoubleReward, saves both values and
 * starts doubled production on the start page's bottom bar. Listeners are added only after the
 * open animation finishes, and all are removed after hiding, so clicks only count while the box is
 * shown.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoxDoubleReward : Box
{
    public Image imgBarFull;
    public Button btnFreeGreen;
    public Button btnFreeYellow;

    public static int MINUTE_SUPPLY_MAX = 1;
    public static string STR_TIP = "获取{0}分钟加速时间";

    public TextMeshProUGUI textTip;
    public TextMeshProUGUI textTime;

    public override void OnEnter()
    {
        base.OnEnter();
        textTip.text = string.Format(STR_TIP, MINUTE_SUPPLY_MAX);
  
        RefreshBtn();
    }

    public void RefreshBtn()
    {
        var times = GameData.Dynamic.timesDoubleReward;
        // Counts 0 and 2 show the green button and claim without an ad. Any other count shows the
        // yellow button, which DoubleReward sends through a rewarded ad when KeyAd is set.
        if (times == 0|| times == 2)
        {
            btnFreeGreen.gameObject.SetActive(true);
            btnFreeYellow.gameObject.SetActive(false);
        }
        else
        {
            btnFreeGreen.gameObject.SetActive(false);
            btnFreeYellow.gameObject.SetActive(true);
        }
    }

    public override void AfterShow()
    {
        base.AfterShow();
        if (!gameObject.activeSelf)
        {
            return;
        }
        btnFreeGreen.onClick.AddListener(DoubleReward);
        btnFreeYellow.onClick.AddListener(DoubleReward);
    }

    public override void AfterHide()
    {
        base.AfterHide();
        Debug.Log("RemoveAllListeners");
        btnFreeGreen.onClick.RemoveAllListeners();
        btnFreeYellow.onClick.RemoveAllListeners();
    }

    public void SetTextTime(float sec)
    {
        // The bar fills 30/360 for each started 180 seconds: 400 s gives ceil(2.22) = 3, so the
        // fill is 0.25.
        int num = Mathf.CeilToInt(sec / 180);
        float oneban = (30 / 360f);
        imgBarFull.fillAmount = num * oneban;

        textTime.text = MathTool.GetStringTime(sec);
    }

    public void DoubleReward()
    {
        VoiceManager.Instance.PlayClick();
        var times = GameData.Dynamic.timesDoubleReward;
        if (times == 0 || times == 2)
        {
            DoubleRewardOK();
        }
        else
        {
            if (GameAwake.Instance.KeyAd)
            {
                AdControl.Instance.ShowRwAd("js_video", DoubleRewardOK);
            }
            else
            {
                DoubleRewardOK();
            }
        }
    }

    public void DoubleRewardOK()
    {
        GameData.Dynamic.timesDoubleReward++;
        GameData.Dynamic.SaveTimesDoubleReward();
        GameData.Dynamic.secDoubleReward += MINUTE_SUPPLY_MAX*60;
        GameData.Dynamic.SaveSecDoubleReward();
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.StartDoubleProduceGold(this);
        RefreshBtn();
    }
}
