/*
 * A gift box sitting on one parking cell, in one of three kinds whose enum values match codes
 * stored in GameData.Dynamic.cells. Show sets the sprite and slides the box to local Y 0, and when
 * the slide ends the auto-open countdown starts. Update opens the box when that countdown runs
 * out, except for red packets, which wait for a click. Opening an airdrop box writes a car level
 * into the cell. A production box turns into a red packet in place. A red packet clears the cell
 * and pushes the open-red-packet page.
 */
using BayatGames.SaveGamePro;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GiftBox : MonoBehaviour
{
    /// <summary>
    /// The numeric values double as cell codes. Airdrop writes 100 and Change2HongBao writes 300.
    /// </summary>
    public enum Type
    {
        Airdrop = 100,//天降礼物
        Production = 200,//车厂奖励
        HongBao = 300,//红包
    }

    public Type type;
    public int indexCell;
    public float secShowMax;
    public float secHideMax;
    /// <summary>
    /// secAutoOpen counts down in OpenUpdate, and 0 means no countdown is running. ShowFinish
    /// reloads it from secAutoOpenMax.
    /// </summary>
    public float secAutoOpen;
    public float secAutoOpenMax;

    public float hbNum;//红包，可提现

    public Button btn;
    public DOTweenAnimation animationDT;
    public List<Sprite> sprs;

    private void Start()
    {
        btn.onClick.AddListener(OpenManual);
    }

    public void Show(int idx, Type t)
    {
        indexCell = idx;
        type = t;
        switch (type)
        {
            case Type.Airdrop:
                btn.image.sprite = sprs[0];
                break;
            case Type.Production:
                btn.image.sprite = sprs[1];
                break;
            case Type.HongBao:
                // For a red packet, the looping animation is killed and its scale reset. The
                // sprite is then shown at native size, and the button moves to y -120 while
                // keeping its x.
                animationDT.transform.localScale = Vector3.one;
                animationDT.DOKill();
                btn.image.sprite = sprs[2];
                btn.transform.GetComponent<Image>().SetNativeSize();
                btn.GetComponent<RectTransform>().anchoredPosition = new Vector2(btn.GetComponent<RectTransform>().anchoredPosition.x, -120);
                break;
            default:
                break;
        }

        // The auto-open timer starts only when the slide completes. A click during the slide opens
        // the box while the timer is still 0.
        transform.DOLocalMoveY(0, secShowMax).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            ShowFinish();
        });
    }

    public void ShowFinish()
    {
        secAutoOpen = secAutoOpenMax;
    }

    public void Hide()
    {
        Destroy(gameObject);
    }

    public void OpenManual()
    {
        // The timer is cleared first so OpenUpdate cannot call Open a second time before Destroy
        // takes effect at the end of the frame.
        secAutoOpen = 0;
        Open();
    }

    public void Open()//点击红包图标，打开红包界面
    {
        Debug.Log("Open " + type);
        VoiceManager.Instance.PlayClick();
        if (GameAwake.Instance.KeyAd == true)
        {
            if (type == Type.HongBao)
            {
                // With ads on, a red packet lowers numCellHB by one and saves it while the count
                // is positive; at zero or below it opens without any change. OpenOK runs on every
                // path, and with ads off the counter is left alone.
                if (GameData.Dynamic.numCellHB <= 0)
                {
                    OpenOK();
                }
                else
                {
                    GameData.Dynamic.numCellHB = GameData.Dynamic.numCellHB - 1;
                    GameData.Dynamic.SaveNumCellHB();
                    OpenOK();
                }
            }
            else
            {
                OpenOK();
            }
        }
        else
        {
            OpenOK();
        }
    }

    public void OpenOK()
    {
        int lv = 1;

        switch (type)
        {
            case Type.Airdrop://天降礼物
                // Development builds use LVCar clamped to 1–50. Other builds use LVCar - 1 clamped
                // to 1–42: LVCar 10 gives 9, 1 gives 1, and 60 gives 42.
                if(GameDevelop.IsDevelop)
                {
                    lv = Mathf.Clamp(GameData.Dynamic.LVCar, 1, 50);
                }
                else
                {
                    lv = Mathf.Clamp(GameData.Dynamic.LVCar - 1, 1, 42);
                }
                CreateCar(lv);
                break;
            case Type.Production://车厂奖励
                Change2HongBao();
                // Returning here skips the cell effect and Hide, so the same object stays and is
                // shown again as a red packet.
                return;
            case Type.HongBao: //红包
                // The cell is emptied and saved before the page is pushed.
                GameData.Dynamic.cells[indexCell] = 0;
                GameData.Dynamic.SaveCells();
                OpenHBPage.type = TypeHB.Cell;

                SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.OPENHB_PAGE);
                break;
            default:
                break;
        }
        // Only the airdrop and red-packet paths reach this line. They play a blend effect on the
        // cell and then destroy the box.
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).parkingLot.ShowEffBlend(indexCell);
        Hide();

    }



    public void CreateCar(int max)
    {
        GameData.Dynamic.cells[indexCell] = max;
        GameData.Dynamic.SaveCells();
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).parkingLot.RefreshCells();
    }

    public void Change2HongBao()//点造车厂，出一个红包
    {
        GameData.Dynamic.cells[indexCell] = 300;
        GameData.Dynamic.SaveCells();
        // Showing the box again as HongBao makes OpenUpdate return early, so this red packet never
        // auto-opens and needs a click.
        Show(indexCell, Type.HongBao);
    }

    private void Update()
    {
        OpenUpdate();
    }

    public void OpenUpdate()
    {
        if (type == Type.HongBao)
        {
            return;
        }
        if (secAutoOpen > 0)
        {
            // When the time left is no more than this frame's delta, the box opens this frame. For
            // example, 0.01 left with a 0.016 delta opens now.
            if (secAutoOpen > Time.deltaTime)
            {
                secAutoOpen -= Time.deltaTime;
            }
            else
            {
                secAutoOpen = 0;
                Open();
            }
        }
    }

    //调用能否获得红包的接口
    public void UpdateUI()
    {
        // This works like Airdrop's amount setup, with a 0.01 floor and the same ten-thousandths
        // push. Here, though, the double button is shown instead of cash, and the rewarded-ad key
        // for doubling is set.
        hbNum = (float)GameData.Dynamic.RandomHB();
        if (hbNum < 0.01)
        {
            hbNum = 0.01f;
        }

        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(true);
        GetMoneyPage.hbNum = hbNum;
        GetMoneyPage.keyADRW = "cash_double_video";
        WeChatContral.Instance.PushCoins((int)(hbNum*10000f), GameData.Dynamic.LVCar, callback =>
        {
        });
        GameData.Dynamic.HB += hbNum;
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("天降红包");
    }
}
