/*
 * Runs a timed red-envelope rain mini-game panel. OnEnter resets the timer and catch count and
 * shows an intro for 2 seconds. StartHB then shows the game page and starts a coroutine that
 * spawns 50 envelopes, one every 0.2 seconds, which roughly matches the 10-second countdown that
 * Update shows. After the last spawn, the clones are removed. If anything was caught, UpdateUI
 * works out a reward and the money page opens; otherwise the previous panel comes back.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HBRainPage : BasePanel
{
    public GameObject gamePage;

    public float gameTime;

    public Transform hbs;

    public Button backBtn;

    public float hbCoinnum;

    public int getHbNum;

    public Transform begain;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Shows the back button 4 seconds after it is started.
    /// </summary>
    public IEnumerator ShowBtn()
    {
        yield return new WaitForSeconds(4f);
        backBtn.gameObject.SetActive(true);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        gameTime = 10;
        getHbNum = 0;
        gamePage.SetActive(false);
        begain.gameObject.SetActive(true);
        // StartHB is called by name after 2 seconds, so that method name must stay unchanged.
        Invoke("StartHB", 2f);
    }


    public override void OnExit()
    {
        base.OnExit();
    }

    public void Update()
    {
        if (gamePage.activeSelf)
        {
            gameTime -= Time.deltaTime;
            // Child 2 of the game page holds the countdown text, rounded up, so 9.3 seconds left
            // shows as 10.
            gamePage.transform.GetChild(2).GetComponent<Text>().text = "倒计时" + Mathf.CeilToInt(gameTime).ToString() + "秒";
            if (Mathf.CeilToInt(gameTime) <= 0)
            {
                // gameTime keeps falling below zero, so the text is pinned to 0 once the rounded
                // value reaches it.
                gamePage.transform.GetChild(2).GetComponent<Text>().text = "倒计时0秒";

                
            }
            // Child 3 holds the caught-envelope count.
            gamePage.transform.GetChild(3).GetComponent<Text>().text = "已经接到" + getHbNum + "个红包";
        }
    }

    public void StartHB()
    {
        begain.gameObject.SetActive(false);
        gamePage.SetActive(true);
        StartCoroutine(StartHBRain());
    }

    public IEnumerator StartHBRain()
    {
        // Child 0 of hbs is the template that is cloned, and it is kept when the clones are
        // cleared.
        GameObject go = hbs.GetChild(0).gameObject;
        int RangeNum = 50;
        for (int i = 0; i < RangeNum; i++)
        {
            yield return new WaitForSeconds(0.2f);
            var child = Instantiate(go, hbs);
            child.SetActive(true);
            // The integer X range excludes its upper end and keeps 200 pixels from each side; the
            // Y value starts 200 above half the screen height.
            child.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-Screen.width / 2+200, Screen.width / 2-200), Screen.height / 2 + 200);
        }
        // Destroy takes effect at the end of the frame, so the child indices stay valid while this
        // loop runs.
        for (int i = 1; i < hbs.childCount; i++)
        {
            Destroy(hbs.GetChild(i).gameObject);
        }
        if (getHbNum > 0)
        {
            // The money page is set up before it is pushed.
            UpdateUI();
            SingleMonoBehaviour<UIManager>.Instance.PushPanel(UIPanelType.GETMONEY_PAGE, true);
        }
        else
        {
            SingleMonoBehaviour<UIManager>.Instance.BackToLastPanel();
        }


    }

    public void AddHbNum()
    {
        getHbNum += 1;
    }
    public void UpdateUI()
    {
        if (getHbNum == 0)
        {
            hbCoinnum = 0;
        }
        else
        {

            // Half of the random amount is rounded to 2 decimals, with a floor of 0.01; for
            // example, 0.5 gives 0.25.
            hbCoinnum = (float)GameData.Dynamic.RandomHB() / 2;
            hbCoinnum = (float)System.Math.Round(hbCoinnum, 2);
            if (hbCoinnum < 0.01f)
            {
                hbCoinnum = 0.01f;
            }
            GetMoneyPage.hbNum = hbCoinnum;
        }
        GetMoneyPage.typeQuit = UIPanelType.START_PAGE;
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().superBagBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().doubleBtn.gameObject.SetActive(false);
        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().cashBtn.gameObject.SetActive(true);

        // The amount is sent scaled by 10000 as an int, so 0.25 is sent as 2500.
        WeChatContral.Instance.PushCoins((int)(hbCoinnum*10000), GameData.Dynamic.LVCar,
            (bool callback) => {

            }
        );

        GameData.Dynamic.HB += hbCoinnum;

        SingleMonoBehaviour<UIManager>.Instance.GetPanel(UIPanelType.GETMONEY_PAGE).GetComponent<GetMoneyPage>().SetText("红包雨红包");
    }
}
