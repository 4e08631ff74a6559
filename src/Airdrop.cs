/*
 * A clickable airdrop that grows and shrinks with DOTween scale tweens. A click may first go
 * through a rewarded ad, then reaches OnClickOK. OnClickOK hides the airdrop and then does one of
 * two things: it writes code 100 into a free parking cell and spawns an airdrop GiftBox there, or
 * it fills and opens the GETMONEY page with a random cash amount. Every hide ends in HideQuick,
 * which restarts the start page's airdrop timer.
 */
using BayatGames.SaveGamePro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Airdrop : MonoBehaviour
{
    public float secShowMax;
    public float secHideMax;
    public Button btn;

    private void Start()
    {
        btn.onClick.AddListener(OnClick);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        // Show relies on the local scale being zero, which HideQuick leaves behind, so this tween
        // grows the object from nothing to full size over secShowMax seconds.
        transform.DOScale(Vector3.one, secShowMax).OnComplete(() =>
        {
        });
    }

    public void Hide()
    {
        transform.DOScale(Vector3.zero, secHideMax).OnComplete(() =>
        {
            HideQuick();
        });
    }

    public void HideQuick()//为0就不在场景里显示了
    {
        // The start page's airdrop countdown restarts here before the object is deactivated. Both
        // Hide's tween completion and direct callers pass through this line, so the next airdrop
        // is scheduled whichever way the object disappears.
        SingleMonoBehaviour<UIManager>.Instance.FindPanle<UIFP>(UIPanelType.START_PAGE).stage.StartAirdorpTiming();
        transform.localScale = Vector3.zero;
        gameObject.SetActive(false);
    }

    public void OnClick()
    {
        VoiceManager.Instance.PlayClick();

        //观看广告
        if (GameAwake.Instance.KeyAd == true)
        {
            // When the rewarded ad completes, OnClickOK runs as its callback. The two null
            // arguments are passed straight on to ShowRwAd.
            AdControl.Instance.ShowRwAd("tjhb_video", OnClickOK, null, null);
        }
        else
        {
            OnClickOK();

        }
    }

    public void OnClickOK()
    {
        Hide();

        if (GameData.Dynamic.HaveVacancyCell())//有空车位
        {
            if (Random.Range(0.6f, 1) >= 0.50f)
            {
                Debug.Log("车辆礼盒");
                int cell = GameData.Dynamic.GetVacancyCell();
                // The value 100 equals GiftBox.Type.Airdrop, so the saved cell records a pending
                // airdrop gift box rather than a car level.
                GameData.Dynamic.cells[cell] = 100;
                GameData.Dynamic.SaveCells();
                GameManager.Instance.CreateGiftBox(cell, GiftBox.Type.Airdrop);
            }
            else
            {
                Debug.Log("出现红包");
                ShowHB();
            }
        }
        else
        {
            Debug.Log("无空车位，出现红包");
            ShowHB();
        }
    }

    private void ShowHB()
    {
        UpdateUI();
        GetMoneyPage.typeQuit = UIPanelType.START_PAGE;
        SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE);
    }
    //调用能否获得红包的接口
    public void UpdateUI()
    {
        // The random amount from RandomHB has a floor of 0.01. For example, 0.004 becomes 0.01, so
        // the page never shows zero.
        float coin = (float)GameData.Dynamic.RandomHB();
        if (coin < 0.01)
        {
            coin = 0.01f;
        }

        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(true);
        GetMoneyPage.hbNum = coin;
        // The amount is sent as an integer count of ten-thousandths: 0.35 becomes 3500. The reply
        // callback is empty.
        WeChatContral.Instance.PushCoins((int)(coin * 10000f), GameData.Dynamic.LVCar, callback =>
        {
        });
        // The local balance is raised at once and does not depend on the outcome of the push
        // above.
        GameData.Dynamic.HB += coin;
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("天降红包");
    }
    private void Update()
    {
    }

}
