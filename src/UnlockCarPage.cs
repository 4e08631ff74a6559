/*
 * Pops up the newly unlocked car box. The caller sets the static lvCar, OnEnter shows that car's
 * sprite with the close button hidden, and AfterShow runs a countdown that reveals the close
 * button when it ends. The HB button plays a rewarded ad when ads are on, then GetRewardOK rolls
 * an HB amount into GetMoneyPage and pushes that page. Closing the box plays an interstitial ad
 * when ads are on.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockCarPage : Box {
  public static int lvCar;

  public bool keyWatchAD;
  public float secCountdown;
  public float secCountdownMax;
  public Text textCountdown;
  public Image imgCar;
  public Image imgCountdown;
  public Button btnHB;
  public List<Sprite> sprCars;

  public float hbNum;

  public override void OnStart() {
    base.OnStart();
    btnHB.onClick.AddListener(GetReward);
  }

  public override void OnEnter() {
    base.OnEnter();
    keyWatchAD = false;
    // lvCar is 1-based: level 1 uses sprCars[0].
    imgCar.sprite = sprCars[lvCar - 1];
    btnClose.gameObject.SetActive(false);
    imgCountdown.gameObject.SetActive(true);
    imgCountdown.fillAmount = 1;
  }

  public override void AfterShow() {
    base.AfterShow();
    secCountdown = secCountdownMax;
    // The ring drains over a fixed 3 seconds, while the number counts down over secCountdownMax
    // seconds. For example, 2.3 seconds left shows "3". SetUpdate(false) ties the count to scaled
    // time.
    imgCountdown.DOFillAmount(0, 3);
    DOTween.To(() => secCountdown, (x) => secCountdown = x, 0, secCountdown)
      .SetUpdate(false).OnUpdate(() => {
        textCountdown.text = Mathf.CeilToInt(secCountdown).ToString();
      }).OnComplete(() => {
        btnClose.gameObject.SetActive(true);
        imgCountdown.gameObject.SetActive(false);
      });
  }
  public override void AfterHide() {
    base.AfterHide();
    if (GameAwake.Instance.KeyAd) {
      AdControl.Instance.ShowIntAd("new_car");
    }
  }

  public void GetReward() {
    //广告请求成功后进红包页面
    if (GameAwake.Instance.KeyAd) {
      AdControl.Instance.ShowRwAd("new_car_cash_video", GetRewardOK);
    } else {
      GetRewardOK();
    }
  }

  public void GetRewardOK() {
    keyWatchAD = true;
    UpdateUI();
    // NONE_PAGE and the double-video key are statics set before PushPanel so GetMoneyPage opens
    // with them.
    GetMoneyPage.typeQuit = UIPanelType.NONE_PAGE;
    GetMoneyPage.keyADRW = "new_car_cash_double_video";
    SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
  }

  public void UpdateUI() {
    hbNum = (float)GameData.Dynamic.RandomHB();
    // Rounded to two places and then raised to at least 0.01, so 0.004 becomes 0.01. The amount is
    // reported times 10000 as an int and added to HB.
    hbNum = (float)Math.Round(hbNum, 2);
    if (hbNum < 0.01) { hbNum = 0.01f; }
    //普通红包的Super屏蔽，Double显示，Cash屏蔽
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(true);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(false);
    GetMoneyPage.hbNum = hbNum;
    WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (callback) => { });
    GameData.Dynamic.HB += hbNum;
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("新车红包");
  }
}
