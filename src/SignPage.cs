/*
 * Runs a seven-day sign-in panel. Init reads the saved day index, draws the claimed marks and the
 * current-day selector, and sets which day buttons can be clicked; signing is disabled if the last
 * sign-in date is today. Sign, SignDouble and every day button lead to a rewarded ad whose
 * callback, SignOK, advances and saves the day index and sign time. RefreshUI then rolls an HB
 * amount, hands it to GetMoneyPage and the panel is pushed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignPage : BasePanel {
  public int index;
  public float hbNum;
  public Button backBtn;
  public Button btnSign;
  public Button btnSignDouble;
  public List<Button> btnsSign;
  public List<Transform> tfsGet;
  public List<Transform> tfsSelecter;

  protected override void Awake() {
    base.Awake();
    backBtn.onClick.AddListener(Back);
    btnSign.onClick.AddListener(Sign);
    btnSignDouble.onClick.AddListener(SignDouble);
    foreach (Button btn in btnsSign) {
      btn.onClick.AddListener(Sign);
    }
  }

  public override void OnEnter() {
    base.OnEnter();
    Init();
  }

  public override void OnExit() {
    base.OnExit();
  }

  public override void OnPause() {
    base.OnPause();
  }

  public override void OnResume() {
    base.OnResume();
  }

  /// <summary>
  /// The index field is copied only here. SignOK changes the saved index but not this field, so
  /// ShowGet and RefreshUI still see the day that was just signed.
  /// </summary>
  public void Init() {
    index = GameData.Dynamic.indexSign;
    SetGet();
    SetSelecter();
    SetButton();
    btnSign.interactable = DateTime.Now.Date != GameData.Dynamic.timeLastSign.Date;
  }

  public void Back() {
    VoiceManager.Instance.PlayClick();
    SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
  }

  public void Sign() {
    // Only the Date parts are compared, so the guard allows one sign-in per local calendar day.
    if (DateTime.Now.Date == GameData.Dynamic.timeLastSign.Date) { return; }
    VoiceManager.Instance.PlayClick();

    //签到
    //广告 回掉 SignOK

    //签到统计
    if (GameData.Dynamic.UM.indexSignUM < GameData.Dynamic.indexSign) {
      GameData.Dynamic.UM.indexSignUM++;
      AdControl.Instance.RecordEvent("sign_in", GameData.Dynamic.UM.indexSignUM + "");
      GameData.Dynamic.UM.SaveIndexSignUM();
    }
    // Day state is saved only inside SignOK, which runs as this ad's callback.
    AdControl.Instance.ShowRwAd("qd_video", SignOK);
  }

  public void SignOK() {
    Debug.Log("第" + (GameData.Dynamic.indexSign + 1) + "天");
    tfsSelecter[GameData.Dynamic.indexSign].gameObject.SetActive(false);
    // Wraps after the seventh day: index 6 goes back to 0, and any other index adds one.
    GameData.Dynamic.indexSign = GameData.Dynamic.indexSign == 6 ? 0 : GameData.Dynamic.indexSign + 1;
    GameData.Dynamic.SaveIndexSign();
    GameData.Dynamic.timeLastSign = DateTime.Now;
    GameData.Dynamic.SaveTimeLastSign();
    ShowGet();
    RefreshUI();
    GetMoneyPage.typeQuit = UIPanelType.SIGN_PAGE;
    SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
    SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).sideBar.RefreshRedPointer();
    btnSign.interactable = DateTime.Now.Date != GameData.Dynamic.timeLastSign.Date;
  }

  public void SignDouble() {
    Sign();
  }

  public void SetSelecter() {
    if (DateTime.Now.Date == GameData.Dynamic.timeLastSign.Date) { return; }
    for (int i = 0; i < tfsSelecter.Count; i++) {
      tfsSelecter[i].gameObject.SetActive(i == index);
    }
  }

  public void SetGet() {
    for (int i = 0; i < tfsGet.Count; i++) {
      tfsGet[i].gameObject.SetActive(i < index);
    }
  }

  private void SetButton() {
    for (int i = 0; i < btnsSign.Count; i++) {
      btnsSign[i].interactable = i == index;
    }
  }

  public void ShowGet() {
    for (int i = 0; i < tfsGet.Count; i++) {
      tfsGet[i].gameObject.SetActive(i <= index);
    }
  }

  public void RefreshUI() {
    // Example: with index 6 (day seven, still held from Init) and a RandomHB of 1.0, the amount
    // falls between 1.5 and 2.5; on other days it falls between 0.5 and 1.5. The result is rounded
    // to two places and raised to at least 0.01.
    if (index == 6) {
      hbNum = UnityEngine.Random.Range(1.5f, 2.5f) * (float)GameData.Dynamic.RandomHB();
    } else {
      hbNum = UnityEngine.Random.Range(.5f, 1.5f) * (float)GameData.Dynamic.RandomHB();
    }
    hbNum = (float)Math.Round(hbNum, 2);
    if (hbNum < 0.01) { hbNum = 0.01f; }
    //签到者的Super屏蔽，Double显示
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(true);
    GetMoneyPage.hbNum = hbNum;
    // The reported amount is hbNum times 10000 cast to int, so 0.5 gives 5000.
    WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (callback) => { });
    GameData.Dynamic.HB += hbNum;
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("签到红包");
  }
}
