/*
 * Red envelope opening panel for four sources, selected by the static type: new player, parking
 * cell, level win and car merge. OnEnter shows the title image whose index equals the type and,
 * for every type except new player, locks the decline button for three seconds. Opening calls
 * SetUI, which either grants the fixed new-player amount or rolls a random one, credits it and
 * sets up GetMoneyPage; that page is then pushed with a return target chosen by type. Declining
 * shows an interstitial ad when ads are on, then leaves by a route that depends on type.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class OpenHBPage : BasePanel
{
    /// <summary>
    /// Set by the caller before pushing. Its numeric value must match the order of imgsTitle.
    /// </summary>
    public static TypeHB type;
    public float secCountdown = 3;

    //红包数额
    public float hbNum = 0;

    //拆红包的按钮
    public TextMeshProUGUI textBtnN;
    public Button ADBtn;
    public Button noThanksBtn;
    /// <summary>
    /// Indexed by the numeric value of type, so the title at index 2 is shown for the type whose
    /// value is 2.
    /// </summary>
    public List<Image> imgsTitle;

    #region override

    protected override void Awake()
    {
        base.Awake();
        ADBtn.onClick.AddListener(AD);
        noThanksBtn.onClick.AddListener(Back);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        for (int i = 0; i < imgsTitle.Count; i++)
        {
            imgsTitle[i].gameObject.SetActive(i == (int)type);
        }

        switch (type)
        {
            case TypeHB.NewPlayer:
                // New players get no decline button at all.
                noThanksBtn.gameObject.SetActive(false);
                ADBtn.transform.GetChild(0).gameObject.SetActive(true);
                CashPage.indexNum = 1;
                break;
            case TypeHB.Cell:
            case TypeHB.Win:
            case TypeHB.BlendCar:
                CashPage.indexNum = 0;
                noThanksBtn.gameObject.SetActive(true);
                ADBtn.transform.GetChild(0).gameObject.SetActive(false);
                secCountdown = 3;
                noThanksBtn.interactable = false;
                noThanksBtn.GetComponent<Image>().fillAmount = 0;

                DOTween.To(
                    () => secCountdown,
                    x => secCountdown = x,
                    0,
                    secCountdown
                ).SetUpdate(false)
                .OnUpdate(delegate() { TweenUpdate(); }).OnComplete( delegate () { TweenCallBack();} );
                break;
            default:
                break;
        }
    }

    public void TweenUpdate()
    {
        // Clears the label during the countdown, so the button stays blank until TweenCallBack
        // sets its text.
        textBtnN.text = "";
    }
    public void TweenCallBack()
    {
        textBtnN.text = "不了，谢谢";
        noThanksBtn.interactable = true;
    }

    public void AD()
    {
        VoiceManager.Instance.PlayClick();
        if (GameAwake.Instance.KeyAd)
        {
            // While the new-player envelope is pending, the reward is granted without a rewarded
            // ad.
            if (GameData.Dynamic.newRedBag)
            {
                ADOK();
            }
            else
            {
                AdControl.Instance.ShowRwAd("level_up_hb_video", ADOK);
            }
        }
        else
        {
            ADOK();
        }
    }

    public void ADOK()
    {
        SetUI();
        switch (type)
        {
            case TypeHB.BlendCar:
                // Merge envelopes leave GetMoneyPage with a plain pop; every other type goes to
                // the start page.
                GetMoneyPage.typeQuit = UIPanelType.NONE_PAGE;
                break;
            default:
                GetMoneyPage.typeQuit = UIPanelType.OPENHB_PAGE;
                break;
        }
        UIManager.Instance.PushPanel(UIPanelType.GETMONEY_PAGE, true);
    }
    public void Back()
    {
        VoiceManager.Instance.PlayClick();
        if (GameAwake.Instance.KeyAd)
        {
            // BackOK is passed as both callbacks, so it runs whichever of them the ad calls.
            AdControl.Instance.ShowIntAd("new_car", BackOK, BackOK);
        }
        else
        {
            BackOK();
        }
    }

    public void BackOK()
    {
        switch (type)
        {
            case TypeHB.Win:
                GameManager.Instance.ClearScene();
                // A win clears the scene, then goes to the start page when the stack holds at most
                // one panel, since there is nothing below to return to.
                if(UIManager.Instance.mPanelStack.Count <= 1)
                    UIManager.Instance.PushPanel(UIPanelType.START_PAGE, true);
                else
                    UIManager.Instance.BackToLastPanel();
                break;
            case TypeHB.NewPlayer:
            case TypeHB.Cell:
            case TypeHB.BlendCar:
                UIManager.Instance.BackToLastPanel();
                break;
            default:
                break;
        }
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
    public void SetUI()
    {
        if (GameData.Dynamic.newRedBag)
        {
            // The new-player envelope is a fixed 66.66 and offers no doubling, only the cash
            // button.
            hbNum = (float)(66.66);
            GetMoneyPage.hbNum = hbNum;
            GameData.Dynamic.HB += hbNum;

            UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("新人红包");
            //设置红包界面的按钮
            UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(false);
            UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(true);

        }
        else
        {
            hbNum = (float)GameData.Dynamic.RandomHB();
            hbNum = (float)Math.Round(hbNum, 2);
            // Rounded to cents and floored at 0.01, so 0.003 becomes 0.01.
            hbNum = Mathf.Max(0.01f, hbNum);

            GetMoneyPage.hbNum = hbNum;
            GameData.Dynamic.HB += hbNum;

            GetMoneyPage.keyADRW = "level_up_hb_double_video";
            switch (type)
            {
                case TypeHB.BlendCar:
                    UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("合成红包");
                    break;
                case TypeHB.Cell:
                    UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("车位红包");
                    break;
                case TypeHB.Win:
                    UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("过关红包");
                    break;
            }

            //设置红包界面的按钮
            UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(true);
            UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(false);
        }
        // The super bag button stays hidden for both kinds of envelope.
        UIManager.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
        // Reported scaled by 10000 and truncated, so 66.66 gives 666600.
        WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (bool callback) => { });
    }
    #endregion
}
