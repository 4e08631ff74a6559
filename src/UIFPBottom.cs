/*
 * Drives the bottom bar of the start page: the buy-car button, the ad-gold button, the store
 * button and the double-reward button. The level of the next car to buy is chosen by GameManager's
 * calculation type and saved. Its price comes from the synthesis table, rising with the number
 * already bought. Each frame, a change in gold triggers a new pick and a button refresh. When gold
 * is short, the car image gives way to the ad button. A purchase puts the car in a free cell,
 * moves the pick on, and may offer an upgrade page.
 */
using LitJson;
using System.Collections.Generic;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//开始界面底部
public class UIFPBottom : MonoBehaviour
{
    /// <summary>
    /// 1-based car level, used as sprCars[lvNextCar - 1] and tabSynthetize.data[lvNextCar - 1].
    /// </summary>
    public int lvNextCar;

    public int numSameCarBought;
    public int numSameCarBuyMax;
    public static string STR_SAME_CAR_BOUGHT = "{0}/{1}";

    public float priceNextCar;

    /// <summary>
    /// The gold value seen on the last check; GoldChangeUpdate compares against it.
    /// </summary>
    public BigInteger goldOri;




    public Button btnDoubleReward;

    public void ShowBoxDoubleReward()
    {
        VoiceManager.Instance.PlayClick();
        SingleMonoBehaviour<UIManager>.Instance.TFNarrow(btnDoubleReward.transform, 0.9f, 0.05f);
        SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.DOUBLEREWARD_PAGE);
        (SingleMonoBehaviour<UIManager>.Instance.FindPanle< UIFP>(UIPanelType.START_PAGE)).GetComponent<CanvasGroup>().interactable = true;
    }

    public Button btnBuyCar;
    public Button btnAD;
    public Button btnStore;

    public Image imgBtnBuyCar;
    public Image imgBtnBuyCarProgress;

    public TextMeshProUGUI textBtnBuy;
    public TextMeshProUGUI textSameCarBought;
    public TextMeshProUGUI textBtnDoubleReward;



    private void Start()
    {
        lvNextCar = GameData.Dynamic.lvNextCar;
        btnDoubleReward.onClick.AddListener(ShowBoxDoubleReward);
        btnBuyCar.onClick.AddListener(BuyCar);
        btnAD.onClick.AddListener(ADBuyGold);
        btnStore.onClick.AddListener(ShowStore);
        RefreshBtnBuyCar();
    }
    #region 双倍生产
    public Coroutine coroutineDoubleProduceGold;

    public void StartDoubleProduceGold(BoxDoubleReward box)
    {
        // Without remaining seconds nothing happens. With them, the bar fill and the stage effect
        // are refreshed on every call, but the coroutine is started only once.
        if (GameData.Dynamic.secDoubleReward <= 0) return;
        box.imgBarFull.fillAmount = GameData.Dynamic.secDoubleReward / 86400;
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).stage.ShowDoubleReward();
        if (null != coroutineDoubleProduceGold) return;
        coroutineDoubleProduceGold= CoroutineManager.Instance.StartCoroutineDoubleProduceGold(box, this);
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).SetDoubleReward(true);
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).SetGoldSpeed();
    }

    public int GetDoubleRewardRate()
    {
        // The multiplier that EffAddGold applies to gold gains: 2 while double-reward seconds
        // remain, otherwise 1.
        if (GameData.Dynamic.secDoubleReward <= 0) return 1;
        return 2;
    }

    public void StopDoubleReward()
    {
        SetDoubleRewardCountdown(0);
        // The reference is cleared so that a later StartDoubleProduceGold can start a new
        // coroutine.
        if (null !=coroutineDoubleProduceGold) CoroutineManager.Instance.MyStopCoroutine(coroutineDoubleProduceGold);
        coroutineDoubleProduceGold = null;

        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).SetDoubleReward(false);
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).SetGoldSpeed();
    }
    #endregion
    public void RefreshBtnBuyCar()
    {
        imgBtnBuyCar.sprite = sprCars[lvNextCar - 1];
        //获得下一个车的价格
        
        SetNextCarPrice();
        textBtnBuy.text = MathTool.ToFEString(priceNextCar);

        //显示广告按钮
        if ((BigInteger)priceNextCar > GameData.Dynamic.Gold)
        {
            btnAD.gameObject.SetActive(true);
            imgBtnBuyCar.gameObject.SetActive(false);
        }
        else
        {
            btnAD.gameObject.SetActive(false);
            imgBtnBuyCar.gameObject.SetActive(true);
        }
        SetBuyCarProgress();
    }

    public void GetNextCar()
    {
        switch (GameManager.Instance.TYPE_CALCULATION)
        {
            // Any other calculation type leaves lvNextCar as it is, and that value is still saved.
            case TypeCalculation.D: GetNextCarLVCalculation4(); break;
            case TypeCalculation.E: GetNextCarLVCalculation5(); break;
        }

        GameData.Dynamic.SaveNextCar(lvNextCar);
    }
    private void GetNextCarLVCalculation3(int min,int max)
    {
        lvNextCar = min;
        // Each pass overwrites lvNextCar, so only the last pair counts: for min 2 and max 4,
        // levels 3 and 4 are compared by price per gold output, and the cheaper one is chosen. If
        // min is not below max, the result is min.
        for (int lv = min; lv < max; lv++)
        {
            float cpLV = GetCarPrice(lv)
            / MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[lv - 1].output_gold_second);
            float cpLVNext = GetCarPrice(lv + 1)
            / MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[(lv - 1) + 1].output_gold_second);

            lvNextCar = cpLV < cpLVNext ? lv : lv + 1;
        }
    }

    private void GetNextCarLVCalculation4()
    {
        // This value is kept when nothing in the window below is affordable; for example, a
        // highest level of 10 gives 9.
        lvNextCar = GetLVStoreADBuyCar();
        //过滤掉前3辆
        if (GameData.Dynamic.LVCar <= 3)
        {
            lvNextCar = 1;
            return;
        }
        // The candidates are table indices from LVCar-4 to LVCar-2, which are car levels one
        // higher. With LVCar 10, that means indices 6 to 8, or levels 7 to 9, each kept only if
        // current gold covers its price.
        int lvB = Mathf.Max(0, GameData.Dynamic.LVCar - 4);
        int lvE = Mathf.Max(0, GameData.Dynamic.LVCar - 2);
        List<int> carUsable = new List<int>();
        for (int lv = lvB; lv < lvE + 1; lv++)
        {
            if ((float)GameData.Dynamic.Gold >= GetCarPrice(lv + 1)) carUsable.Add(lv);
        }
        
        if (carUsable.Count > 0)
        {
            lvNextCar = carUsable[0] + 1;
            // The starting best is the value at index carUsable[0], the car lvNextCar names.
            float goldMax = GetCostPerformance(carUsable[0]);
            foreach(int lv in carUsable)
            {
                float gold = GetCostPerformance(lv);
                // Only a strictly better value replaces the current best, so on a tie the lowest
                // level wins.
                if (gold > goldMax)
                {
                    goldMax = gold;
                    lvNextCar = lv + 1;
                }
            }
            
        }
    }

    private void GetNextCarLVCalculation5()
    {
        lvNextCar = Mathf.Max(1, GameData.Dynamic.LVCar - 6);
    }

    /// <summary>
    /// idx is 0-based. The result is gold output per second divided by gold_interval/100 times the
    /// price of level idx+1; a higher value means a better buy.
    /// </summary>
    public float GetCostPerformance(int idx)
    {
        float gold = MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[idx].output_gold_second);
        float interval = GameData.Static.tabSynthetize.data[idx].gold_interval / 100;
        float price = GetCarPrice(idx + 1);

        return gold / (interval * price);
    }

    public float GetCarPrice(int lv)
    {
        float pBase = MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[lv - 1].buy_gold);
        // The price grows exponentially with the number already bought: a base of 100 with
        // add_gold 1.1 after 2 purchases gives 100 × 1.21 = 121.
        float pAdd = Mathf.Pow(GameData.Static.tabSynthetize.data[lv - 1].add_gold, GameData.Dynamic.numsCarBuy[lv - 1]);
        return pBase * pAdd;
    }

    public int GetLVStoreADBuyCar()
    {
        // Levels 1–2 map to 1, levels 3–43 map to one below, and anything higher is capped at 43;
        // for example, 50 gives 43.
        if (GameData.Dynamic.LVCar <= 2) return 1;
        if (GameData.Dynamic.LVCar > 2 && GameData.Dynamic.LVCar <= 43)
            return GameData.Dynamic.LVCar - 1;
        return 43;
    }

    public void SetNextCarPrice()
    {
        priceNextCar = GetCarPrice(lvNextCar);
    }

    public void BuyCar()
    {
        SingleMonoBehaviour<UIManager>.Instance.TFNarrow(btnBuyCar.transform, 0.9f, 0.05f);
        // The price is recomputed before the checks. A full lot shows a tip, while too little gold
        // returns without any message.
        SetNextCarPrice();
        if (false == GameData.Dynamic.HaveVacancyCell())
        {
            SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show(EffTip.STR_FULL, Vector3.zero
            , (SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE)).transform);
            return;
        }


        if ((float)GameData.Dynamic.Gold < priceNextCar)
        {
            return;
        }
        VoiceManager.Instance.PlayClick();
        BuyCarOK(priceNextCar);
    }


    public void ADBuyCar()
    {
        if (false == GameData.Dynamic.HaveVacancyCell())
        {
            SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show(EffTip.STR_FULL, Vector3.zero
            , (SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE)).transform);
            return;
        }


        // Without the ad key the car is granted at once. In both paths the price passed is 0, so
        // the car is free, and the free-cell check comes first.
        if (GameAwake.Instance.KeyAd)
            AdControl.Instance.ShowRwAd(
                "gold_video",
                () =>
                {
                    BuyCarOK(0);
                },
                null, null);
        else BuyCarOK(0);
    }

    public void ADBuyGold()
    {
        if (GameAwake.Instance.KeyAd)
            AdControl.Instance.ShowRwAd(
                "gold_video",
                () =>
                {
                    BuyGoldOK();
                },
                null, null);
        else BuyGoldOK();
    }

    public void BuyCarOK(float price)
    {
        numSameCarBought++;
        if (GameData.Dynamic.keyNewPlayer == 2)
        {
            GameData.Dynamic.keyNewPlayer += 1;
            GameData.Dynamic.SaveNewPlayer();
        }

        VoiceManager.Instance.PlayClick();
        // The cell and the bought level are read before GetNextCar changes lvNextCar.
        int idxCell = GameData.Dynamic.GetVacancyCell();
        int buyCarLV = lvNextCar;
        // The price is truncated to a BigInteger before GameData deducts it.
        GameData.Dynamic.BuyCar(idxCell, lvNextCar, (BigInteger)price);
        GetNextCar();
        RefreshBtnBuyCar();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).ShowGuideBlendCar();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).sideBar.RefreshRedPointer();
        UICarParking uICarP=
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).parkingLot
        .cells[idxCell].GetComponentInChildren<UICarParking>();
        
        if(null!= uICarP)
         if (buyCarLV <GameData.Dynamic.LVCar-2 && Random.Range(0, 100) < 25)
        {
            BoxCarUpgrade.car =
                
                uICarP;
            SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.CARUPGRADE_PAGE);
        }
    }

    public void BuyGoldOK()
    {
        // The reward is five times the price of the car two levels below the highest owned, or of
        // the level-1 car while the highest is below 3.
        float gold = GetCarPrice(Mathf.Max(1, GameData.Dynamic.LVCar - 2))*5;
        // The fractional part of the reward is dropped by the BigInteger cast.
        GameData.Dynamic.Gold += (BigInteger)gold;
    }

    public void Buy8CarHBOK()
    {
        // Buys at priceNextCar as last computed, then resets the counter that SetBuyCarProgress
        // displays.
        BuyCarOK(priceNextCar);
        SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GET_8CARPAGE);
        numSameCarBought = 0;


    }

    public void ShowStore()
    {
        VoiceManager.Instance.PlayClick();
        SingleMonoBehaviour<UIManager>.Instance.TFNarrow(btnStore.transform, 0.9f, 0.05f);
        SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.STORE_PAGE);
        (SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE)).GetComponent<CanvasGroup>().interactable = true;
    }

    public UIAreaSell areaSell;
    public EffAutoDisable effSell;
    public void ShowEffSell()
    {
        // The effect field may be left unassigned, in which case nothing is shown.
        if (null == effSell) return;
        effSell.Show();
    }
    public List<Sprite> sprCars;
    public void SetBuyCarProgress()
    {
        // Shows text such as "3/8" and fills the bar to that fraction over 0.1 seconds.
        textSameCarBought.text = string.Format(STR_SAME_CAR_BOUGHT, numSameCarBought,numSameCarBuyMax);
        imgBtnBuyCarProgress.DOFillAmount((float)numSameCarBought / numSameCarBuyMax,0.1f);
    }

    public void SetDoubleRewardCountdown(int sec)
    {
        // A value of 0 restores the plain "X2" label. Other values show hours:minutes without
        // padding, so 3725 shows as "1:2".
        if (0 == sec)
        {
            textBtnDoubleReward.text = "X2";
            return;
        }
        int hour = sec / 3600;
        int min = sec % 3600 / 60;
        textBtnDoubleReward.text = hour+":"+min;
    }

    private void Update()
    {
        GoldChangeUpdate();
    }

    public void GoldChangeUpdate()
    {
        // goldOri starts at zero, so the first frame with nonzero gold also triggers a new pick
        // and a refresh.
        if (goldOri != GameData.Dynamic.Gold)
        {
            GetNextCar();
            RefreshBtnBuyCar();
            goldOri = GameData.Dynamic.Gold;
        }
    }
}
