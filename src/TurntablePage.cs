/*
 * Runs a prize wheel page. The first visit offers one free spin, and later spins sit behind a
 * rewarded ad when GameAwake.Instance.KeyAd is set. Each spin picks a prize index, the wheel
 * animates to it, and ChooseSelect turns it into a reward panel. The saved count
 * GameData.Dynamic.Turn goes up by one per finished spin, RefershUi lights one marker under can
 * per spin, and from five spins on the claim button becomes usable. Claiming through GetGift draws
 * another prize, sets the count back to zero and hides the markers. Buttons are switched off when
 * a spin starts and only OnTOver turns them back on, so one spin must finish before the next.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TurntablePage : BasePanel
{
    public Button adGetBtn;

    public RectTransform turntable;
    public Button turntableBtn;
    public Button btnBack;
    public Button btnBegin;
    public Button canBtn;

    public Text times;
    public GameObject can;
    /// <summary>
    /// Prize index 0 to 5, shared by the spin logic, the wheel animation and ChooseSelect;
    /// StartTurntable and GetGift overwrite it before each use.
    /// </summary>
    private int selectNum = 0;
    //剩余红包数据
    float hbCoin;
    int coinNum = 0;
    public Text lastTurntableText;
    public GameObject getTurntablePanle;

    public float bigHbNum;
    /// <summary>
    /// Last red packet amount, rounded to two decimals and at least 0.01, and also copied into
    /// GetMoneyPage.hbNum.
    /// </summary>
    public float hbNum;

    protected override void Awake()
    {
        base.Awake();
        //返回主界面
        btnBack.onClick.AddListener(() =>
        {
            VoiceManager.Instance.PlayClick();
            SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
        });
        //开始按钮
        btnBegin.onClick.AddListener(StartBtnOnClick);
        //点击领取转盘
        adGetBtn.onClick.AddListener(GetTurntable);
        //领取转盘奖励
        canBtn.onClick.AddListener(GetGift);
    }
    public override void OnEnter()
    {
        base.OnEnter();

        // Counters and the wheel's rotation are reset on every entry, so reopening the page shows
        // the wheel at rest.
        coinNum = 0;
        hbCoin = 0;
        InitPage();
        RefershUi();
        // On the first visit only the free-spin button is shown, and the early return leaves the
        // ad button's interactivity unchanged.
        if (GameData.Dynamic.firstTurnTable)
        {
            btnBegin.gameObject.SetActive(true);
            return;
        }
        btnBegin.gameObject.SetActive(false);
        // Turned on again at each later entry, because StartTurntable switches it off and only
        // OnTOver restores it.
        adGetBtn.interactable = true;
    }
    //初始化界面
    public void InitPage()
    {
        turntable.eulerAngles = Vector3.zero;
        // Turn is read only here, at entry, so this label is not rewritten after spins.
        lastTurntableText.text = "免费次数：（" + GameData.Dynamic.Turn + "/"
            + 3 + ")";
    }

    private void GetGift()
    {
        VoiceManager.Instance.PlayClick();
        // Integer Random.Range excludes the upper bound, so rand runs from 0 to 99 and each step
        // of the ladder below is one percent.
        int rand = Random.Range(0, 100);
        // With an HB balance below 99, the table leans toward packets: 0–39 gives 2, 40–79 gives
        // 3, 80–89 gives 1, 90–93 gives 5, 94–98 gives 0 and 99 gives 4.
        if (GameData.Dynamic.HB < 99)
        {
            if (rand < 40)
            {
                selectNum = 2;
            }
            else if (rand < 80)
            {
                selectNum = 3;
            }
            else if (rand < 90)
            {
                selectNum = 1;
            }
            else if (rand < 94)
            {
                selectNum = 5;
            }
            else if (rand < 99)
            {
                selectNum = 0;
            }
            else
            {
                selectNum = 4;
            }
        }
        else
        {
            // From 99 upward the ladder works out to 0–44 giving 1, 45–98 giving 5 and 99 giving
            // 0.
            if (rand < 0)
            {
                selectNum = 2;
            }
            else if (rand < 0)
            {
                selectNum = 3;
            }
            else if (rand < 45)
            {
                selectNum = 1;
            }else if (rand < 99)
            {
                selectNum = 5;
            }else if (rand < 100)
            {
                selectNum = 0;
            }
            else
            {
                selectNum = 4;
            }
        }
        // The prize is awarded at once without a wheel animation, then the count and markers are
        // reset so five more spins are needed before the next claim.
        ChooseSelect();
        GameData.Dynamic.Turn = 0;
        canBtn.interactable = false;
        for (int i = 0; i < can.transform.childCount; i++)
        {
            can.transform.GetChild(i).gameObject.SetActive(false);
        }
        // Matches the text RefershUi would show for a count of zero, since RefershUi leaves the
        // label alone when Turn is 0.
        times.text = "再抽" + (5).ToString() +"次可领奖";
    }
    public void StartBtnOnClick()
    {
        VoiceManager.Instance.PlayClick();
        // Spin type 1 always lands on prize 1.
        StartTurntable(1);
        // The flag is cleared and saved as soon as the spin starts, not when it ends.
        GameData.Dynamic.firstTurnTable = false;
        GameData.Dynamic.SaveFirstTurnTable();
    }
    public void OnDoubleClick()
    {
        
    }
    public void GetTurntable()
    {
        VoiceManager.Instance.PlayClick();
        // With KeyAd set, the spin starts from the ad call, which is handed GetTurntableOK as its
        // first callback; otherwise it starts at once.
        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.ShowRwAd("lucky_zp_video", GetTurntableOK, null, null);
        }else
        {
            GetTurntableOK();
        }
    }
    public void GetTurntableOK()
    {
        StartTurntable(2);
        // The claim button stays off during the spin, and OnTOver enables it again once Turn
        // reaches 5.
        canBtn.interactable = false;
    }
    public void StartTurntable(int num) 
    {
        hbCoin = 0;
        selectNum = 0;//根据随机数赋值数据
        // All entry buttons stay disabled until OnTOver, so a second spin or leaving the page
        // cannot overlap a running one.
        btnBack.interactable = false;
        btnBegin.interactable = false;
        adGetBtn.interactable = false;

        switch (num)
        {
            // The free first spin swaps the begin button for the ad button used by later spins.
            case 1:
                selectNum = 1;
                btnBegin.gameObject.SetActive(false);
                adGetBtn.gameObject.SetActive(true);
                break;
            // Uses the same percent thresholds as GetGift; below 99 HB, 0–39 gives 2, 40–79 gives
            // 3, 80–93 gives 1, 94–98 gives 0 and 99 gives 4.
            case 2:
                int rand = Random.Range(0, 100);
                if (GameData.Dynamic.HB < 99)
                {
                    if (rand < 40)
                    {
                        selectNum = 2;
                    }
                    else if (rand < 80)
                    {
                        selectNum = 3;
                    }
                    else if(rand < 90)
                    {
                        selectNum = 1;
                    }
                    else if (rand < 94)
                    {
                        selectNum = 1;
                    }
                    else if(rand < 99)
                    {
                        selectNum = 0;
                    }
                    else
                    {
                        selectNum = 4;
                    }
                }
                else 
                {
                    if (rand < 0)
                    {
                        selectNum = 2;
                    }
                    else if (rand < 0)
                    {
                        selectNum = 3;
                    }
                    else if(rand < 45)
                    {
                        selectNum = 1;
                    }
                    else if (rand < 99)
                    {
                        selectNum = 5;
                    }
                    else if(rand < 100)
                    {
                        selectNum = 0;
                    }
                    else
                    {
                        selectNum = 4;
                    }
                }
                break;
        }
        // StartTurn receives the chosen prize index so the wheel stops on it, and its completion
        // callback waits another 0.5 s before OnTOver.
        turntable.StartTurn(0, 2, true, selectNum, () =>
        {
            // Invoke looks the method up by its name string, so renaming OnTOver would break the
            // end of every spin.
            Invoke("OnTOver", 0.5f);
        });
    }
    public void OnTOver()
    {
        Debug.Log("OnTOver");
        // The prize is shown before Turn is incremented, so the spin that reaches the fifth count
        // shows its prize first and then unlocks claiming.
        ChooseSelect();
        GameData.Dynamic.Turn++;
        RefershUi();
        btnBack.interactable = true;
        btnBegin.interactable = true;
        adGetBtn.interactable = true;
        // Example: Turn going from 4 to 5 makes the claim button usable.
        canBtn.interactable = GameData.Dynamic.Turn >= 5 ? true : false;

    }
    #region 更新界面
    public void UpdataUI()
    {
        // The RandomHB result is rounded to cents, and anything that rounds below 0.01, such as
        // 0.004 becoming 0.00, is raised to 0.01.
        hbNum = (float)GameData.Dynamic.RandomHB();
        hbNum = (float)System.Math.Round(hbNum, 2);
        if (hbNum < 0.01f)
        {
            hbNum = 0.01f;
        }

        // Only the cash button is left visible on the money page for this reward.
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(true);

        // The amount goes into GetMoneyPage's static field before ChooseSelect pushes that page,
        // so the page can read it.
        GetMoneyPage.hbNum = hbNum;

        //更新微信数据
        WeChatContral.Instance.PushCoins(
                    (int)(hbNum * 10000),
                    GameData.Dynamic.LVCar,
                    callback =>
                    {

                    }
                    );

        // The WeChat push above receives the amount times 10000, truncated to int, so 0.35 becomes
        // 3500. Adding it to HB here can move the player past 99 and into the other prize table.
        GameData.Dynamic.HB += hbNum;
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("惊喜红包");
    }
    /// <summary>
    /// Same steps as UpdataUI; only the title passed to SetText differs.
    /// </summary>
    public void SuperBagUpdataUI()
    {
        hbNum = (float)GameData.Dynamic.RandomHB();
        hbNum = (float)System.Math.Round(hbNum, 2);
        if (hbNum < 0.01f)
        {
            hbNum = 0.01f;
        }
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(true);

        GetMoneyPage.hbNum = hbNum;

        //更新微信数据
        WeChatContral.Instance.PushCoins(
                    (int)(hbNum * 10000),
                    GameData.Dynamic.LVCar,
                    callback =>
                    {

                    }
                    );

        GameData.Dynamic.HB += hbNum;
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("超级红包");
    }
    public void DoubleButtonClick()
    {
    }
    #endregion

    public override void OnResume()
    {
        base.OnResume();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    /// <summary>
    /// Turns the prize index into a reward panel. 0, 4 and 5 open the award page with awardIndex 0,
    /// 1 and 2; 1 opens the money page as a super packet; 2 and 3 both open it as a surprise
    /// packet; any other value does nothing. The static fields are set before PushPanel so the
    /// pushed page can read them.
    /// </summary>
    private void ChooseSelect()
    {
        switch (selectNum)
        {
            case 0:
                GetAwardPage.awardIndex = 0;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETAWARD_PAGE);
                Debug.Log("四小时金币收益");
                break;
            case 1:
                SuperBagUpdataUI();
                GetMoneyPage.typeQuit = UIPanelType.TURNTABLE_PAGE;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
                Debug.Log("超级红包");
                break;
            case 2:
                UpdataUI();
                GetMoneyPage.typeQuit = UIPanelType.TURNTABLE_PAGE;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
                Debug.Log("惊喜红包1");
                break;
            case 3:
                UpdataUI();
                GetMoneyPage.typeQuit = UIPanelType.TURNTABLE_PAGE;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
                Debug.Log("惊喜红包2");
                break;
            case 4:
                GetAwardPage.awardIndex = 1;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETAWARD_PAGE);
                Debug.Log("一天金币收益");
                break;
            case 5:
                GetAwardPage.awardIndex = 2;
                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETAWARD_PAGE);
                Debug.Log("两倍收益加速");
                break;
        }
    }

    /// <summary>
    /// When Turn is 1 to 5, lights the first Turn markers under can; for example, Turn 3 lights
    /// children 0, 1 and 2 and asks for two more spins, so can needs at least five children. For 0
    /// or above 5, the markers and label are left as they are and only the claim button is updated.
    /// </summary>
    public void RefershUi()
    {
        if (GameData.Dynamic.Turn > 0 && GameData.Dynamic.Turn <= 5)
        {
            can.transform.GetChild(GameData.Dynamic.Turn - 1).gameObject.SetActive(true);
            for (int i = 0; i < GameData.Dynamic.Turn; i++)
            {
                can.transform.GetChild(i).gameObject.SetActive(true);
            }
            if (GameData.Dynamic.Turn >= 5)
            {
                times.text = "可领奖";
            }else
            {
                times.text = "再抽" + (5 - GameData.Dynamic.Turn).ToString() + "次可领奖";
            }
        }
        canBtn.interactable = GameData.Dynamic.Turn >= 5 ? true : false;
        Debug.Log(GameData.Dynamic.Turn);
    }
}
