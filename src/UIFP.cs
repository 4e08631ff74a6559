/*
 * Drives the start panel. Awake wires the buttons and initialises the stage. Start opens the
 * double-reward box, then the offline or sign box, and subscribes labels to observable money
 * values. OnEnter refreshes the gold, level, speed, parking lot and car stage from
 * GameData.Dynamic. Update polls Escape, runs an idle timer for the start-button hand hint, and on
 * its second frame shows the new-player guide step that matches the saved Level and keyNewPlayer.
 * The red-bag rain button is gated by a once-per-second coroutine counting hbyTime down.
 */
using DG.Tweening;
using System;
using System.Collections;

using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UIFP : BasePanel
{
    /// <summary>
    /// Format strings for SetLevel and SetGoldSpeed; {0} receives the level number or the formatted
    /// gold-per-second value.
    /// </summary>
    public static string STR_BTN_START_TEXT_CN = "第{0}关";
    public static string STR_GOLD_SPEED_TEXT_CN = "{0}/秒";

    /// <summary>
    /// Copied from GameData.Dynamic.IndexCar in OnEnter and passed to stage.RefreshStage to pick
    /// the visible car model.
    /// </summary>
    public static int indexCar;

    public Button hbRainBtn;
    public Button turntableBtn;
    public Button cashBtn;
    public Button btnStartGame;
    public Button btnShareBonus;
    public Image imgExpFull;

    public GameObject goMaskGuide;
    public GameObject goImgHandBtnStart;
    public GameObject goImgHandBtnBuyCar;
    public GameObject goImgHandBlendCar;
    public GameObject goTextHandBlendCar;
    public GameObject goDoubleProduceGold;
    public GameObject goEffDoubleReward;

    public GameObject goShareBonusTip;

    public Transform tfDragCarSeat;
    public RectTransform rtfAssets;
    public RectTransform rtfImageCarStage;

    public TextMeshProUGUI textLevel;
    public TextMeshProUGUI textLVPlayer;
    public TextMeshProUGUI textGold;
    public TextMeshProUGUI textGoldAddSpeed;
    public TextMeshProUGUI textHBRainCountdown;
    public TextMeshProUGUI money;
    public TextMeshProUGUI textShareBonusTip;

    public TextMeshProUGUI mGameMoney;

    public UIStage stage;
    public UIParkingLot parkingLot;
    public UIFPBottom bottom;
    public UISideBar sideBar;

    /// <summary>
    /// Frame counter used by Update so the guide checks run exactly once, on the second Update.
    /// </summary>
    public int keyShowGuide = 0;
    public int numBlendCar = 0;
    /// <summary>
    /// Setting this to numBlendCarBack or more resets it to 0 and opens the red-bag page as
    /// TypeHB.BlendCar. For example, with numBlendCarBack = 5, assigning 5 opens the page and
    /// leaves the count at 0.
    /// </summary>
    public int NumBlendCar
    {
        get => numBlendCar;
        set
        {
            numBlendCar = value;

            //每次合成几辆车给一个红包
            if (numBlendCar >= numBlendCarBack)
            {
                numBlendCar = 0;
                Debug.Log("每次合成五辆车给一个红包");
                OpenHBPage.type = TypeHB.BlendCar;
                UIManager.Instance.PushPanel(UIPanelType.OPENHB_PAGE);
            }
        }
    }
    public int numBlendCarBack;
    /// <summary>
    /// Idle countdown in seconds; 0 means "reload from secTip2PlayMax on the next touch-free
    /// frame".
    /// </summary>
    public float secTip2Play = 0;
    public float secTip2PlayMax;

    //Tick RedBag
    public int hbyTime;
    public int hbyTimeMax;


    #region override function
    /// <summary>
    /// stage.Init locates the CarsModel object that RefreshStage iterates, so it has to run before
    /// RefreshUI reaches the stage.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // init stage manager
        stage.Init();

        btnStartGame.onClick.AddListener(ClickBtnStart);
        hbRainBtn.onClick.AddListener(ClickBtnHBRain);
        turntableBtn.onClick.AddListener(ClickBtnTurntable);
        cashBtn.onClick.AddListener(ClickBtnCash);
    }

    /// <summary>
    /// Order matters: the double-reward box is pushed first, and the offline or sign box goes on
    /// top of it.
    /// </summary>
    private void Start()
    {
        StartDoubleReward();
        ShowBoxOffLine();
        if (GameData.Dynamic.UM.keyFristEnterGameLoading)
        {
            AdControl.Instance.RecordEvent("FristEnterGameLoading", "1");
            GameData.Dynamic.UM.keyFristEnterGameLoading = false;
            GameData.Dynamic.UM.SaveKeyFristEnterGameLoading();
        }
        textHBRainCountdown.text = "可开启";
        Coins_Flower.Instance.Init();

        GameShareRedInfoSender.TodayAllEarn.Subscribe(value =>
        {
            Debug.LogError(">>>>" + value);
            money.text = value + "元";
        });
        money.transform.parent.GetButton().onClick.AddListener(() =>
        {
            ShareBonusSystemPanelMgr.Instance.ShowPanel(ShareBonusPanelType.Main);
        });
        GameShare_Data.Instance.NextGetShareBonusDisLevel2.Subscribe(value =>
        {
            Debug.LogError(">>>>" + value);
            // A negative value clears the tip text instead of showing a level count.
            if (value < 0)
            {
                textShareBonusTip.text = null;
                return;
            }
            textShareBonusTip.text = $"再闯{value}关获得分红跑车";
        });

        GameData.Dynamic.GameHB.Subscribe(value =>
        {
            mGameMoney.text = value.GetFloat(2) + $"元";
        });
    }

    /// <summary>
    /// Each entry restarts HBRainTime; if hbyTime is already 0 the coroutine ends at once, leaving
    /// the button as it was.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        VoiceManager.Instance.PlayFPBGM();
        indexCar = GameData.Dynamic.IndexCar;
        sideBar.RefreshRedPointer();
        RefreshUI();
        ShowGuideBtnBuyCar();
        StartCoroutine(HBRainTime());
        // The banner is hidden while this panel is showing and restored in OnExit, in both cases
        // only when KeyAd is set.
        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.HideBanner();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        ClearEff();

        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.ShowBanner("banner");
        }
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

    #region private function
    public void ShowBoxOffLine()
    {
        // 10 * 60 * 60 = 36000, that is ten hours if secOffLine counts seconds. The offline box
        // takes precedence, and the sign box is considered only when this check fails and
        // newRedBag is false.
        if (GameData.Dynamic.secOffLine > 10 * 60 * 60)
        {
            UIManager.Instance.PushPanel(UIPanelType.OFFLINE_PAGE);
            UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).GetComponent<CanvasGroup>().interactable = true;
        }
        else if (!GameData.Dynamic.newRedBag)
        {
            // Only the day of year is compared, not the year.
            if (DateTime.Now.DayOfYear != GameData.Dynamic.timeLastSign.DayOfYear)
            {
                UIManager.Instance.PushPanel(UIPanelType.SIGN_PAGE);
            }
        }
    }


    /// <summary>
    /// The panel is pushed so FindPanle can return it and hand it to bottom.StartDoubleProduceGold,
    /// then it is hidden with HideQuick.
    /// </summary>
    public void StartDoubleReward()
    {
        UIManager.Instance.PushPanel(UIPanelType.DOUBLEREWARD_PAGE);
        var doubleReward = UIManager.Instance.FindPanle<BoxDoubleReward>(UIPanelType.DOUBLEREWARD_PAGE);
        bottom.StartDoubleProduceGold(doubleReward);
        doubleReward.HideQuick();
    }

    public void RefreshUI()
    {
        SetGold();
        SetLevel();
        SetGoldSpeed();
        parkingLot.RefreshCells();
        stage.RefreshStage(indexCar);
        SetMoney();
    }
    public void SetMoney()
    {

    }

    public void SetGold()
    {
        textGold.text = MathTool.ToFEString((float)GameData.Dynamic.Gold);
    }

    public void SetLevel()
    {
        textLevel.text = string.Format(STR_BTN_START_TEXT_CN, GameData.Dynamic.Level);
    }

    public void SetDoubleReward(bool b)
    {
        goDoubleProduceGold.SetActive(b);
        goEffDoubleReward.SetActive(b);
    }
    /// <summary>
    /// Sums the gold per second of every parking cell, then applies the double-reward multiplier
    /// from bottom.
    /// </summary>
    public void SetGoldSpeed()
    {
        float goldSpeed = 0;

        for (int i = 0; i < GameData.Dynamic.cells.Count; i++)
        {
            // Cell values are used as 1-based rows of tabSynthetize. Values of 0 or below, 100 or
            // above, or above the table's row count are skipped.
            if (GameData.Dynamic.cells[i] > 0 && GameData.Dynamic.cells[i] < 100
                && GameData.Static.tabSynthetize.data.Count >= GameData.Dynamic.cells[i])
            {
                var gold = MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[GameData.Dynamic.cells[i] - 1].output_gold);
                // gold_interval is divided by 1000f, so a cell yielding 50 gold with interval 2000
                // gives delta 2 and adds 25 per second.
                var delta = GameData.Static.tabSynthetize.data[GameData.Dynamic.cells[i] - 1].gold_interval / 1000f;

                goldSpeed += (gold / delta);
            }
        }

        // Applied to the total, so a rate of 2 turns 25 per second into 50.
        goldSpeed *= bottom.GetDoubleRewardRate();

        textGoldAddSpeed.text = string.Format(STR_GOLD_SPEED_TEXT_CN, MathTool.ToFEString(goldSpeed));
    }

    public void ClickBtnStart()
    {
        VoiceManager.Instance.PlayClick();
        UIManager.Instance.TFNarrow(btnStartGame.transform, 0.9f, 0.05f);

        SetBtnStartGuideHand(false);
        // keyNewPlayer 1 is the first guide step: the click opens the guide box of type First
        // instead of loading the game.
        if (GameData.Dynamic.keyNewPlayer == 1)
        {
            UIManager.Instance.PushPanel(UIPanelType.GUIDE_PAGE, false);
            UIManager.Instance.FindPanle<BoxGuide>(UIPanelType.GUIDE_PAGE).type = BoxGuide.Type.First;
        }
        else
        {
            StartGame();
        }

    }

    public void StartGame()
    {
        UIManager.Instance.PushPanel(UIPanelType.GAME_PAGE,true);
        GameManager.Instance.LoadScene();
    }
    /// <summary>
    /// With ads enabled, HBRain is passed as the rewarded-ad callback; otherwise it runs straight
    /// away.
    /// </summary>
    public void ClickBtnHBRain()
    {
        if (GameAwake.Instance.KeyAd)
            AdControl.Instance.ShowRwAd("hby_video", HBRain, null, null);
        else
            HBRain();
    }
    /// <summary>
    /// Restarts the countdown. The coroutine disables the button only after its first one-second
    /// wait, so the button stays clickable during that first second.
    /// </summary>
    public void HBRain()
    {
        UIManager.Instance.TFNarrow(hbRainBtn.transform, 0.9f, 0.05f);
        VoiceManager.Instance.PlayClick();
        UIManager.Instance.PushPanel(UIPanelType.HBRAIN_PAGE);
        GetComponent<CanvasGroup>().interactable = true;
        hbyTime = hbyTimeMax;
        StartCoroutine(HBRainTime());
    }
    public void ClickBtnTurntable()
    {
        UIManager.Instance.TFNarrow(turntableBtn.transform, 0.9f, 0.05f);
        VoiceManager.Instance.PlayClick();
        UIManager.Instance.PushPanel(UIPanelType.TURNTABLE_PAGE);
    }
    public void ClickBtnCash()
    {
        UIManager.Instance.TFNarrow(cashBtn.transform, 0.9f, 0.05f);
        VoiceManager.Instance.PlayClick();
        CashPage.typeQuit = UIPanelType.START_PAGE;
        UIManager.Instance.PushPanel(UIPanelType.CASH_PAGE);
        Debug.Log("点击提现按钮");
    }

    public void SetBtnStartGuideHand(bool b)
    {
        goImgHandBtnStart.SetActive(b);
    }

    /// <summary>
    /// Guide steps are keyed by Level and keyNewPlayer: 1 at level 1 is the start button, 2 at
    /// level 2 is buying a car, 3 at level 2 is merging, and -1 means the guide is done.
    /// </summary>
    public void ShowGuideBtnStart()
    {
        if (GameData.Dynamic.Level != 1) return;
        if (GameData.Dynamic.keyNewPlayer != 1) return;
        goMaskGuide.SetActive(true);
        SetBtnStartGuideHand(true);
        // childCount - 1 - 4 puts the button fifth from the end among its siblings (index 5 of 10
        // children), and tfDragCarSeat then goes last so it draws on top.
        btnStartGame.transform.SetSiblingIndex(btnStartGame.transform.parent.childCount - 1 - 4);
        tfDragCarSeat.SetAsLastSibling();
    }
    public void ShowGuideBtnBuyCar()
    {
        if (GameData.Dynamic.Level != 2) return;
        if (GameData.Dynamic.keyNewPlayer != 2) return;
        goMaskGuide.SetActive(true);
        // Both indices are computed from btnStartGame's parent's child count, whichever object is
        // being moved.
        goMaskGuide.transform.SetSiblingIndex(btnStartGame.transform.parent.childCount - 1 - 4);
        bottom.btnBuyCar.transform.SetSiblingIndex(btnStartGame.transform.parent.childCount - 1 - 4);
        tfDragCarSeat.SetAsLastSibling();
        SetBtnStartGuideHand(false);
        goImgHandBtnBuyCar.SetActive(true);
    }
    public void ShowGuideBlendCar()
    {
        if (GameData.Dynamic.Level != 2) return;
        if (GameData.Dynamic.keyNewPlayer != 3) return;
        goMaskGuide.SetActive(true);
        goMaskGuide.transform.SetSiblingIndex(btnStartGame.transform.parent.childCount - 1 - 4);
        parkingLot.transform.SetSiblingIndex(btnStartGame.transform.parent.childCount - 1 - 4);
        tfDragCarSeat.SetAsLastSibling();
        goImgHandBtnBuyCar.SetActive(false);
        goImgHandBlendCar.SetActive(true);
        goTextHandBlendCar.SetActive(true);
        goImgHandBlendCar.transform.position = parkingLot.cells[0].transform.position;
        // The hand moves from cell 0 to cell 1 over 0.5 s and back, looping forever (-1 with
        // Yoyo). This needs at least two parking cells.
        goImgHandBlendCar.transform.DOMove(parkingLot.cells[1].transform.position, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
    /// <summary>
    /// Runs only at level 2 while the guide is unfinished (keyNewPlayer &gt;= 0). Saving -1 makes
    /// every guide check above return early from then on.
    /// </summary>
    public void FinishAllGuide()
    {
        if (GameData.Dynamic.Level != 2) return;
        if (GameData.Dynamic.keyNewPlayer < 0) return;
        goMaskGuide.SetActive(false);
        goImgHandBlendCar.SetActive(false);
        goTextHandBlendCar.SetActive(false);
        GameData.Dynamic.keyNewPlayer = -1;
        GameData.Dynamic.SaveNewPlayer();
        GameData.Dynamic.UnlockAllCell();
        RefreshUI();
        // Reveals the side-bar show button, which UISideBar.Start keeps hidden until keyNewPlayer
        // is negative.
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).sideBar.btnShow.gameObject.SetActive(true);
    }

    public void ClearEff()
    {
        bottom.effSell.Hide();
    }

    public void LiuHaiScreenFitter()
    {
        // Integer division: 2340 / 1080 is 2, so the screen qualifies; 1920 / 1080 is 1, so it
        // does not. Each call shifts the three rects another 60 units down.
        if (Screen.height / Screen.width >= 2)
        {
            Debug.Log("我是刘海屏！");
            rtfImageCarStage.anchoredPosition += new Vector2(0, -60);
            rtfAssets.anchoredPosition += new Vector2(0, -60);
            stage.GetComponent<RectTransform>().anchoredPosition += new Vector2(0, -60);
        }
    }

    private void Update()
    {
        InputUpdate();
        Tip2PlayUpdate();

        // keyShowGuide goes 1, 2, 3 and then stops changing. The three guide calls gate
        // themselves, so at most one of them acts.
        if (keyShowGuide < 3)
        {
            keyShowGuide += 1;
            if (keyShowGuide == 2)
            {
                ShowGuideBtnStart();
                ShowGuideBtnBuyCar();
                ShowGuideBlendCar();
            }
        }
    }

    /// <summary>
    /// With no touches, the timer counts down from secTip2PlayMax and shows the start-button hand
    /// when it would pass zero; it then reloads but the hand stays up. Any touch zeroes the timer
    /// and hides the hand. With a maximum of 5, the hand appears after 5 s without a touch.
    /// </summary>
    public void Tip2PlayUpdate()
    {
        if (Input.touches.Length == 0)
        {
            if (secTip2Play == 0) secTip2Play = secTip2PlayMax;
            if (secTip2Play > 0)
            {
                if (secTip2Play > Time.deltaTime)
                {
                    secTip2Play -= Time.deltaTime;
                }
                else
                {
                    secTip2Play = 0;
                    SetBtnStartGuideHand(true);
                }
            }
        }
        else
        {
            secTip2Play = 0;
            SetBtnStartGuideHand(false);
        }
    }


    public void InputUpdate()
    {
        // Escape first closes an open share-bonus panel; otherwise it toggles the quit box.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ShareBonusSystemPanelMgr.Instance.IsShowPanel)
            {
                ShareBonusSystemPanelMgr.Instance.HideShowingPanel();
            }
            else
            {
                // The quit box's Frame scale tells its state: zero means hidden, so it is pushed;
                // one means shown, so it is hidden. Any other scale, as during an animation, is
                // ignored.
                if (UIManager.Instance.FindPanle<BoxQuit>(UIPanelType.QUIT_PAGE).Frame.localScale == Vector3.zero)
                {
                    UIManager.Instance.PushPanel(UIPanelType.QUIT_PAGE);
                }
                else if (UIManager.Instance.FindPanle<BoxQuit>(UIPanelType.QUIT_PAGE).Frame.localScale == Vector3.one)
                {
                    UIManager.Instance.FindPanle<BoxQuit>(UIPanelType.QUIT_PAGE).Hide();
                }
            }
        }
    }

    /// <summary>
    /// Ticks once per second until hbyTime reaches 0, then re-enables the button and restores the
    /// "可开启" label.
    /// </summary>
    IEnumerator HBRainTime()
    {
        while (hbyTime > 0)
        {
            yield return new WaitForSeconds(1f);
            hbyTime -= 1;
            if (hbyTime <= 0)
            {
                hbRainBtn.interactable = true;
                textHBRainCountdown.text = "可开启";
            }
            else
            {
                hbRainBtn.interactable = false;
                // Minutes and seconds, each two digits: 125 seconds shows as "02:05".
                textHBRainCountdown.text = (hbyTime / 60).ToString("00") + ":" + (hbyTime % 60).ToString("00");
            }
        }
    }
    #endregion
}
