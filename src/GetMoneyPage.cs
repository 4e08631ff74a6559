/*
 * Result page that shows a red envelope amount set by the panel that opened it and lets the player
 * raise that amount. Before pushing this page, the caller puts the amount in the static hbNum, the
 * ad key in keyADRW and the return target in typeQuit, sets which buttons are visible, and calls
 * SetText; the first share is already credited by then. The double and super bag buttons each
 * credit further shares, after a rewarded ad when ads are on, and then swap themselves for the
 * cash button. Back routes by typeQuit, clears the scene, re-enables all three buttons and resets
 * typeQuit.
 */
using System.Numerics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class GetMoneyPage : BasePanel
{
    public Button cashBtn;
    public Button doubleBtn;
    public Button superBagBtn;
    public Button exitBtn;

    public TextMeshProUGUI textType;
    public TextMeshProUGUI textMoney;
    public TextMeshProUGUI textBalance;

    /// <summary>
    /// Static so the opening panel can set it before this page is pushed. Every credit made on this
    /// page is a multiple of it.
    /// </summary>
    public static float hbNum = 0;
    /// <summary>
    /// Rewarded-ad placement used by the double button, chosen by the panel that opened this page.
    /// </summary>
    public static string keyADRW = "";

    //这个变量用于记录，上个界面是DT？OpenHB？NONE？
    public static UIPanelType typeQuit = UIPanelType.NONE_PAGE;

    #region Init
    protected override void Awake()
    {
        base.Awake();
        exitBtn.onClick.AddListener(Back);
        doubleBtn.onClick.AddListener(GetDoubleMoney);
        superBagBtn.onClick.AddListener(ADGetSuperMoney);
        cashBtn.onClick.AddListener(OpenCashPanel);
    }

    void Start()
    {
    }

    void Update()
    {

    }
    #endregion

    #region btn
    private void GetDoubleMoney()
    {
        if (GameAwake.Instance.KeyAd)
        {
            Debug.Log("GetMoneyPage GetDoubleMoney " + keyADRW);
            AdControl.Instance.ShowRwAd(keyADRW, GetDoubleMoneyOK);
        }
        else
        {
            GetDoubleMoneyOK();
        }
    }
    public void GetDoubleMoneyOK()
    {
        // Shows twice the amount but credits one more share, because the first share was credited
        // when the envelope opened. For example, 0.50 shows +1.00 and adds 0.50.
        textMoney.text = "+" + (hbNum * 2).ToString("f2") + "<size=44>元</size>";
        GameData.Dynamic.HB += hbNum;
        
        // Reported scaled by 10000, the same way as the opening credit.
        WeChatContral.Instance.PushCoins((int)(hbNum * 10000), GameData.Dynamic.LVCar, (bool callback) => { });
        textBalance.text = "余额：" + GameData.Dynamic.HB.ToString("f2") + "元";

        UIManager.Instance.TFNarrow(doubleBtn.transform);
        // Hidden after one use so the doubling can't be claimed twice on one visit. Back turns it
        // on again.
        doubleBtn.gameObject.SetActive(false);
        cashBtn.gameObject.SetActive(true);
    }

    private void ADGetSuperMoney()
    {
        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.ShowRwAd("awj_hb_video", GetSuperMoney);
        }
        else
        {
            GetSuperMoney();
        }
    }
    private void GetSuperMoney()
    {
        // Shows four times the amount, and credits three more shares, because the first share was
        // added when the envelope opened.
        textMoney.text = "+" + (hbNum * 4).ToString("f2") + "<size=44>元</size>";
        WeChatContral.Instance.PushCoins((int)(hbNum * 3 * 10000), GameData.Dynamic.LVCar, (bool callback) => { });
        GameData.Dynamic.HB += hbNum * 3;

        textBalance.text = "余额：" + GameData.Dynamic.HB.ToString("f2") + "元";
        UIManager.Instance.TFNarrow(superBagBtn.transform);
        superBagBtn.gameObject.SetActive(false);
        cashBtn.gameObject.SetActive(true);
    }

    //隐藏自己，打开提现界面
    private void OpenCashPanel()
    {
        GameData.Dynamic.newRedBag = false;//表示领取了新红包
        GameData.Dynamic.SaveNewRedBag();
 
        // Passes the return target on so the cash page can route back the same way.
        CashPage.typeQuit = typeQuit;
        UIManager.Instance.TFNarrow(cashBtn.transform.transform);
        UIManager.Instance.PushPanel(UIPanelType.CASH_PAGE, true);
    }

    private void Back()
    {
        // NONE_PAGE and unlisted values pop back to the previous panel. OPENHB_PAGE and LOSE_PAGE
        // go to the start page instead; LOSE_PAGE also stops all timers.
        switch (typeQuit)
        {
            case UIPanelType.NONE_PAGE:
                    UIManager.Instance.BackToLastPanel();
                break;
            case UIPanelType.OPENHB_PAGE:
                    GameData.Dynamic.newRedBag = false;//表示领取了新红包
                    GameData.Dynamic.SaveNewRedBag();

                    typeQuit = UIPanelType.START_PAGE;
                    UIManager.Instance.PushPanel(typeQuit, true);
                break;
            case UIPanelType.LOSE_PAGE:
                    TimerManager.Instance.ReMoveAllTimer();
                    typeQuit = UIPanelType.START_PAGE;
                    UIManager.Instance.PushPanel(typeQuit, true);
                break;
            default:
                    UIManager.Instance.BackToLastPanel();
                break;
        }
        // Runs on every path, after the navigation call.
        GameManager.Instance.ClearScene();
        VoiceManager.Instance.PlayClick();
        cashBtn.gameObject.SetActive(true);
        doubleBtn.gameObject.SetActive(true);
        superBagBtn.gameObject.SetActive(true);

        // Reset so that an opener that doesn't set typeQuit gets the plain pop-back.
        typeQuit = UIPanelType.NONE_PAGE;
        UIManager.Instance.TFNarrow(exitBtn.transform);
        UIManager.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
    }
    #endregion

    #region data
    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    /// <summary>
    /// Must be called after hbNum is set, because it formats that value. The balance shown already
    /// includes the amount.
    /// </summary>
    public void SetText(string strtype)//金额先设置再界面释放添加
    {
        textType.text = strtype;
        textMoney.text = "+" + hbNum.ToString("f2") + "<size=44>元</size>";
        textBalance.text = GameData.Dynamic.HB.ToString("f2") + "元";
    }
    #endregion
}
