/*
 * Shows a task list and an achievement list on one horizontally scrolled view, with tab buttons
 * that slide between them and red dots that flag claimable rows. OnEnter rebuilds each row's
 * progress bar, text and claim button from GameData, then recomputes the red dots. Claiming marks
 * the row in GameData, saves it, and refreshes the rows and the start page. For HB rewards,
 * UpdateUI fills GetMoneyPage before that page is pushed. Odd task rows and all achievements first
 * go through a rewarded ad when GameAwake.Instance.KeyAd is set.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TaskPage : BasePanel {
  /// <summary>
  /// The format arguments are the title, the required count and the car level, in that order, as
  /// filled in by RefreshAchievement.
  /// </summary>
  public static string STR_INFO = "{0}\n<size=21>获得过至少{1}辆{2}级车</size>";
  /// <summary>
  /// Seconds the tab-switch scroll tween takes.
  /// </summary>
  public float secScrollRectMoveMax;
  public Button btnBack;
  public Button btnTask;
  public Button btnAchievement;
  public ScrollRect scrollRect;
  public GameObject goRedPointTask;
  public GameObject goRedPointAchievement;

  public List<GameObject> gosTask;
  public List<GameObject> gosAchievement;

  protected override void Awake() {
    base.Awake();
    btnBack.onClick.AddListener(Back);
    btnTask.onClick.AddListener(ShowTaskPanel);
    btnAchievement.onClick.AddListener(ShowAchievementPanel);
    // Passing i into SetTaskGot gives each listener its own copy. A lambda written inline here
    // would capture the single loop variable and see its final value.
    for (int i = 0; i < gosTask.Count; i++) {
      gosTask[i].transform.Find("Button").GetComponent<Button>().onClick.AddListener(SetTaskGot(i));
    }
    for (int i = 0; i < gosAchievement.Count; i++) {
      gosAchievement[i].transform.Find("Button").GetComponent<Button>().onClick.AddListener(SetAchievementGot(i));
    }
  }

  public UnityAction SetTaskGot(int index) {
    return new UnityAction(() => {
      // Even rows pay gold with no ad. Odd rows pay HB, behind a rewarded ad when ads are on.
      if (index % 2 == 0) {
        FinishTaskGold(index);
      } else {
        //广告
        if (GameAwake.Instance.KeyAd) {
          AdControl.Instance.ShowRwAd("rw_daliy_video", () => {
            FinishTaskHB(index);
          });
        } else {
          FinishTaskHB(index);
        }
      }
    });
  }
  public UnityAction SetAchievementGot(int index) {
    return new UnityAction(() => {
      //广告
      if (GameAwake.Instance.KeyAd) {
        AdControl.Instance.ShowRwAd("rw_ach", () => {
          FinishAchievement(index);
        });
      } else {
        FinishAchievement(index);
      }
    });
  }
  void Start() {

  }

  public override void OnEnter() {
    base.OnEnter();
    RefreshTask();
    RefreshAchievement();
    RefreshRedPoint();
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

  public void RefreshTask() {
    for (int i = 0; i < gosTask.Count; i++) {
      //x/5
      float fillAmount = Mathf.Clamp01(GameData.Dynamic.numBlendCar / 5f);
      var imgBarFull = gosTask[i].transform.Find("ImageBar").Find("ImageFull").GetComponent<Image>();
      imgBarFull.fillAmount = fillAmount;
      imgBarFull.transform.Find("Text (TMP)").GetComponent<TMPro.TextMeshProUGUI>().text = string.Format("{0}/{1}", GameData.Dynamic.numBlendCar, 5);
      gosTask[i].transform.Find("Button").GetComponent<Button>().interactable = GameData.Dynamic.numBlendCar >= 5;
      // Claimed rows hide their button and move to the end of the sibling order, so they list
      // after unclaimed ones. keysTask needs an entry for every row index.
      gosTask[i].transform.Find("Button").gameObject.SetActive(!GameData.Dynamic.keysTask[i]);
      if (GameData.Dynamic.keysTask[i]) {
        gosTask[i].transform.SetAsLastSibling();
      }
    }
  }

  public void RefreshAchievement() {
    for (int i = 0; i < gosAchievement.Count; i++) {
      string title = GameData.Static.tabAchievement.data[i].title;
      int num = GameData.Static.tabAchievement.data[i].num;
      int lv = GameData.Static.tabAchievement.data[i].lv;
      // lv is 1-based into numsCar, and progress is capped at num. For example, num 10, lv 3 and
      // 14 cars of level 3 give x = 10, a fill of 1, the text "10/10" and an enabled button.
      int x = Mathf.Min(GameData.Dynamic.numsCar[lv - 1], num);
      float fillAmount = Mathf.Clamp01((float)x / num);
      gosAchievement[i].transform.Find("TextInfo").GetComponent<TMPro.TextMeshProUGUI>().
        text = string.Format(STR_INFO, title, num, lv);
      var imgBarFull = gosAchievement[i].transform.Find("ImageBar").Find("ImageFull").GetComponent<Image>();
      imgBarFull.fillAmount = fillAmount;
      imgBarFull.transform.Find("Text (TMP)").GetComponent<TMPro.TextMeshProUGUI>().text = string.Format("{0}/{1}", x, num);
      gosAchievement[i].transform.Find("Button").GetComponent<Button>().interactable = x >= num;
      gosAchievement[i].transform.Find("Button").gameObject.SetActive(!GameData.Dynamic.keysAchievement[i]);
      if (GameData.Dynamic.keysAchievement[i]) {
        gosAchievement[i].transform.SetAsLastSibling();
      }
    }
  }

  public void RefreshRedPoint() {
    bool keyFind = false;
    //任务
    foreach (GameObject go in gosTask) {
      if (go.transform.Find("Button").gameObject.activeSelf &&
        go.transform.Find("Button").GetComponent<Button>().interactable) {
        keyFind = true;
        break;
      }
    }
    // A tab's dot shows only when one of its rows has a visible, enabled button and the tab button
    // itself is enabled. The tab currently on screen has its button disabled, so its dot stays
    // off.
    goRedPointTask.SetActive(keyFind && btnTask.interactable);
    //成就
    keyFind = false;
    foreach (GameObject go in gosAchievement) {
      if (go.transform.Find("Button").gameObject.activeSelf &&
        go.transform.Find("Button").GetComponent<Button>().interactable) {
        keyFind = true;
        break;
      }
    }
    goRedPointAchievement.SetActive(keyFind && btnAchievement.interactable);
  }

  public void Back() {
    VoiceManager.Instance.PlayClick();
    SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
  }

  public void ShowTaskPanel() {
    VoiceManager.Instance.PlayClick();
    // Disabling the pressed tab first blocks repeat presses during the tween and hides its red dot
    // on the next refresh.
    btnTask.interactable = false;
    scrollRect.DOHorizontalNormalizedPos(0, secScrollRectMoveMax)
      .OnComplete(() => {
        // After the tween, the pressed tab is drawn on top, the other tab is enabled again, and
        // the position is snapped to the exact end.
        btnTask.transform.SetAsLastSibling();
        btnAchievement.interactable = true;
        scrollRect.horizontalNormalizedPosition = 0;
        RefreshRedPoint();
      });
  }

  public void ShowAchievementPanel() {
    VoiceManager.Instance.PlayClick();
    btnAchievement.interactable = false;
    scrollRect.DOHorizontalNormalizedPos(1, secScrollRectMoveMax)
      .OnComplete(() => {
        btnAchievement.transform.SetAsLastSibling();
        btnTask.interactable = true;
        scrollRect.horizontalNormalizedPosition = 1;
        RefreshRedPoint();
      });
  }

  /// <summary>
  /// Pays a fixed 20000 gold, then refreshes the start page's totals, its side bar dot and its
  /// buy-car button.
  /// </summary>
  public void FinishTaskGold(int idx) {
    VoiceManager.Instance.PlayClick();
    GameData.Dynamic.Gold += 20000;
    GameData.Dynamic.keysTask[idx] = true;
    GameData.Dynamic.SaveKeysTask();
    RefreshTask();
    SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).sideBar.RefreshRedPointer();
    SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.RefreshBtnBuyCar();

    Coins_Flower.Instance.PlayCoinAni();
  }

  public void FinishTaskHB(int idx) {
    VoiceManager.Instance.PlayClick();
    GameData.Dynamic.keysTask[idx] = true;
    GameData.Dynamic.SaveKeysTask();
    RefreshTask();
    RefreshRedPoint();
    SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).sideBar.RefreshRedPointer();
    // UpdateUI runs before PushPanel so that GetMoneyPage's amount, buttons and title are set when
    // it opens. typeQuit and keyADRW are statics left for GetMoneyPage.
    UpdateUI("任务");
    //弹出红包页面
    GetMoneyPage.typeQuit = UIPanelType.TASK_PAGE;
    GetMoneyPage.keyADRW = "rw_daliy_video";
    SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
  }

  public void FinishAchievement(int idx) {
    VoiceManager.Instance.PlayClick();
    GameData.Dynamic.keysAchievement[idx] = true;
    GameData.Dynamic.SaveKeysAchievement();
    RefreshAchievement();
    RefreshRedPoint();
    SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).sideBar.RefreshRedPointer();
    UpdateUI("成就");
    //弹出领取成功弹窗
    GetMoneyPage.typeQuit = UIPanelType.TASK_PAGE;
    Debug.Log("4");
    GetMoneyPage.keyADRW = "rw_ach";
    SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
  }

  public void UpdateUI(string name) {
    // This amount is not rounded, only raised to at least 0.01. It is stored on GetMoneyPage,
    // reported times 10000 as an int, and added to the HB balance.
    float hbNum = (float)GameData.Dynamic.RandomHB();
    if (hbNum < 0.01) { hbNum = 0.01f; }
    //普通红包的Super屏蔽，Double显示，Cash屏蔽
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(true);
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(false);
    GetMoneyPage.hbNum = hbNum;
    WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (callback) => { });
    GameData.Dynamic.HB += hbNum;
    SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText(name + "红包");
  }
}
