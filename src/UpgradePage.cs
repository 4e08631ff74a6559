/*
 * Level-up reward box. It plays an interstitial ad on hide. From its button, it plays a rewarded
 * ad before GetRewardOK rolls an HB amount, fills GetMoneyPage and pushes that page. When ads are
 * not enabled, GetRewardOK runs straight away.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePage : Box {
  public Button btnGetReward;
  public TextMeshProUGUI textLV;

  public float hbNum;

  public override void OnStart() {
    base.OnStart();
    btnGetReward.onClick.AddListener(GetReward);
  }

  public override void OnEnter() {
    base.OnEnter();
  }

  public override void AfterShow() {
    base.AfterShow();
  }
  public override void AfterHide() {
    base.AfterHide();
    if (GameAwake.Instance.KeyAd) {
      AdControl.Instance.ShowIntAd("person_level_up");
    }
  }

  public void GetReward() {
    //V渠道观看视频后才判定成功
    //广告请求成功后进红包页面
    if (GameAwake.Instance.KeyAd) {
      AdControl.Instance.ShowRwAd("person_level_up_cash_video", GetRewardOK);
    } else {
      GetRewardOK();
    }
  }
  public void GetRewardOK() {
    UpdateUI();
    // These statics are set before PushPanel so GetMoneyPage opens with this quit target and ad
    // key.
    GetMoneyPage.typeQuit = UIPanelType.NONE_PAGE;
    //V红包页添加断窗播放
    GetMoneyPage.keyADRW = "person_level_up_cash_double_video";
    SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
  }
  public void UpdateUI() {
    // Uses the same roll as the new-car box: RandomHB is rounded to two places and raised to at
    // least 0.01, then reported times 10000 as an int and added to HB before the title is set.
    hbNum = (float)GameData.Dynamic.RandomHB();
    hbNum = (float)Math.Round(hbNum, 2);
    if (hbNum < 0.01) { hbNum = 0.01f; }
    //普通红包的Super屏蔽，Double显示，Cash屏蔽
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(true);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(false);
    GetMoneyPage.hbNum = hbNum;
    WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (callback) => { });
    GameData.Dynamic.HB += hbNum;
    Debug.Log("升级红包余额" + GameData.Dynamic.HB);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("升级红包");
  }
}
