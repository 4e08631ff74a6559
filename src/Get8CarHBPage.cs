/*
 * Panel that offers a cash red envelope. On entry the decline button is locked behind a
 * three-second countdown, shown both as a radial fill and as a number on its label. Claiming first
 * plays a rewarded ad when ads are enabled, or goes straight on otherwise. UpdateUI then rolls and
 * credits the amount, sets up GetMoneyPage's buttons, and that page is pushed with OPENHB_PAGE as
 * its return target. Declining clears the scene and returns to the start page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Get8CarHBPage : BasePanel
{
    private Text tipText;

    public Button ADBtn;
    public Button noThanksBtn;

    //红包数额
    public float hbNum = 0;

    //红包类型
    public Text MoneyType;

    /// <summary>
    /// Seconds left before the decline button unlocks. A tween drives it from 3 to 0 and
    /// TweenUpdate reads it, so OnEnter must reset it on every entry.
    /// </summary>
    private float secCountdown = 3;

    #region override



    protected override void Awake()
    {
        base.Awake();
        // Cached here because TweenUpdate and TweenCallBack rewrite this label on every frame of
        // the countdown.
        tipText = noThanksBtn.GetComponentInChildren<Text>();

        noThanksBtn.onClick.AddListener(Back2FP);
        ADBtn.onClick.AddListener(AD);
    }

    public override void OnEnter()
    {
        base.OnEnter();

        secCountdown = 3;
        noThanksBtn.interactable = false;
        noThanksBtn.GetComponent<Image>().fillAmount = 1;

        #region new
        // The fill tween and the counter tween both last three seconds and both call TweenUpdate
        // and TweenCallBack, so the label is written twice per frame and the button unlocks when
        // the first of them completes.
        noThanksBtn.GetComponent<Image>().DOFillAmount(0, 3).OnUpdate(TweenUpdate).OnComplete(TweenCallBack);
        DOTween.To(
            () => secCountdown,
            x => secCountdown = x,
            0,
            secCountdown
        ).SetUpdate(false)
        .OnUpdate(delegate () { TweenUpdate(); })
        .OnComplete(delegate () { TweenCallBack(); });
        #endregion
    }

    public void TweenUpdate()
    {
        // CeilToInt keeps showing 3 until the value falls to 2.0 (2.4 shows 3), so the label
        // counts 3, 2, 1 before the completion text replaces it.
        tipText.text = "" + Mathf.CeilToInt(secCountdown);
    }
    public void TweenCallBack()
    {
        tipText.text = "不了，谢谢";
        noThanksBtn.interactable = true;
    }

    public void AD()
    {
        VoiceManager.Instance.PlayClick();
        if (GameAwake.Instance.KeyAd)
        {
            Debug.Log("AD 8 Car");
            AdControl.Instance.ShowRwAd("eight_car_cash_video", ADOK);
        }
        else
        {
            ADOK();
        }
    }

    public void ADOK()
    {
        UpdateUI();
        // Set before the push so that GetMoneyPage's Back sends the player to the start page
        // instead of popping back here.
        GetMoneyPage.typeQuit = UIPanelType.OPENHB_PAGE;
        UIManager.Instance.PushPanel(UIPanelType.GETMONEY_PAGE, true);
    }

    public void Back2FP()
    {
        VoiceManager.Instance.PlayClick();
        if (GameAwake.Instance.KeyAd)
        {
            Back2FPOK();
        }
        else
        {
            Back2FPOK();
        }
    }

    public void Back2FPOK()
    {
        GameManager.Instance.ClearScene();
        UIManager.Instance.PushPanel(UIPanelType.START_PAGE, true);
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    #endregion

    #region init

    //红包UI
    public void UpdateUI()
    {
        // The amount is rounded to cents and floored at 0.01. For example, a roll of 0.004 rounds
        // to 0 and becomes 0.01.
        hbNum = (float)GameData.Dynamic.RandomHB();
        hbNum = (float)Math.Round(hbNum, 2);
        if (hbNum < 0.01)
        {
            hbNum = 0.01f;
        }

        GetMoneyPage.keyADRW = "eight_car_cash_double_video";
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(true);
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(false);
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);

        GetMoneyPage.hbNum = hbNum;
        // The amount is sent scaled by 10000 and truncated, so 0.37 becomes 3700. The callback's
        // result is ignored.
        WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (bool callback) => { });
        // Credited here, before GetMoneyPage opens, so the double button there only adds the extra
        // share on top.
        GameData.Dynamic.HB += hbNum;

        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("购车红包");
    }
    #endregion
}
