/*
 * Runs the car shop panel, where each child row under tfContent sells one car level, either for
 * gold or through a rewarded ad. OnStart must run before any click, because it wires each row's
 * two buttons to BuyCar and ADBuyCar. RefreshCarItem redraws every row from the player's level
 * LVCar, their gold and the active TypeCalculation, choosing between a greyed image, the buy
 * button, the ad button and the lock. GetPrice raises a level's table price by how many of that
 * level have been bought. Both purchase paths end in BuyCarOK, which places the car in a free cell
 * and then redraws this list and the start page. Rows rely on a fixed child order: 1 image, 2 buy
 * button, 3 ad button, 4 lock.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using TMPro;
using System.Numerics;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// 商店
/// </summary>
public class BoxStore : Box
{
    /// <summary>
    /// Assigned to a row's image to show a car as unavailable; setting the material back to null
    /// restores the image's default look.
    /// </summary>
    public Material materialBlackWhite;
    public Transform tfContent;
    public ScrollRect scrollRect;
    /// <summary>
    /// Index 0 is the buy sprite used when gold covers the price and index 1 the one used when it
    /// does not, so at least two entries are required.
    /// </summary>
    public List<Sprite> sprBtnBuy;

    public override void OnStart()
    {
        base.OnStart();

        // Row i sells car level i + 1; child 2 holds the gold button and child 3 the ad button.
        for (int i = 0; i < tfContent.childCount; i++)
        {
            Transform tfBtn = tfContent.GetChild(i).GetChild(2);
            Transform tfADBtn = tfContent.GetChild(i).GetChild(3);

            Button btn = tfBtn.GetComponentInChildren<Button>(true);
            Button ADbtn = tfADBtn.GetComponentInChildren<Button>(true);


            // The level goes through a factory method so each delegate captures its own copy; a
            // lambda over the shared for-loop variable would see its final value.
            btn.onClick.AddListener(SetBuyID(i + 1, btn));
            ADbtn.onClick.AddListener(SetADBuyID(i + 1, ADbtn));
        }
    }

    public override void OnEnter()
    {
        base.OnEnter();

        // Redrawn on every entry so prices and row states reflect gold and purchases made since
        // the last visit.
        RefreshCarItem();

    }

    public override void OnExit()
    {
        base.OnExit();
    }

    UnityAction SetBuyID(int i, Button b)
    {
        return delegate ()
        {
            BuyCar(i, b);
        };
    }

    UnityAction SetADBuyID(int i, Button b)
    {
        return delegate ()
        {
            ADBuyCar(i, b);
        };
    }

    public override void AfterShow()
    {
        base.AfterShow();

        // Scrolls back to the top of the list each time the panel finishes showing.
        scrollRect.verticalNormalizedPosition = 1.0f;

    }

    // 刷新CarItem
    public void RefreshCarItem()
    {
        for (int i = 0; i < tfContent.childCount; i++)
        {
            Transform tfImage = tfContent.GetChild(i).GetChild(1);
            Transform tfBtn = tfContent.GetChild(i).GetChild(2);
            Transform tfADBtn = tfContent.GetChild(i).GetChild(3);
            Transform tfLock = tfContent.GetChild(i).GetChild(4);

            TMP_Text t2 = tfBtn.GetComponentInChildren<TextMeshProUGUI>(true);
            // Price text is refreshed for every row, whatever the branches below decide to show.
            t2.text = MathTool.ToFEString((float)GetPrice(i + 1));

            // Only modes D and E change row states; in any other mode only the price text is
            // updated.
            switch (GameManager.Instance.TYPE_CALCULATION)
            {
                // In mode D, from LVCar 3 to 43 a window of levels below LVCar is buyable; for
                // example, LVCar = 10 makes rows 0–3 grey, rows 4–7 (levels 5–8) buy, row 8 (level
                // 9) ad, and rows 9 and up grey.
                case TypeCalculation.D:

                    // 自己的等级小于等于2时的显示状态
                    if (GameData.Dynamic.LVCar <= 2)
                    {
                        // 是1级车
                        if (i == 0)
                        {
                            tfImage.GetComponent<Image>().material = null;

                            tfBtn.gameObject.SetActive(true);
                            // Sprite 0 shows when gold covers the current price and sprite 1
                            // otherwise; this code leaves the button clickable either way, and
                            // BuyCar turns away the shortfall.
                            tfBtn.GetComponent<Image>().sprite = GameData.Dynamic.Gold >= GetPrice(i + 1) ? sprBtnBuy[0] : sprBtnBuy[1];
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                        // 不是1级车
                        else
                        {
                            tfImage.GetComponent<Image>().material = materialBlackWhite;

                            tfBtn.gameObject.SetActive(false);
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                    }
                    else if (GameData.Dynamic.LVCar > 2 && GameData.Dynamic.LVCar <= 43)
                    {

                        // 自己等级-5级前的车（就是-5级及以前，并没到自己等级的车）
                        if (i < GameData.Dynamic.LVCar - 5 - 1)
                        {
                            tfImage.GetComponent<Image>().material = materialBlackWhite;

                            tfBtn.gameObject.SetActive(false);
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                        else if (i < GameData.Dynamic.LVCar - 1 - 1)   // 自己等级-1级前的车
                        {
                            tfImage.GetComponent<Image>().material = null;

                            tfBtn.gameObject.SetActive(true);
                            tfBtn.GetComponent<Image>().sprite = GameData.Dynamic.Gold >= GetPrice(i + 1) ? sprBtnBuy[0] : sprBtnBuy[1];
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                        else if (i == GameData.Dynamic.LVCar - 1 - 1)   // 自己等级-1级车
                        {
                            tfImage.GetComponent<Image>().material = null;

                            tfBtn.gameObject.SetActive(false);
                            tfADBtn.gameObject.SetActive(true);
                            tfLock.gameObject.SetActive(false);
                        }
                        // 自己等级+
                        else
                        {
                            tfImage.GetComponent<Image>().material = materialBlackWhite;

                            tfBtn.gameObject.SetActive(false);
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        // 43级前车都点亮，只显示购买
                        if (i < 42)
                        {
                            tfImage.GetComponent<Image>().material = null;

                            tfBtn.gameObject.SetActive(true);
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                        // 43级车只显示看广告按钮
                        else if (i == 42)
                        {
                            tfImage.GetComponent<Image>().material = null;

                            tfBtn.gameObject.SetActive(false);
                            tfADBtn.gameObject.SetActive(true);
                            tfLock.gameObject.SetActive(false);
                        }
                        else
                        {
                            // Rows past index 42 always show the lock, and the image is lit while
                            // the row's level is at most LVCar; for example, LVCar = 45 lights
                            // rows 43 and 44.
                            tfBtn.gameObject.SetActive(false);
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(true);

                            // 小于自己等级车的状态为点亮
                            if (i <= GameData.Dynamic.LVCar - 1)
                                tfImage.GetComponent<Image>().material = null;
                            else
                                tfImage.GetComponent<Image>().material = materialBlackWhite;
                        }
                    }

                    break;
                // In mode E, from LVCar 8 up every level below LVCar - 5 is buyable; for example,
                // LVCar = 10 gives rows 0–3 (levels 1–4) a buy button and greys the rest. No
                // branch in this mode shows the ad button.
                case TypeCalculation.E:

                    if (GameData.Dynamic.LVCar <= 7)
                    {
                        // 是1级车
                        if (i == 0)
                        {
                            tfImage.GetComponent<Image>().material = null;

                            tfBtn.gameObject.SetActive(true);
                            tfBtn.GetComponent<Image>().sprite = GameData.Dynamic.Gold >= GetPrice(i + 1) ? sprBtnBuy[0] : sprBtnBuy[1];
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                        // 不是1级车
                        else
                        {
                            tfImage.GetComponent<Image>().material = materialBlackWhite;

                            tfBtn.gameObject.SetActive(false);
                            tfADBtn.gameObject.SetActive(false);
                            tfLock.gameObject.SetActive(false);
                        }
                    }
                    else if (i < GameData.Dynamic.LVCar - 6)
                    {
                        tfImage.GetComponent<Image>().material = null;

                        tfBtn.gameObject.SetActive(true);
                        tfBtn.GetComponent<Image>().sprite = GameData.Dynamic.Gold >= GetPrice(i + 1) ? sprBtnBuy[0] : sprBtnBuy[1];
                        tfADBtn.gameObject.SetActive(false);
                        tfLock.gameObject.SetActive(false);
                    }
                    else
                    {
                        tfImage.GetComponent<Image>().material = materialBlackWhite;

                        tfBtn.gameObject.SetActive(false);
                        tfADBtn.gameObject.SetActive(false);
                        tfLock.gameObject.SetActive(false);
                    }

                    break;
            }

        }
    }

    /// <summary>
    /// lv is 1-based; the price is buy_gold converted by MathTool.ToFEfloat, times add_gold raised
    /// to the count already bought, computed in float and truncated; for example, buy_gold 100 with
    /// add_gold 2 bought twice gives 100 × 4 = 400.
    /// </summary>
    public BigInteger GetPrice(int lv)
    {
        float _price = MathTool.ToFEfloat(GameData.Static.tabSynthetize.data[lv - 1].buy_gold);
        float _add = Mathf.Pow(GameData.Static.tabSynthetize.data[lv - 1].add_gold, GameData.Dynamic.numsCarBuy[lv - 1]);
        return (BigInteger)(_price * _add);
    }

    public void BuyCar(int lv, Button b)
    {
        VoiceManager.Instance.PlayClick();
        SingleMonoBehaviour<UIManager>.Instance.TFNarrow(b.transform, 0.9f, 0.05f);

        // Gold is checked before space, so a player short of gold with a full board sees the fail
        // tip rather than the full tip.
        if (GameData.Dynamic.Gold < GetPrice(lv))
        {

            SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show(EffTip.STR_FAIL, Vector3.zero, this.transform);

            return;
        }

        if (GameData.Dynamic.HaveVacancyCell() == false)
        {
            SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show(EffTip.STR_FULL, Vector3.zero, this.transform);
            return;
        }

        // The price is computed again here and passed on as the amount for this purchase.
        BuyCarOK(lv, GetPrice(lv));
    }

    public void ADBuyCar(int lv, Button b)
    {
        VoiceManager.Instance.PlayClick();
        SingleMonoBehaviour<UIManager>.Instance.TFNarrow(b.transform, 0.9f, 0.05f);

        // The ad path checks only for a free cell, since it passes a price of 0.
        if (GameData.Dynamic.HaveVacancyCell() == false)
        {
            SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show(EffTip.STR_FULL, Vector3.zero, this.transform);
            return;
        }

        // With KeyAd set, the car is granted only inside the rewarded-ad callback, so nothing
        // happens unless ShowRwAd invokes it; otherwise the car is given straight away.
        if (GameAwake.Instance.KeyAd)
        {
            AdControl.Instance.ShowRwAd("shop_car_video", () =>
            {
                BuyCarOK(lv, 0);
            });

            Debug.Log("ADBuyCar 1");
        }
        else
        {
            BuyCarOK(lv, 0);

            Debug.Log("ADBuyCar 2");
        }
    }

    /// <summary>
    /// Shared end of both purchase paths: the first free cell, the level and the price (0 from the
    /// ad path) go to GameData.Dynamic.BuyCar.
    /// </summary>
    public void BuyCarOK(int lv, BigInteger price)
    {
        Debug.Log("BuyCarOK");
        SpawnPoolManager.Instance.GetEffTip().GetComponent<EffTip>().Show(EffTip.STR_SCU, Vector3.zero, this.transform);

        GameData.Dynamic.BuyCar(GameData.Dynamic.GetVacancyCell(), lv, price);

        // Both this list and the start page are redrawn afterwards, because prices depend on
        // numsCarBuy and button sprites depend on gold.
        RefreshCarItem();

        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).RefreshUI();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).bottom.RefreshBtnBuyCar();
    }
}
